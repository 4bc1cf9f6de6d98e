/*
 * Flies a player round the circuit: from the level's start it moves this object through the
 * FlythoughWaypoint children of SistemaJogo.caminho, in order and round again, facing the next one.
 * At velocidade 1 a full loop takes SecondsForFullLoop seconds, and Jogador2 raises and lowers
 * velocidade. It stands still while the level is locked (countdown, pause, end) and once its player
 * has finished.
 */
using UnityEngine;

public class FlythoughController : MonoBehaviour
{
    public float SecondsForFullLoop = 60f;

    [SerializeField]
    private Jogador _jogador;

    private float _velocidade = 1f;
    private FlythoughWaypoint[] _pontos;
    private int _indiceAlvo;
    private float _comprimentoVolta;

    private void Start()
    {
        _pontos = SistemaJogo.instancia.caminho.GetComponentsInChildren<FlythoughWaypoint>();
        transform.position = SistemaJogo.instancia.partida.position;
        transform.rotation = SistemaJogo.instancia.partida.rotation;

        for (int i = 0; i < _pontos.Length; i++)
        {
            _comprimentoVolta += (_pontos[(i + 1) % _pontos.Length].CurrentPosition - _pontos[i].CurrentPosition).magnitude;
        }
    }

    private void FixedUpdate()
    {
        if (_comprimentoVolta <= 0 || SistemaJogo.fimJogoSN || _jogador.fimJogoSN)
        {
            return;
        }

        // The step is the loop's length over SecondsForFullLoop, scaled by velocidade; a step that
        // reaches a waypoint carries its remainder on towards the next one.
        float passo = _comprimentoVolta * _velocidade * Time.fixedDeltaTime / SecondsForFullLoop;
        while (passo > 0)
        {
            Vector3 falta = _pontos[_indiceAlvo].CurrentPosition - transform.position;
            if (falta.magnitude > passo)
            {
                transform.position += falta * (passo / falta.magnitude);
                passo = 0;
            }
            else
            {
                transform.position = _pontos[_indiceAlvo].CurrentPosition;
                passo -= falta.magnitude;
                _indiceAlvo = (_indiceAlvo + 1) % _pontos.Length;
            }
        }
        transform.LookAt(_pontos[_indiceAlvo].CurrentPosition);
    }

    public Jogador jogador
    {
        get => _jogador;
    }

    public float velocidade
    {
        get => _velocidade;
        set => _velocidade = value;
    }
}
