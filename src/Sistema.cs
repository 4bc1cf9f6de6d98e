/*
 * A persistent manager that survives scene loads and is reached through a static instance, created
 * from a Resources prefab when none exists yet. On every scene load it shows its own camera and
 * sets axis resetting for menus (levels whose name starts with "menu"). On game levels it hides
 * that camera, stops music and starts one player per entry in jogo. It reads and writes
 * question-set files: a "Nome:" header line, then one question per line as
 * "|question|answer|answer|...|", where a leading '*' marks a correct answer. It also simplifies
 * names by lowercasing them, removing accents and dropping spaces.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO.Ports;
using System.IO;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// sistema que gere o inicio do jogo
/// </summary>
public class Sistema : MonoBehaviour
{
    /// <summary>
    /// Parallel with _lSubstituicao: the character at index i here becomes the one at the same
    /// index there, so both arrays must keep the same length and order.
    /// </summary>
    private char[] _lSubstituidos = new char[] {'à','á','ã','â','ä','é','è','ê','ë','í','ì','î','ï','ó','ò','õ','ô','ö','ú','ù','û','ü','ñ','ç'};
    private char[] _lSubstituicao = new char[] {'a','a','a','a','a','e','e','e','e','i','i','i','i','o','o','o','o','o','u','u','u','u','n','c'};
    /// <summary>
    /// Characters that DevNomeFicSimples drops entirely.
    /// </summary>
    private char[] _lRemovidos = new char[] {' '};

    /// <summary>
    /// informação sobre o jogo atual
    /// </summary>
    public InfoJogo jogo;
    
    /// <summary>
    /// instancia da classe
    /// </summary>
    private static Sistema _instancia;

    /// <summary>
    /// audio de som na aplicacao
    /// </summary>
    [SerializeField]
    private AudioJogo _audioJogo;

    /// <summary>
    /// camara para o sistema 
    /// </summary>
    [SerializeField]
    private Camera _camara;

    /// <summary>
    /// serial port que le os dados do arduino
    /// </summary>
    private SerialPort _porta;

    /// <summary>
    /// sistema referente ao jogo - cena (caso esta seja um jogo)
    /// </summary>
    private SistemaJogo _sistemaJogo;

    /// <summary>
    /// chama a funcao inicial
    /// </summary>
    private void Start() {
        // GetInt returns 0 for a missing key, so a stored 0 or no stored value passes true to
        // Silenciar.
        _audioJogo.Silenciar(PlayerPrefs.GetInt("MODO_SURDO") == 0);
        // For players 1 and 2, a stored 0 (or no value) becomes 1 and any other value becomes -1.
        TesteSerial.instancia.AtModoCanhoto(PlayerPrefs.GetInt("MODO_CANHOTO1") == 0 ? 1 : -1,1);
        TesteSerial.instancia.AtModoCanhoto(PlayerPrefs.GetInt("MODO_CANHOTO2") == 0 ? 1 : -1,2);
    }

    /// <summary>
    /// faz algumas prep necessarias
    /// </summary>
    private void Awake()
    {
        _instancia = this;//a instancia é este objeto de jogo
        DontDestroyOnLoad(gameObject);//faz o objeto persisitir quando a scena é carregada
        // The handler stays subscribed while this object lives, so every later scene load goes
        // through CenaCarregada.
        SceneManager.sceneLoaded += CenaCarregada;//se esta scena carregou vai fazer algo
    }

    /// <summary>
    /// Esta função é chamada sempre quando uma nova cena carrega
    /// </summary>
    /// <param name="cena">cena que foi carregada</param>
    /// <param name="modo">Modo do qual a scena esta no momento</param>
    private void CenaCarregada(Scene cena, LoadSceneMode modo)
    {
        // Unity calls scene objects' Awake before sceneLoaded, so this reads the new scene's
        // SistemaJogo, whose Awake sets its static instance.
        _sistemaJogo = SistemaJogo.instancia;

        if (_sistemaJogo.nomeNivel.StartsWith("menu"))
        {
            // The controls menu keeps axis resetting off and the other menus turn it on; game
            // levels also turn it off below.
            if (_sistemaJogo.nomeNivel.StartsWith("menuControlos"))
            {
                TesteSerial.instancia.reporEixos = false;
            }
            else
            {
                TesteSerial.instancia.reporEixos = true;
            }

            _camara.gameObject.SetActive(true);
        }
        else
        {
            TesteSerial.instancia.reporEixos = false;

            _camara.gameObject.SetActive(false);

            _audioJogo.Parar(0);

            // One coroutine per player record, so jogo and its player list must be filled before a
            // game level is loaded.
            foreach (var infoJog in jogo.jogadores)
            {
                StartCoroutine(Jogador.Instanciar(infoJog));
            }
        }

        // Matches exact level names only; no other level starts a track here.
        switch (_sistemaJogo.nomeNivel)
        {
            case "menuInicial":
                _audioJogo.Tocar("MenuInicial", 0, true, 1f);
                break;
            case "menuCreditos":
                _audioJogo.Tocar("Comme Restus - Pixa Tripla", 0, true, 0.4f);
                break;
        }
    }

    /// <summary>
    /// propriedade publica com o sistema de audio
    /// </summary>
    public AudioJogo audioJogo
    {
        get => _audioJogo;
    }

    /// <summary>
    /// propriedade reflexiva estatica
    /// </summary>
    public static Sistema instancia
    {
        get 
        {
            if (_instancia == null)//fazemos uma copia deste objeto se não existir nenhum
            {
                // The clone's own Awake also stores itself and subscribes to scene loads, so a
                // single lookup sets everything up.
                _instancia = Instantiate(Resources.Load<Sistema>("Sistema/SISTEMA"));
            }
            return _instancia;
        }
    }

    /// <summary>
    /// Returns false with an empty list when the file does not exist. Otherwise it skips the header
    /// line and splits each remaining line on '|'. Because lines begin and end with '|', the first
    /// and last fields are empty, field 1 is the question and the fields from 2 to Length-2 are the
    /// answers. For example, "|Q|*A|B|C|" splits into 6 fields, which gives 3 answers, and A is
    /// marked correct.
    /// </summary>
    public bool LerNarrado(Narrado narrado, out List<Pergunta> lPerguntas)
    {
        lPerguntas = new List<Pergunta>();

        if (!File.Exists(narrado.loc))
        {
            return false;
        }

        using StreamReader ler = new StreamReader(narrado.loc);
        string lnTemp;

        bool primeiraLinha = true;
        while ((lnTemp = ler.ReadLine()) != null)
        {
            if (primeiraLinha)
            {
                primeiraLinha = false;
                continue;
            }
            // A blank line, such as one at the end of the file, holds no question.
            if (lnTemp.Trim() == "")
            {
                continue;
            }
            string[] lsPerseResp = lnTemp.Split('|');

            Resposta[] lRespostas = new Resposta[lsPerseResp.Length-3];
            for (int i = 2; i < lsPerseResp.Length-1; i++)
            {
                // A leading '*' is removed from the text and makes the answer correct; an empty
                // answer is a wrong one.
                lRespostas[i-2] = lsPerseResp[i].StartsWith('*') ? new Resposta(lsPerseResp[i].Substring(1),true) : new Resposta(lsPerseResp[i],false);
            }

            lPerguntas.Add(new Pergunta(lsPerseResp[1], lRespostas));
        }
        return true;
    }

    /// <summary>
    /// Lists every file in Application.dataPath/Recursos/Narrados_P/, with '/' converted to the
    /// platform separator, and keeps only files ending in ".nar". For each one the display name is
    /// the first line without its first five characters, which drops the "Nome:" prefix that
    /// GravarNarrado writes. The Narrado gets the file name without ".nar", that display name and a
    /// full path.
    /// </summary>
    public void LerSeccoes(out List<Narrado> lNarrados)
    {
        char cBarra = Path.DirectorySeparatorChar;
        string strLocTotal = (Application.dataPath + MPerguntas.LOC_BASE).Replace('/',cBarra);
        string[] lSeccoes = Directory.GetFiles(strLocTotal);
        lNarrados = new List<Narrado>();

        foreach (var loc in lSeccoes)
        {
            string nome = loc.Replace(strLocTotal,"");
            if (nome.Substring(nome.LastIndexOf('.')) != ".nar")
            {
                continue;
            }
            string titulo;
            using (StreamReader leitor = new StreamReader(loc,Encoding.UTF8))
            {
                titulo = leitor.ReadLine().Substring(5);
            }
            lNarrados.Add(new Narrado(nome.Replace(".nar",""), titulo, strLocTotal + cBarra.ToString() + nome));
        }
    }

    /// <summary>
    /// Only overwrites a file that already exists and returns false otherwise. It writes in the
    /// format LerNarrado parses: for example, question "Q" with a correct answer A and a wrong
    /// answer B becomes "|Q|*A|B|".
    /// </summary>
    public bool GravarNarrado(Narrado narrado, List<Pergunta> lPerguntas)
    {
        if (!File.Exists(narrado.loc))
        {
            return false;
        }

        StreamWriter grav = new StreamWriter(narrado.loc);

        grav.WriteLine("Nome:" + narrado.nome);

        foreach (var pergunta in lPerguntas)
        {
            string ln = "|" + pergunta.texto + "|";
            foreach (var resp in pergunta.respostas)
            {
                ln += (resp.correta ? "*" : "") + resp.texto + "|";
            }
            grav.WriteLine(ln);
        }

        grav.Close();
        return true;
    }

    /// <summary>
    /// Lowercases the name, then maps each character: accented letters are replaced through the
    /// parallel arrays, spaces are dropped and everything else is kept. For example, "Ação Um"
    /// becomes "acaoum". The method always returns true.
    /// </summary>
    public bool DevNomeFicSimples(string nome, out string nomeSimples)
    {
        nomeSimples = nome.ToLower();
        string nomeSimplesTem = "";
        foreach (var ln in nomeSimples)
        {
            bool tratado = false;
            for (int i = 0; i < _lSubstituidos.Length; i++)
            {
                if (ln == _lSubstituidos[i])
                {
                    nomeSimplesTem += _lSubstituicao[i].ToString();
                    tratado = true;
                    break;
                }
            }

            if (!tratado)
            {
                foreach (var carRem in _lRemovidos)
                {
                    if (ln == carRem)
                    {
                        tratado = true;
                        break;
                    }
                }
            }

            if (!tratado)
            {
                nomeSimplesTem += ln.ToString();
            }
        }
        nomeSimples = nomeSimplesTem;
        return true;
    }
}
