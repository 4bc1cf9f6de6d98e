/*
 * Fills one end-of-game player card. With a single registered player it hides the name and shows
 * warning 2; otherwise it shows the name and the warning at index lugar. It copies each statistic
 * string into its text field and fires the stats animation 1.5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class ImagemJogadorEcra : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _tTnomeJogador;
    [SerializeField]
    private TextMeshProUGUI[] _tTsEstatisticas;
    [SerializeField]
    private Animator _animEstatisticas;
    [SerializeField]
    private GameObject[] _avisos;

    /// <summary>
    /// sEstatisticas needs at least as many entries as _tTsEstatisticas; Jogador.sEstatisticas
    /// supplies four: right answers, wrong answers, time and points.
    /// </summary>
    public void AtImagemJogador(int lugar, string nomeJogador, string[] sEstatisticas)
    {
        if (Jogador.jogadores.Count == 1)
        {
            _tTnomeJogador.enabled = false;
            _avisos[2].SetActive(true);
        }
        else
        {
            _tTnomeJogador.text = nomeJogador;
            _avisos[lugar].SetActive(true);
        }

        for (int i = 0; i < _tTsEstatisticas.Length; i++)
        {
            _tTsEstatisticas[i].text = sEstatisticas[i];
        }

        StartCoroutine(AnimEstatisticas());
    }

    private IEnumerator AnimEstatisticas()
    {
        yield return new WaitForSeconds(1.5f);
        _animEstatisticas.SetTrigger("VemTe");
    }
}
