/*
 * Keeps one question queue per player (by number) for this portal, with a separate cursor into
 * each queue. AdPergunta shuffles a question's answers and appends it. MostrarPergunta shows the
 * question at the player's cursor and writes its three answers to that player's labels.
 * LimparPergunta clears the question text and advances the cursor, so the next MostrarPergunta
 * shows the next queued question.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;

public class Portal : MonoBehaviour
{
    [SerializeField]
    private TextMeshPro[] _textosJ1 = new TextMeshPro[NUMERO_RESPOSTAS];
    [SerializeField]
    private TextMeshPro[] _textosJ2 = new TextMeshPro[NUMERO_RESPOSTAS];
    [SerializeField]
    private int _indice;

    /// <summary>
    /// Awake creates keys 1 and 2, and AdPergunta the key of any other player it is given.
    /// </summary>
    private Dictionary<int, List<Pergunta>> _lPerguntas;
    /// <summary>
    /// The cursor for each player starts at 0 and only LimparPergunta moves it forward; once it
    /// passes the last queued question, the current-question lookups throw.
    /// </summary>
    private Dictionary<int, int> _iAtuais;
    private const int NUMERO_RESPOSTAS = 3;

    void Awake()
    {
        _lPerguntas = new Dictionary<int, List<Pergunta>>();
        _iAtuais = new Dictionary<int, int>();
        _lPerguntas.Add(1,new List<Pergunta>());
        _iAtuais.Add(1,0);
        _lPerguntas.Add(2,new List<Pergunta>());
        _iAtuais.Add(2,0);
    }

    public void AdPergunta(Pergunta p, int nJogador)
    {
        // The answer order is randomized per queued question, so the same question queued on
        // several portals can show its answers in different positions.
        p.respostas = SistemaJogo.BaralharVetor(p.respostas);
        _iAtuais.TryAdd(nJogador, 0);
        _lPerguntas.TryAdd(nJogador, new List<Pergunta>());
        _lPerguntas[nJogador].Add(p);
    }

    public Pergunta DevPerguntaAtual(int nJogador) => _lPerguntas[nJogador][_iAtuais[nJogador]];

    public Resposta DevRespostas(int nJogador, int seccaoResposta) => _lPerguntas[nJogador][_iAtuais[nJogador]].respostas[seccaoResposta];

    public void MostrarPergunta(Jogador jog)
    {
        int n = jog.nJogador;
        jog.ecraJogo.eEPergunta.AtPergunta(_lPerguntas[n][_iAtuais[n]].texto);
        Resposta[] lResp = _lPerguntas[n][_iAtuais[n]].respostas;
        // Reads exactly three answers; a question with fewer throws, and any extra answers are not
        // shown.
        for (int i = 0; i < NUMERO_RESPOSTAS; i++)
        {
            if (jog.nJogador == 1)
            {
                _textosJ1[i].text = lResp[i].texto;
            }
            else if (jog.nJogador == 2)
            {
                _textosJ2[i].text = lResp[i].texto;
            }
        }

        jog.fichaExemplo.GetComponent<Jogador2>().Acelerar(0.3f, 3f, 1f);
    }

    public void LimparPergunta(Jogador jog)
    {
        jog.ecraJogo.eEPergunta.AtPergunta("");
        // Clearing then advancing means each queued question is shown to that player once, in
        // queue order.
        _iAtuais[jog.nJogador]++;
    }

}
