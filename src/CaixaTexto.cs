/*
 * Plays timed subtitle narrations. IniciarNarrado loads a text resource into a list of lines, and
 * each frame VerifTempo advances a clock, showing a line once its start time passes and clearing
 * it once its end time passes. The visivel state and the static movimentoAtivado flag track
 * whether a narration is running. Movement is flagged on when a narration starts and off once a
 * line ends while visivel is 0 or 2. A single static instance is exposed so other code can start
 * narrations.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CaixaTexto : MonoBehaviour
{
    private static CaixaTexto _instancia;

    /// <summary>
    /// Set to 1 while a narration plays, 0 once its last line is shown and -1 after the end is
    /// handled; VerifFimNarrado also treats 2 as finished.
    /// </summary>
    public int visivel = 0;

    private bool _esperarPorInicio = true;
    private bool _tempoAtivado = true;

    [SerializeField]
    private TextMeshProUGUI _tTLinha;

    private float _tempo;

    private int _indiceLinha;

    private List<LinhaTexto> _linhas;

    private bool _tempoTransicao;

    private string _narradoAtual;

    private System.Text.Encoding _codificacaoPortuguesa;
    private bool _primeiraVez = true;

    static bool _movimentoAtivado;


    private void Awake()
    {
        _instancia = this;
        _codificacaoPortuguesa = System.Text.Encoding.GetEncoding("utf-8");
        _linhas = new List<LinhaTexto>();
    }

    private void Update()
    {
        VerifTempo();
    }

    private void VerifTempo()
    {
        if (_tempoAtivado)
        {
            _tempo += Time.deltaTime;

            // Past the last line nothing more is shown until IniciarNarrado resets the index.
            if (_indiceLinha > _linhas.Count - 1)
                return;

            if (_esperarPorInicio)
            {
                if (_tempo >= _linhas[_indiceLinha].tempoIN && !_tempoTransicao)
                {
                    CarregarLinha(_linhas[_indiceLinha]);

                    // On the last line with visivel 1, this marks the narration as finishing, so
                    // the RemoverLinha after its end time clears movimentoAtivado.
                    if (_indiceLinha + 1 == _linhas.Count)
                        if (visivel == 1)
                        {
                            visivel = 0;
                            return;
                        }
                }
            }
            else
            {
                if (_tempo >= _linhas[_indiceLinha].tempoFN)
                {
                    RemoverLinha();

                    if (_tempoTransicao)
                        ReporTempo();
                }
            }
        }
    }

    private void ReporTempo()
    {
        _indiceLinha = 0;
        _tempo = 0;
        _tempoTransicao = false;
    }

    private void CarregarLinha(LinhaTexto linha)
    {
        _esperarPorInicio = false;
        _tTLinha.text = linha.texto;
    }

    private void RemoverLinha()
    {
        _tTLinha.text = "";
        _indiceLinha++;
        _esperarPorInicio = true;

        if (_primeiraVez)
        {
            _primeiraVez = false;
        }

        VerifFimNarrado();
    }

    public void IniciarNarrado(string nomeFic)
    {
        // RemoverLinha runs VerifFimNarrado first, which turns a 0 or 2 into -1, so visivel always
        // leaves this method as 1.
        RemoverLinha();
        _tTLinha.text = "";
        _narradoAtual = nomeFic;
        if (visivel != 2)
            visivel = 1;
        ReporTempo();
        _movimentoAtivado = true;
        CarregarNarrado();
    }

    public void VerifFimNarrado()
    {
        if (visivel == 0 || visivel == 2)
        {
            _movimentoAtivado = false;
            visivel = -1;
        }
    }

    private void CarregarNarrado()
    {
        _linhas = new List<LinhaTexto>();

        // Each line is id|text|start|end in seconds; x|Olá++mundo|1.5|4 shows two lines of text
        // from 1.5 s to 4 s. A line with fewer than four fields, such as a trailing empty one,
        // throws, and the times are parsed with the current culture.
        foreach (string linha in Resources.Load<TextAsset>("Narrados/" + _narradoAtual).text.Split('\n'))
        {
            string[] linhaSeccionada = linha.Split('|');

            List<string> linhaRefinada = DecTermosEspeciais(linhaSeccionada);

            _linhas.Add(new LinhaTexto(linhaRefinada[1], float.Parse(linhaRefinada[2]), float.Parse(linhaRefinada[3])));
        }
    }

    private List<string> DecTermosEspeciais(string[] texto)
    {
        List<string> textoRetorno = new List<string>();

        foreach (string palavra in texto)
        {
            textoRetorno.Add(palavra.Replace("++", System.Environment.NewLine));
        }

        return textoRetorno;
    }

    public static bool movimentoAtivado
    {
        get
        {
            return _movimentoAtivado;
        }
    }

    public static CaixaTexto instancia
    {
        get
        {
            return _instancia;
        }
    }
}

public class LinhaTexto
{
    public readonly string texto;
    public readonly float tempoIN, tempoFN;

    public LinhaTexto(string texto, float tempoIN, float tempoFN)
    {
        this.texto = texto;
        this.tempoIN = tempoIN;
        this.tempoFN = tempoFN;
    }
}
