/*
 * Runs the question-set editor screen. It scans the Recursos/Narrados_P folder under the data path
 * for .nar files and lists them as section buttons. Clicking a section loads its questions through
 * Sistema.LerNarrado and lists them as question buttons under the same parent. Editing a question
 * goes through MEditorPerguntas.Mostrar, deleting goes through a confirmation window, and
 * RemPergunta and GravarNarradoAqui write the whole set back through Sistema.GravarNarrado.
 * _seccaoCarregada tells which view is shown: it is null in the section list and set in the
 * question list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using UnityEngine.SceneManagement;
using System.IO;
using System.Text;
using System;
using System.Linq;
using UnityEngine.EventSystems;

public class MPerguntas : MonoBehaviour
{
    /// <summary>
    /// Relative to Application.dataPath; it is written with forward slashes, and they are swapped
    /// for the platform separator wherever it is used.
    /// </summary>
    public const string LOC_BASE = "/Recursos/Narrados_P/";
    /// <summary>
    /// Set in Awake, so other scripts can read instancia from their own Start.
    /// </summary>
    private static MPerguntas _instancia;
    [SerializeField]
    private Color corVermelho, corVerde;
    public Transform posicaoBase, paiPerguntas;
    public Scrollbar barraDeslocamento;
    public TextMeshProUGUI textoInfo1, tTTituloSeccao;

    /// <summary>
    /// Replaced wholesale by LerNarrado's out parameter. While questions are shown, entry i matches
    /// button i in _objetosPergunta, and RemPergunta and AtPergunta rely on that.
    /// </summary>
    public List<Pergunta> perguntas;
    /// <summary>
    /// _objetosPergunta holds whichever buttons are currently spawned, section buttons or question
    /// buttons, so LimparListaPerguntas can destroy either kind.
    /// </summary>
    private List<GameObject> _objetosPergunta, _objetosSeccao;
    /// <summary>
    /// Null while the section list is shown; Voltar uses this to pick between the section list and
    /// the main menu.
    /// </summary>
    private Narrado _seccaoCarregada;
    private List<Narrado> _lNarrados;

    /// <summary>
    /// Panels picked by index: 0 and 1 are shown exclusively by MostrarBotoes for the section and
    /// question views, 2 is the delete-section box and 3 is the delete-question window.
    /// </summary>
    [SerializeField]
    private GameObject[] _paisBotoes;
    private MEditorPerguntas _mEdP;
    private Sistema _sistema;

    private void Awake()
    {
        _instancia = this;
    }

    private void Start()
    {
        _sistema = Sistema.instancia;
        _mEdP = MEditorPerguntas.instancia;

        CarregarSeccoes();
        barraDeslocamento.value = 1;
        TesteSerial.aoReceberDados.AddListener(VerifTeclas);
    }

    private void OnDestroy()
    {
        TesteSerial.aoReceberDados.RemoveListener(VerifTeclas);
    }

    private void VerifTeclas()
    {

    }

    /// <summary>
    /// Opens the existing question in the editor with false; the AdPergunta button passes true with
    /// a blank Pergunta.
    /// </summary>
    public void ClicarPergunta(Pergunta p)
    {
        _mEdP.Mostrar(p, false);
    }

    /// <summary>
    /// indiceSeccao indexes _lNarrados as rebuilt by the last CarregarSeccoes, and the header shows
    /// the Narrado's nome.
    /// </summary>
    public void ClicarSeccao(int indiceSeccao)
    {
        _seccaoCarregada = _lNarrados[indiceSeccao];
        tTTituloSeccao.text = _seccaoCarregada.nome;
        _sistema.LerNarrado(_seccaoCarregada, out perguntas);

        CarregarPerguntas();
    }
    /// <summary>
    /// The index is read before Remove so the same position can be dropped from perguntas. objeto
    /// must be a listed question button, or IndexOf gives -1 and RemoveAt throws. The set is saved
    /// to disk straight away.
    /// </summary>
    public void RemPergunta(GameObject objeto)
    {
        int indice = _objetosPergunta.IndexOf(objeto);
        _objetosPergunta.Remove(objeto);
        perguntas.RemoveAt(indice);
        Destroy(objeto);
        GravarNarradoAqui();
    }

    /// <summary>
    /// Dispatches on the string wired in the UI; an unknown string does nothing.
    /// </summary>
    public void ClicarBotao(string botao)
    {
        switch (botao)
        {
            case "PuxarSeccoes":
                CarregarSeccoes();
                MostrarTextoInfo("puxarSeccaoS", textoInfo1);
                break;

            case "Puxar":
                // Rereads the section file, so in-memory changes to perguntas that were not saved
                // are dropped.
                _sistema.LerNarrado(_seccaoCarregada, out perguntas);
                CarregarPerguntas();
                MostrarTextoInfo("puxarS", textoInfo1);
                break;

            case "AdPergunta":
                _mEdP.Mostrar(new Pergunta(""), true);
                break;

            case "Seccoes":
                CarregarSeccoes();
                break;

            case "OcultarCaixaNovaSeccao":
                _paisBotoes[2].SetActive(false);
                break;

            case "ApagarSeccaoAtual":
                ApagarSeccao(_seccaoCarregada);
                // Going back to the list rebuilds _lNarrados from disk and clears
                // _seccaoCarregada, so the deleted section is gone from both.
                ClicarBotao("Seccoes");
                break;

            case "JanelaApagarSeccaoAtual":
                _paisBotoes[2].SetActive(true);
                break;

            case "MenuInicial":
                SceneManager.LoadSceneAsync("MenuInicial");
                break;

            case "Voltar":
                Sistema.instancia.audioJogo.Tocar("Retroceder",1,false);

                if (_seccaoCarregada != null)
                {
                    ClicarBotao("Seccoes");
                }
                else
                {
                    ClicarBotao("MenuInicial");
                }
                break;
        }
    }

    public void MostrarJanelaApagarPergunta(GameObject objeto)
    {
        _paisBotoes[3].SetActive(true);
        // Hands the question button to the window, so the confirmation can later identify which
        // button to remove.
        _paisBotoes[3].GetComponent<Janela>().DefObjetoInteracao(objeto, 1);
    }

    /// <summary>
    /// fic is the display title and the file name comes from DevNomeFicSimples. An empty title is
    /// ignored, and names holding invalid file-name characters or matching an existing file are
    /// refused with a message. The new file gets the line "Nome:" plus the title, which
    /// CarregarSeccoes later reads back by skipping those five characters.
    /// </summary>
    public void CriarSeccao(string fic)
    {
        if (fic == "")
        {
            return;
        }

        char separador = Path.DirectorySeparatorChar; //comum
        _sistema.DevNomeFicSimples(fic, out string nome);

        foreach (char s in Path.GetInvalidFileNameChars())
        {
            if (nome.Contains(s.ToString()))
            {
                MostrarTextoInfo("nomeSeccaoN", textoInfo1);
                return;
            }
        }

        // Only the base is separator-converted; for a dataPath of C:/Jogo/Assets on Windows this
        // gives C:\Jogo\Assets\Recursos\Narrados_P\ followed by nome and .nar.
        string loc = (Application.dataPath + LOC_BASE).Replace('/', separador) + nome + ".nar"; //loc do novo ficheiro
        if (File.Exists(loc))
        {
            MostrarTextoInfo("criarSeccaoN", textoInfo1);
            return;
        }

        // File name goes in first and title second, which is why the nome property later shows the
        // title.
        Narrado narrado = new Narrado(nome, fic, loc);
        _lNarrados.Add(narrado);

        //cria o ficheiro necessário
        using (FileStream fs = File.Create(loc)) //cria o ficheiro
        {
            Byte[] info = new UTF8Encoding(true).GetBytes(""); //converte o conteúdo inicial em bytes
            fs.Write(info, 0, info.Length); //escreve os bytes no ficheiro
            fs.Close(); //fecha o ficheiro
        }
        // StreamWriter(path) truncates the file just created, so it ends up holding only the title
        // line.
        StreamWriter ficE = new StreamWriter(loc); //abre o ficheiro para alterações
        ficE.WriteLine("Nome:" + narrado.nome); //escreve o título na nova linha
        ficE.Close(); //fecha o ficheiro para guardar as alterações

        // The new entry was appended, so Count - 1 opens it and switches to its (empty) question
        // view.
        ClicarSeccao(_lNarrados.Count - 1);

    }

    private void ApagarSeccao(Narrado narrado)
    {
        string loc = narrado.loc;
        if (File.Exists(loc))
        {
            File.Delete(loc);
            _lNarrados.Remove(narrado);
        }
    }

    public void MostrarTextoInfo(string refTexto, TextMeshProUGUI caixa)
    {
        switch (refTexto)
        {
            case "gravadoS":
                caixa.color = corVerde;
                caixa.text = "Gravado!";
                break;

            case "gravadoN":
                caixa.color = corVermelho;
                caixa.text = "Falha na gravação! :'(";
                break;

            case "puxarS":
                caixa.color = corVerde;
                caixa.text = "Perguntas recarregadas!";
                break;

            case "puxarSeccaoS":
                caixa.color = corVerde;
                caixa.text = "Temáticas recarregadas!";
                break;

            case "criarSeccaoN":
                caixa.color = corVermelho;
                caixa.text = "Nome de temática já existente!";
                break;

            case "nomeSeccaoN":
                caixa.color = corVermelho;
                caixa.text = "Nome de temática não permitido!";
                break;

            case "apagarS":
                caixa.color = corVerde;
                caixa.text = "Apagada!";
                break;
        }

        caixa.GetComponent<Animator>().SetTrigger("VemTe");
    }

    public void LimparListaPerguntas()
    {
        // Null on the first call, before any buttons have been spawned.
        if (_objetosPergunta != null)
        {
            foreach (GameObject p in _objetosPergunta)
            {
                Destroy(p);
            }
        }
        _objetosPergunta = new List<GameObject>();
    }

    private void MostrarBotoes(int indice)
    {
        // Also hides panels 2 and 3, so an open confirmation box closes whenever the view
        // switches.
        foreach (GameObject o in _paisBotoes)
        {
            o.SetActive(false);
        }
        _paisBotoes[indice].SetActive(true);
    }

    public void AtPergunta(Pergunta pAtualizada)
    {
        // pAtualizada must be found by IndexOf in perguntas; otherwise the index is -1 and the
        // indexer throws. Only the list and the button label change, nothing is written to disk.
        int indice = perguntas.IndexOf(pAtualizada);
        perguntas[indice] = pAtualizada;
        _objetosPergunta[indice].GetComponentInChildren<TextMeshProUGUI>().text = pAtualizada.texto;
    }

    public void AdPergunta(Pergunta p)
    {
        // Rebuilds every button rather than appending one, and does not save.
        perguntas.Add(p);
        CarregarPerguntas();
    }

    private void CarregarPerguntas()
    {
        LimparListaPerguntas();

        MostrarBotoes(1);

        foreach (Pergunta p in perguntas)
        {
            GameObject prefabPergunta = Resources.Load<GameObject>("EditorPerguntas/Perguntas/Pergunta");
            // The label is set on the loaded prefab before Instantiate, so the spawned copy
            // carries the text.
            prefabPergunta.GetComponentInChildren<TextMeshProUGUI>().text = p.texto;
            GameObject objeto = Instantiate(prefabPergunta, paiPerguntas);
            _objetosPergunta.Add(objeto);

            objeto.GetComponent<Button>().onClick.AddListener(() =>
            {
                ClicarPergunta(p);
            });
            // GetComponentsInChildren returns the root's own Button first, so [1] is the first
            // Button below it, used as the delete button.
            objeto.GetComponentsInChildren<Button>()[1].onClick.AddListener(() =>
            {
                MostrarJanelaApagarPergunta(objeto);
            });
        }

        // Waits to the end of the frame so the scroll bar is reset after the new buttons have been
        // laid out.
        StartCoroutine(ReporBarraDeslocamento());
    }

    public void GravarNarradoAqui()
    {
        // Writes the whole current list for the loaded section and shows green or red text
        // depending on the returned result.
        if (_sistema.GravarNarrado(_seccaoCarregada, perguntas))
        {
            MostrarTextoInfo("gravadoS", textoInfo1);
        }
        else
        {
            MostrarTextoInfo("gravadoN", textoInfo1);
        }
    }

    private void CarregarSeccoes()
    {
        _seccaoCarregada = null;

        LimparListaPerguntas();

        MostrarBotoes(0);

        char separador = Path.DirectorySeparatorChar;
        string loc = (Application.dataPath + LOC_BASE).Replace('/', separador);
        // Every file in the folder is listed; only those whose text after the last dot is .nar
        // become sections.
        string[] locNarrados = Directory.GetFiles(loc);
        string titulo;
        _lNarrados = new List<Narrado>();

        for (int i = 0; i < locNarrados.Length; i++)
        {
            // Stripping the folder prefix gives e.g. Animais.nar, which becomes the Narrado name
            // Animais.
            string nome = locNarrados[i].Replace(loc, "");
            int indice = nome.LastIndexOf('.');
            if (nome.Substring(indice) == ".nar")
            {
                using (StreamReader leitor = new StreamReader(locNarrados[i], Encoding.UTF8))
                {
                    // The first line is expected as "Nome:" plus the title; "Nome:Animais" yields
                    // Animais.
                    titulo = leitor.ReadLine().Substring(5);
                }
                Narrado narrado = new Narrado(nome.Replace(".nar", ""), titulo, locNarrados[i]);
                _lNarrados.Add(narrado);

                GameObject prefabSeccao = Resources.Load<GameObject>("EditorPerguntas/Perguntas/Seccao");
                prefabSeccao.GetComponentInChildren<TextMeshProUGUI>().text = titulo;
                GameObject objeto = Instantiate(prefabSeccao, paiPerguntas);
                // Section buttons go into the same list as question buttons, so the next view
                // switch destroys them.
                _objetosPergunta.Add(objeto);

                objeto.GetComponent<Button>().onClick.AddListener(() =>
                {
                    // The index is looked up at click time rather than taken from i, because i
                    // also counts files that are not .nar.
                    ClicarSeccao(_lNarrados.IndexOf(narrado));
                });
            }
        }

        StartCoroutine(ReporBarraDeslocamento());
    }

    IEnumerator ReporBarraDeslocamento()
    {
        yield return new WaitForEndOfFrame();
        barraDeslocamento.value = 1;
    }

    public Narrado seccaoCarregada { get => _seccaoCarregada; }

    public static MPerguntas instancia { get => _instancia; }
}
