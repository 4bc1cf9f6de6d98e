/*
 * Acts as a trigger in front of a portal: when a piece carrying Jogador2 enters, it calls
 * RemPortalColidido on that piece and has the portal show a question for its jogador1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IniciadorPergunta : MonoBehaviour
{
    [SerializeField]
    private Portal _portal;
    [SerializeField]
    private Transform _vistaCamara;

    private void OnTriggerEnter(Collider outro)
    {
        Jogador2 jogador = outro.GetComponent<Jogador2>();//vai buscar ao outro, o seu jogador
        // Colliders without a Jogador2 component are ignored.
        if (!jogador)
        {
            return;
        }
        jogador.RemPortalColidido();
        _portal.MostrarPergunta(jogador.jogador1);
    }

    private IEnumerator ObservarPortal(Camera camara)
    {//OBSOLETO

        while (camara.transform.position != _vistaCamara.position)
        {
            Vector3.Lerp(camara.transform.position, _vistaCamara.position, 1);
            yield return null;
        }
    }
}
