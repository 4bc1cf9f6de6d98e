/*
 * Shows a question on a panel whose Animator toggles visibility; the Animator is fetched in Start,
 * so AtPergunta relies on Start having run.
 */
using TMPro;
using UnityEngine;

public class EcraPergunta : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _texto;
    private Animator _animador;

    private void Start()
    {
        _animador = GetComponent<Animator>();
    }

    public void AtPergunta(string pergunta)
    {
        //Muda o valor do Animator("Visivel") para mostrar ou ocultar a exibição da pergunta.
        _animador.SetBool("Visivel", pergunta != "");

        //Atualiza o texto do ecrã com o texto da pergunta.
        _texto.text = pergunta;
    }
}
