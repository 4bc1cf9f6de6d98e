/*
 * Forwards a colour direction from a UI event to its JogadorSelecao's SelCor.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjetoCor : MonoBehaviour
{
    [SerializeField] private JogadorSelecao _jogadorSelecao;

    public void AtCores(string direcao) => _jogadorSelecao.SelCor(direcao);

}
