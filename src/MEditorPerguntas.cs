/*
 * Runs the question editor panel, which loads a Pergunta into a question field and a fixed set of
 * answer fields and marks each answer right or wrong only by the field's colour. Saving writes the
 * edits back and hands the question to MPerguntas as new or updated before storing it. It can also
 * build an arithmetic question from random signed numbers and load it into the same fields, and
 * Gerar must run before AprovarGerada.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;

public class MEditorPerguntas : MonoBehaviour
{
    [SerializeField] private TMP_InputField _cTPergunta;
    [SerializeField] private GameObject _ecra;
    [SerializeField] private Transform _paiRespostas;
    [SerializeField] private TMP_InputField[] _objetosRespostas;

    [SerializeField] private Color32 _corRespostaCerta;
    [SerializeField] private Color32 _corRespostaErrada;
    [SerializeField] private Color32 _corRespostaCertaSel;
    [SerializeField] private Color32 _corRespostaErradaSel;
    [SerializeField] private UnityEngine.UI.Button[] _opcoesResposta;
    [SerializeField] private TextMeshProUGUI _tTPerguntaGerada;
    [SerializeField] private TextMeshProUGUI _tTNBinomios;

    //Variáveis da pergunta:
    private Pergunta _pergunta;
    private GameObject _objetoAdResposta;

    //Variáveis auxiliares:
    private TMP_InputField _prefabeResposta;
    private GameObject _prefabeAdResposta;
    private bool _nvPerguntaSN;
    /// <summary>
    /// _partes holds each generated operand with its sign, such as "+37", and _sinais holds the
    /// operators between them, one fewer than _partes.
    /// </summary>
    private string[] _partes;
    private List<string> _sinais;

    /// <summary>
    /// This is set in Awake so other scripts can reach the editor in their Start, and Start reads
    /// MPerguntas.instancia for the same reason.
    /// </summary>
    private static MEditorPerguntas _instancia;
    /// <summary>
    /// Number of operands for generated questions, which AlternarNBinomio cycles between 2 and 3.
    /// </summary>
    private int _nBinomios = 2;
    private MPerguntas _mP;

    public static MEditorPerguntas instancia
    {
        get { return _instancia; }
    }

    private void Awake()
    {
        _instancia = this;
    }

    private void Start()
    {
        _mP = MPerguntas.instancia;

        //Carregar prefabes.
        _prefabeResposta = Resources.Load<TMP_InputField>("EditorPerguntas/Perguntas/Resposta");
        _prefabeAdResposta = Resources.Load<GameObject>("EditorPerguntas/Perguntas/AdResposta");

        Ocultar();
    }

    public void Mostrar(Pergunta p, bool nvPerguntaSN)
    {
        _ecra.SetActive(true);

        _pergunta = p;
        _cTPergunta.text = p.texto;
        _nvPerguntaSN = nvPerguntaSN;

        // Each field in _objetosRespostas is filled from p.respostas by index, so p needs at least
        // that many answers, and coloured right or wrong as its answer is.
        for (int i = 0; i < _objetosRespostas.Length; i++ )
        {
            _objetosRespostas[i].text = p.respostas[i].texto;
            AlternarCores(_objetosRespostas[i], p.respostas[i].correta);
        }
    }

    private void Ocultar()
    {
        _ecra.SetActive(false);
    }

    private TMP_InputField InstanciarResposta(TMP_InputField prefabe, Resposta r)
    {
        TMP_InputField inputResposta = Instantiate(prefabe, _paiRespostas);
        inputResposta.scrollSensitivity = 0;
        inputResposta.text = r.texto;

        inputResposta.gameObject.SetActive(true);
        AlternarCores(inputResposta, r.correta);

        return inputResposta;
    }

    /// <summary>
    /// Flips a field between right and wrong: if Compare with the right-answer colour returns true,
    /// the field is repainted as wrong, and otherwise as right.
    /// </summary>
    public void AlternarCores(TMP_InputField objeto)
    {
        AlternarCores(objeto, !objeto.colors.normalColor.Compare(_corRespostaCerta));
    }

    public void AlternarCores(TMP_InputField objeto, bool correta)
    {
        UnityEngine.UI.ColorBlock colorBlock = objeto.colors;

        if (!correta)
        {
            colorBlock.normalColor = _corRespostaErrada;
            colorBlock.highlightedColor = _corRespostaErradaSel;
        }
        else
        {
            colorBlock.normalColor = _corRespostaCerta;
            colorBlock.highlightedColor = _corRespostaCertaSel;
        }

        objeto.colors = colorBlock;
    }

    /// <summary>
    /// Discards unsaved edits by reloading the fields from _pergunta.
    /// </summary>
    private void Repor()
    {
        Mostrar(_pergunta, _nvPerguntaSN);
    }

    public void MostrarDescricaoBotao(Animator anim)
    {
        anim.SetBool("Mostrar", true);
    }

    public void OcultarDescricaoBotao(Animator anim)
    {
        anim.SetBool("Mostrar", false);
    }

    public void ClicarBotao(string botao)
    {
        switch (botao)
        {
            case "Fechar":
                Ocultar();
                break;

            case "Repor":
                Repor();
                break;

            case "Gravar":
                // Edits are copied into _pergunta first, so the object passed to MPerguntas and
                // then stored has the current texts and colours.
                AtualizarPerguntaLocal();

                if (_nvPerguntaSN)
                {
                    _mP.AdPergunta(_pergunta);
                }
                else
                {
                    _mP.AtPergunta(_pergunta);
                }
                _mP.GravarNarradoAqui();

                Ocultar();
                break;

            case "Gerar":
                string texto = "";
                _partes = new string[_nBinomios];
                _sinais = new List<string>();

                
                for(int i = 0; i < _nBinomios;i++)
                {
                    // The first operand gets no operator, so with two operands "+37", "-5" and "*"
                    // give the text (+37)*(-5).
                    string sinal = i == 0 ? "" : GerarSinal(0, 4, true);
                    // Random.Range with ints excludes the upper bound, so an operand's sign is
                    // only "+" or "-" and its value is 0..99, or 1..99 after a division, while the
                    // operators may be any of the four.
                    _partes[i] = GerarSinal(0, 2, false) + Random.Range(sinal == "/" ? 1 : 0, 100).ToString();
                    texto += sinal + "(" + _partes[i] + ")";
                }

                _tTPerguntaGerada.text = texto;

                break;

            case "AprovarGerada":
                Resposta[] respostas = new Resposta[3];

                string textoP = _tTPerguntaGerada.text;

                // "*" and "/" work on the current term and "+" and "-" add it to the total and
                // start the next, so (+37)*(-5) gives -185 and (+2)+(+3)*(+4) gives 14; division
                // is the integer one.
                int resultadoCerta = 0, termo = int.Parse(_partes[0]);

                for (int i = 1; i < _partes.Length; i++)
                {
                    switch (_sinais[i - 1])
                    {
                        case "+":
                            resultadoCerta += termo;
                            termo = int.Parse(_partes[i]);
                            break;
                        case "-":
                            resultadoCerta += termo;
                            termo = -int.Parse(_partes[i]);
                            break;
                        case "*":
                            termo *= int.Parse(_partes[i]);
                            break;
                        case "/":
                            termo /= int.Parse(_partes[i]);
                            break;
                    }

                }
                resultadoCerta += termo;

                respostas[0] = new Resposta(resultadoCerta.ToString(), true);
                // Distractors come from the range that runs from a third below the result to a
                // third above it (at least 2 each way), with the upper end excluded, so for 30
                // that is 20..39; a draw that hits the result is drawn again.
                int margem = Mathf.Max(2, Mathf.Abs(resultadoCerta / 3));
                do respostas[1] = new Resposta(Random.Range(resultadoCerta - margem, resultadoCerta + margem).ToString(), false);
                while (respostas[1].texto == respostas[0].texto);
                do respostas[2] = new Resposta(Random.Range(resultadoCerta - margem, resultadoCerta + margem).ToString(), false);
                while (respostas[2].texto == respostas[0].texto);

                _pergunta.texto = textoP;
                _pergunta.respostas = respostas;

                // The shown question takes the generated one, so a later Gravar adds it when it
                // is new and updates it with AtPergunta otherwise.
                Mostrar(_pergunta, _nvPerguntaSN);
                break;

            case "AlternarNBinomio":
                _nBinomios++;

                if(_nBinomios > 3)
                {
                    _nBinomios = 2;
                }

                _tTNBinomios.text = _nBinomios.ToString();
                break;
        }
    }

    private string GerarSinal(int limiteInf, int limiteSup, bool guardarValor)
    {
        string sinalGerado = "";

        switch (Random.Range(limiteInf, limiteSup))
        {
            case 0:
                sinalGerado = "+";
                break;
            case 1:
                sinalGerado = "-";
                break;
            case 2:
                sinalGerado = "*";
                break;
            case 3:
                sinalGerado = "/";
                break;
        }

        if (guardarValor) { _sinais.Add(sinalGerado); }

        return sinalGerado;
    }

    private void AtualizarPerguntaLocal()
    {
        List<Resposta> respostas = new List<Resposta>();

        foreach (TMP_InputField cTResposta in _objetosRespostas)
        {
            // Empty fields are kept as empty answers, so a saved question has an answer for each
            // field, as Mostrar and the portals read them.
            respostas.Add(new Resposta(cTResposta.text, cTResposta.colors.normalColor.Compare(_corRespostaCerta)));
        }

        _pergunta.texto = _cTPergunta.text;
        _pergunta.respostas = respostas.ToArray();
    }
}
