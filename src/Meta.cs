/*
 * Finish line. Start clears the podium and turns on submetas by player count: with one player the
 * middle one, with two the outer two, with three all of them. Each Jogador2 that crosses calls
 * SomarVolta(1) on its Jogador. True plays a sound and gives a boost. False marks that player
 * finished and, after one FixedUpdate, shows the end screen if Jogador reports that every player
 * is done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Meta : MonoBehaviour
{
    [SerializeField] private Submeta[] _submetas;
    
    private List<Jogador> _podio;
    
    /// <summary>
    /// Reading this consumes a submeta: it clears the first active one's flag and returns it, and
    /// returns null when none is left.
    /// </summary>
    public Submeta submetaDisponivel
    {
        get
        {
            foreach(Submeta s in _submetas)
            {
                if(s.ativada)
                {
                    s.ativada = false;
                    return s;
                }
            }
            return null;
        }
    }

    public List<Jogador> podio { get{ return _podio; }}

    private void Start()
    {
        LimparPodio();
        // A count of 0 or more than 3 turns on no submeta.
        switch(Sistema.instancia.jogo.jogadores.Count)
        {
            case 1:
                _submetas[1].Ativar(true);
                break;
            case 2:
                _submetas[0].Ativar(true);
                _submetas[2].Ativar(true);
                break;
            case 3:
                _submetas[0].Ativar(true);
                _submetas[1].Ativar(true);
                _submetas[2].Ativar(true);
                break;        
        }
    }
    private void OnTriggerEnter(Collider outro)
    {
        Jogador2 jog = outro.GetComponent<Jogador2>();
        if(!jog)
            return;
        if(jog.jogador1.SomarVolta(1) )
        {
            Sistema.instancia.audioJogo.Tocar("RespostaCerta", 1);
            jog.Acelerar(2.3f, 1f, 1f);
        }
        else
        {
            jog.jogador1.fimJogoSN = true;
            StartCoroutine(AguardarVerifJogadoresTerminados());
        }
        }
        private IEnumerator AguardarVerifJogadoresTerminados()
        {
            // The check runs before the wait, so the FixedUpdate delays only the reaction to it.
            bool jogadoresTerminados = Jogador.VerifJogadoresTerminados();
            yield return new WaitForFixedUpdate();
            if(jogadoresTerminados)
            {
                SistemaJogo.instancia.MostrarFimJogo(true);
                SistemaJogo.fimJogoSN = true;
            }
            
        }

    private void LimparPodio() => _podio = new List<Jogador>();
    public void AdJogadorPodio(Jogador jogador) => _podio.Add(jogador);
}
