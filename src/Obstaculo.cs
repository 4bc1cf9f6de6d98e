/*
 * One-time obstacle. The first Jogador2 to enter sets atingido, which blocks every later hit. It
 * then plays "VaiTe", makes the player blink, plays a sound and calls Acelerar(0.1f, 0f, 1f).
 */
using UnityEngine;

public class Obstaculo : MonoBehaviour
{
    [SerializeField] private Animator _animador;
    private bool atingido;
    
    private void OnTriggerEnter(Collider outro)
    {
        Jogador2 jog = outro.GetComponent<Jogador2>();
        if(!jog || atingido)
            return;
        atingido = true;
        _animador.SetBool("VaiTe", true);
        jog.jogador1.InicAnimPiscar();
        jog.jogador1.TocarSom("AtingeObstaculo");
        jog.Acelerar(0.1f, 0f, 1f);
    }
}
