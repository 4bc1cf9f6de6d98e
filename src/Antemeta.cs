/*
 * Registers a player on its last lap with _meta's podium when it enters this trigger, then moves
 * it to _meta.submetaDisponivel and calls Acelerar.
 */
using UnityEngine;
public class Antemeta : MonoBehaviour
{

    [SerializeField] private Meta _meta;

    private void OnTriggerEnter(Collider outro)
    {
        Jogador2 jogador = outro.GetComponent<Jogador2>();

        if (!jogador) { return; }

        if(jogador.jogador1.ultimaVolta)
        {
            _meta.AdJogadorPodio(jogador.jogador1);

            jogador.jogador1.MoverParaPonto(_meta.submetaDisponivel.transform);
            jogador.Acelerar(0.3f, 1f, 0, 0);
        }
    }
}
