/*
 * Shows the end-screen winner caption and plays its entrance animation.
 */
using TMPro;
using UnityEngine;

public class LeitorVideo : MonoBehaviour
{
    [SerializeField]
    private TextMeshPro _tTTexto;

    [SerializeField]
    private Animator _animador;

    private void Start()
    {
        // The Animator on this object replaces any one set in the inspector.
        _animador = GetComponent<Animator>();
    }

    public void Mostrar(Jogador vencedor)
    {
        // With a single player no winner is named and the caption stays empty.
        if (Sistema.instancia.jogo.jogadores.Count > 1)
        {
            _tTTexto.text = "Vence o jogador " + vencedor.nJogador;
        }
        else
        {
            _tTTexto.text = "";
        }

        _animador.SetTrigger("VemTe");
    }

    public void AtTexto(string modelo)
    {
    }
}
