/*
 * Boost pickup. A Jogador2 that enters gets a sound and Acelerar(2.3f, 1f, 1f). The pickup then
 * plays "VaiTe", ignores triggers for 2 s, plays "VemTe" and becomes active again.
 */
using System.Collections;
using UnityEngine;

public class Nitro : MonoBehaviour
{
    private Animator _animador;
    private bool _ativo = true;
    
    private void Start() => _animador = GetComponent<Animator>();

    private void OnTriggerEnter(Collider outro)
    {
        if(!_ativo)
            return;
        Jogador2 jog = outro.GetComponent<Jogador2>();
        if(!jog)
            return;
        StartCoroutine(AnimApanhado());
        jog.jogador1.TocarSom("RespostaCerta");
        jog.Acelerar(2.3f, 1f, 1f);    
    }

    private IEnumerator AnimApanhado()
    {
        _ativo = false;
        _animador.SetTrigger("VaiTe");
        yield return new WaitForSeconds(2);
         _ativo = true;
        _animador.SetTrigger("VemTe");
    }
}
