/*
 * Handles a player's flight speed: boosts that hold for a while and then ramp back, a speedometer
 * readout on the paired Jogador's screen, and one remembered portal collision. Acelerar stops any
 * running ramp first, so only one speed change runs at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Jogador2 : MonoBehaviour
{
    [SerializeField]
    private Jogador _jogador1;

    [SerializeField]
    FlythoughController _controlador;

    private ColisaoPortal _seccaoColidida;

    
    private void Update()
    {
        // Shows half the controller speed, so a speed of 3 reads 1.5.
        _jogador1.ecraJogo.DefValorVelocimetro(_controlador.velocidade / 2);
    }

    public FlythoughController controlador
    {
        get
        {
            return _controlador;
        }
    }

    public void Acelerar(float valor, float sustento, float valorFinal)
    {
        // Forwards with a fixed ramp time of 0.3 seconds.
        Acelerar(valor, 0.3f, sustento, valorFinal);
    }

    public void Acelerar(float valor, float tempo, float sustento, float valorFinal)
    {
        this.StopAllCoroutines();
        // Particles only for values above 1, the normal speed.
        if (valor > 1)
            _jogador1.ecraJogo.MostrarParticulas(1, sustento);

        StartCoroutine(AnimAcelerar(valor, tempo, sustento, valorFinal));
    }

    private IEnumerator AnimAcelerar(float valor, float tempo, float sustento, float valorFinal)
    {
        _controlador.velocidade = valor;
        yield return new WaitForSeconds(sustento);
        float tempoDecorrido = 0;

        while ((_controlador.velocidade > valorFinal && valor > valorFinal) || (_controlador.velocidade < valorFinal && valor < valorFinal)) //O jogador tem ou de acelerar ou desacelerar
        {
            tempoDecorrido += Time.deltaTime;
            // Linear ramp: valor 3, tempo 0.3 and target 1 give 2 after 0.15 s and 1 at 0.3 s,
            // which ends the loop.
            _controlador.velocidade = valor + ((valorFinal - valor) / tempo * tempoDecorrido);
            yield return null;
        }

        // Snaps to the target, since the last frame may overshoot it.
        _controlador.velocidade = valorFinal;
    }

    public void AdPortalColidido(ColisaoPortal col)
    {
        // Only one portal is held; a new one replaces it, and removal clears it whichever it was.
        _seccaoColidida = col;
    }

    public void RemPortalColidido()
    {
        _seccaoColidida = null;
    }

    public bool haPortalColididoSN
    {
        get
        {
            return _seccaoColidida != null;
        }
    }

    public Jogador jogador1
    {
        get
        {
            return _jogador1;
        }
    }
}
