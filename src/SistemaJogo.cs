/*
 * The per-scene level controller, reachable through the static instance set in Awake. On game
 * levels (names not starting with "menu") Start loads the selected question set and spreads it
 * over the Portal children of _paiPortais. It then runs a countdown and starts the players and
 * music; an empty set sends the player back to MenuInicial instead. Each frame it toggles the
 * pause overlay and, while the static fimJogoSN flag is true or the game is paused, listens for
 * keys that return to the menu or reload the scene. MostrarFimJogo fills the podium images and
 * plays the end animations.
 */
using UnityEngine;
using TMPro;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Sistema do nível/jogo
/// </summary>
public class SistemaJogo : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared with other code and keeps its value across scene loads. IniciarNivel
    /// sets it true, the end of the countdown sets it false and pausing sets it to the new pause
    /// state.
    /// </summary>
    public static bool fimJogoSN = false;

    /// <summary>
    /// objeto de meta que verifica ganhador, ultimo, etc
    /// </summary>
    [SerializeField]
    private Meta _meta;

    /// <summary>
    /// ecras de jogo (arrays de mini jogadores)
    /// cada ecra tem um mini jogador (posição, minimapa, parte do ecrã de jogo)
    /// </summary>
    [SerializeField]
    private EcraJogo[] _ecrasJogo;

    /// <summary>
    /// quanto maior esta distancia maior é a visão do p jogador no minimap
    /// Distância da camara do minimapa à câmara atrás do jogadro
    /// </summary>
    [SerializeField]
    private float _distCamaraMinimapa;

    /// <summary>
    /// nome da cena de jogo atual (é definido no editor no gameobject do jogo)
    /// para definir os portais de dificuldade
    /// </summary>
    [SerializeField]
    private string _nomeNivel;

    [SerializeField]
    private int _velNivel;

    /// <summary>
    /// IniciarNivel replaces this with the selected map's lap count, so the inspector value only
    /// applies where IniciarNivel does not run.
    /// </summary>
    [SerializeField]
    private int _nVoltasNivel = 3;

    [SerializeField]
    private int _alturaCamaraMAX = 8;

    /// <summary>
    /// animator do icone de aviso  por cima dos jogadores
    /// </summary>
    [SerializeField]
    private Animator _animIconeAviso;

    /// <summary>
    /// animador da contagem
    /// </summary>
    [SerializeField]
    private Animator _animContador;

    /// <summary>
    /// animador do fim do jogo
    /// </summary>
    [SerializeField]
    private Animator _animFimJogo;

    /// <summary>
    /// animador da pausa
    /// </summary>
    [SerializeField]
    private Animator _animPausa;

    /// <summary>
    /// texto de tempo de contagem
    /// </summary>
    [SerializeField]
    private TextMeshProUGUI _tTContagem;

    [SerializeField]
    private Animator _animTransparencia;

    /// <summary>
    /// leitor de cutscenes
    /// </summary>
    [SerializeField]
    private LeitorVideo _leitorVideo;

    /// <summary>
    /// caminho o circuito
    /// </summary>
    [SerializeField]
    private Transform _caminho;

    /// <summary>
    /// ponto de partida das peças no circuito
    /// </summary>
    [SerializeField]
    private Transform _partida;

    /// <summary>
    /// pai do portais
    /// </summary>
    [SerializeField]
    private Transform _paiPortais;

    /// <summary>
    /// referencias dos jogadores em ecrã (numero do jogador chega em primeiro lugar, a imagem com a peça que lhe corresponde)
    /// </summary>
    [SerializeField]
    private ImagemJogadorEcra[] _imagensJogadorEcra;

    /// <summary>
    /// recursos todos os portais na cena
    /// </summary>
    private Portal[] _portais;
    
    /// <summary>
    /// lista de perguntas para distribuir pelos protais
    /// </summary>
    private List<Pergunta> _perguntas;
    
    /// <summary>
    /// instancia estatica
    /// </summary>
    private static SistemaJogo _instancia;

    /// <summary>
    /// referencia ao sistema do jogo
    /// </summary>
    private Sistema _sistema;

    /// <summary>
    /// Set by AnimFimJogo after its first delay; while it is true, opening the pause is ignored.
    /// </summary>
    private bool _fimJogoVisivel = false;
    private bool _pausaVisivel = false;
    /// <summary>
    /// True for levels whose name starts with "menu"; those skip level setup, pausing and the
    /// end-of-game keys.
    /// </summary>
    private bool _menuSN;

    /// <summary>
    /// funcao inicial
    /// </summary>
    private void Awake()
    {
        _instancia = this;
        _sistema = Sistema.instancia;
        _menuSN = _nomeNivel.StartsWith("menu");

        if (!_menuSN)
        {
            // Runs in Awake, before sceneLoaded fires and Sistema starts instantiating this
            // level's players, so the static list holds only the new players.
            Jogador.LimparListaJogadores();
        }
    }

    private void Start()
    {      
        if (!_menuSN)
        {
            IniciarNivel();
        }
    }

    /// <summary>
    /// funçao atua à um frame 
    /// </summary>
    private void Update()
    {
        VerifTeclasFimJogo();

        
        // While the end screen is showing, a pause press is ignored unless the game is already
        // paused. Each toggle flips both overlays, sets fimJogoSN to the new pause state and
        // blocks player movement while paused, so resuming also clears fimJogoSN.
        if (!_menuSN && (Input.GetButtonDown("Pausa") || TesteSerial.DigitalPremido("digitalB", false)))
        {
            if (_pausaVisivel == false && _fimJogoVisivel == true)
            {
                return;
            }
            _animPausa.SetTrigger(_pausaVisivel ? "VaiTe" : "VemTe");
            _animTransparencia.SetTrigger(_pausaVisivel ? "VaiTe" : "VemTe");
            fimJogoSN = !_pausaVisivel;
            _pausaVisivel = !_pausaVisivel;
            Jogador.BloquearMovimentoJogadores(_pausaVisivel);
        }
    }

    /// <summary>
    /// ve se o jogador quer sair/repetir o jogo
    /// </summary>
    private void VerifTeclasFimJogo()
    {
        //confirma que está em fim de jogo
        if (_menuSN || fimJogoSN == false && _pausaVisivel == false)
        {
            // && binds tighter than ||, so this returns in menus, or when fimJogoSN and the pause
            // are both off.
            return;
        }

        // fimJogoSN is also true during the countdown, so these keys work then as well; Rejogar
        // reloads the current scene by its build index.
        if (Input.GetButtonDown("Submit") || TesteSerial.DigitalPremido("digitalA", false))
        {
            SceneManager.LoadSceneAsync("MenuInicial");
        }
        else if (Input.GetButtonDown("Rejogar"))
        {
            SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex);
        }
    }

    /// <summary>
    /// inicia o jogo
    /// </summary>
    private void IniciarNivel()
    {
        _nVoltasNivel = Sistema.instancia.jogo.mapa.nVoltas;

        // Portals are found in hierarchy order under _paiPortais, and that order is the one
        // AdPerguntas fills.
        _portais = _paiPortais.GetComponentsInChildren<Portal>();
        _perguntas = new List<Pergunta>();
        
        //bloqueia os js para uma contagem
        fimJogoSN = true;

        // LerNarrado replaces _perguntas with a new list, which is empty when the file is missing,
        // and the check below then returns to the menu.
        CarregarPerguntas(_sistema.jogo.narrado);

        //nivel nao jogavel mandar para o inicio
        if (_perguntas.Count == 0)
        {
            SceneManager.LoadSceneAsync("MenuInicial");
            return;
        }

        //perguntas distribuidas pelos portais
        AdPerguntas();

        StartCoroutine(AnimContagem());
    }

    /// <summary>
    /// coloca as perguntas nos portais
    /// </summary>
    private void AdPerguntas()
    {
        //se diferenciar = false queremos que no fim ele reponha a ordem dos portais do jog1
        bool diferenciar = Sistema.instancia.jogo.DevPrefa(0);
        // Preference 0 chooses whether player 2 gets an independently shuffled order (true) or a
        // copy of player 1's. For each lap both orders are reshuffled, and portal i gets question
        // i for each player. Portals beyond the question count trigger a reshuffle and take
        // question 0 of the new order. For example, with 3 laps, 5 portals and 3 questions,
        // portals 0–2 take questions 0–2 and portals 3 and 4 each take a fresh question 0, so
        // every portal ends with 3 questions per player, one per lap. BaralharPerguntas fills the
        // key of each player.
        int nJogadores = Sistema.instancia.jogo.jogadores.Count;
        int nVoltas = Sistema.instancia.jogo.mapa.nVoltas;

        //dicionario que tem como chaves os numeros dos jogadores: 1 jogador1, 2 jogador2
        Dictionary<int, List<Pergunta>> dicPerguntas = new Dictionary<int, List<Pergunta>>();
        //foi criado para adicionar facilmente mais jogadores:
        for (int i = 1; i < nJogadores + 1; i++)
        {
            dicPerguntas.Add(i, new List<Pergunta>());
        }

        //distribuiu perguntas pelos portais
        for (int u = 0; u < nVoltas; u++)
        {
            dicPerguntas = BaralharPerguntas(dicPerguntas, diferenciar);

            for (int i = 0; i < _portais.Length; i++)
            {
                int indPergunta;
                if (i > _perguntas.Count - 1)
                {
                    indPergunta = 0;
                    dicPerguntas = BaralharPerguntas(dicPerguntas, diferenciar);
                }
                else
                {
                    indPergunta = i;
                }

                for (int j = 1; j < nJogadores + 1; j++)
                {
                    _portais[i].AdPergunta(dicPerguntas[j][indPergunta], j);
                }
            }
        }
    }

    /// <summary>
    /// Shuffles _perguntas in place, so its order changes on every call, and copies it to key 1.
    /// Every other player's key gets a new shuffle when diferenciar is true and a copy of key 1
    /// otherwise. Copying keeps each player's list from changing when _perguntas is shuffled again.
    /// </summary>
    private Dictionary<int, List<Pergunta>> BaralharPerguntas(Dictionary<int, List<Pergunta>> lPerguntas, bool diferenciar)
    {
        //pega nas perguntas e baralha-as e coloca no 1ºjogador e o jogador2 se diferenciar é falso a mesma lista se não ele baralha-as outra vez para ficar cada vez mais carros
        BaralharLista(_perguntas);
        lPerguntas[1] = new List<Pergunta>(_perguntas);
        for (int j = 2; j <= lPerguntas.Count; j++)
        {
            if (diferenciar)
            {
                BaralharLista(_perguntas);
                lPerguntas[j] = new List<Pergunta>(_perguntas);
            }
            else
            {
                lPerguntas[j] = new List<Pergunta>(lPerguntas[1]);
            }
        }
        return lPerguntas;
    }

    /// <summary>
    /// baralha as lista que recebe
    /// </summary>
    /// <param name="lista">lista para baralhar</param>
    public static List<T> BaralharLista<T>(List<T> lista)
    {
        // At each i the element is swapped with one at a random index in [i, Count), because the
        // integer Random.Range excludes its maximum. This shuffles the list in place and returns
        // the same list; an empty list comes back unchanged.
        for (int i = 0; i < lista.Count; i++)
        {
            T temp = lista[i];
            int indAleat = UnityEngine.Random.Range(i,lista.Count);
            lista[i] = lista[indAleat];
            lista[indAleat] = temp;
        }

        return lista;
    }

    /// <summary>
    /// The array version of BaralharLista, used by Portal to shuffle answers in place.
    /// </summary>
    public static T[] BaralharVetor<T>(T[] lista)
    {
        for (int i = 0; i < lista.Length; i++)
        {
            T temp = lista[i];
            int indAleat = UnityEngine.Random.Range(i,lista.Length);
            lista[i] = lista[indAleat];
            lista[indAleat] = temp;
        }

        return lista;
    }

    /// <summary>
    /// carrega as perguntas dos ficheiros globais
    /// </summary>
    private void CarregarPerguntas(Narrado narrado)
    {
        // The bool result is ignored; an empty _perguntas is what signals a missing file.
        _sistema.LerNarrado(narrado, out _perguntas);
    }

    /// <summary>
    /// anima a contagem em pt
    /// </summary>
    /// <returns>Speciail obg pq é IEnumerato</returns>
    private System.Collections.IEnumerator AnimContagem()
    {
        // Plays a cue, waits one second, starts the counter animation, then lowers tempo from 4 by
        // fixedDeltaTime on each physics step and shows its integer part. The loop stops once
        // tempo is no longer above 1, so the screen reads 3, 2, 1 and then "Vai!". For example,
        // the first step gives 3.98, which shows "3".
        Sistema.instancia.audioJogo.Tocar("PrepararJogo", 1, false);
        yield return new WaitForSeconds(1f);
        //animação contador 
        _animContador.SetTrigger("ContaTe");

        float tempo = 4f, tEspera = 1f;
        bool parado = false;
        do
        {
            if (parado)
            {
                _animContador.enabled = true;
                parado = false;
            }
            // While paused, the counter animator is disabled and tempo does not drop; the first
            // pass after resuming enables the animator again.
            while (_pausaVisivel)
            {
                _animContador.enabled = false;
                parado = true;
                yield return null;
            }

            yield return new WaitForFixedUpdate();
            tempo -= Time.fixedDeltaTime;
            _tTContagem.text = ((int)tempo).ToString();
        } while (tempo > tEspera);

        _tTContagem.text = "Vai!";

        // The players start and fimJogoSN is cleared only after the countdown, which ends the lock
        // set in IniciarNivel.
        foreach (var jog in Jogador.jogadores)
        {
            jog.Iniciar();
        }
        fimJogoSN = false;

        
        // Only levels named "1" and "2" start background music.
        switch (_nomeNivel)
        {
            case "1":
                Sistema.instancia.audioJogo.Tocar("Musica Cena1", 0, true);
                break;
            case "2":
                Sistema.instancia.audioJogo.Tocar("Musica Cena2", 0, true);
                break;
        }
        
    }

    /// <summary>
    /// Loads the sprite Resources/Imagens/IconesAviso/&lt;nome&gt; into the first Image under the
    /// animator, including inactive ones, and then plays "VemTe".
    /// </summary>
    public void MostrarIconeAviso(string nome)
    {
        _animIconeAviso.GetComponentInChildren<Image>(true).sprite = Resources.Load<Sprite>("Imagens/IconesAviso/" + nome);
        _animIconeAviso.SetTrigger("VemTe");
    }

    /// <summary>
    /// Does nothing when mostrar is false. For each of up to three players, in Jogador.jogadores
    /// order, image slot i gets that player's index in _meta.podio, a rich-text "Jogador n" label
    /// with a color tag and the player's statistics.
    /// </summary>
    public void MostrarFimJogo(bool mostrar)
    {
        if (mostrar)
        {
            List<Jogador> lPosicaoJogadores = _meta.podio;
            for (int i = 0; i < Mathf.Min(Jogador.jogadores.Count,3); i++)
            {
                Jogador jogDaVez = Jogador.jogadores[i];
                _imagensJogadorEcra[i].AtImagemJogador(lPosicaoJogadores.IndexOf(jogDaVez),"<#"+ColorUtility.ToHtmlStringRGB(jogDaVez.cor)+">Jogador " + jogDaVez.nJogador,jogDaVez.sEstatisticas);
            }
            StartCoroutine(AnimFimJogo(mostrar));
        }
    }

    /// <summary>
    /// After one second, marks the end screen as visible (which from then on blocks opening the
    /// pause), passes the player count to the animator, plays "VemTe" and shows the winner caption
    /// for the first player on the podium; two seconds later it
    /// plays "FicaTe".
    /// </summary>
    private System.Collections.IEnumerator AnimFimJogo(bool mostrar)
    {
        yield return new WaitForSeconds(1f);
        _fimJogoVisivel = mostrar;
        _animFimJogo.SetInteger("nJogadores",Jogador.jogadores.Count);
        _animFimJogo.SetTrigger("VemTe");
        _leitorVideo.Mostrar(_meta.podio[0]);

        yield return new WaitForSeconds(2f);
        _animFimJogo.SetTrigger("FicaTe");
    }

    /// <summary>
    /// propriedades privadas mas publicas para zum:
    /// </summary>
    
    public string nomeNivel { get => _nomeNivel; }

    public float distCamaraMinimapa { get => _distCamaraMinimapa; }

    public int nVoltasNivel { get => _nVoltasNivel; }

    public int velNivel { get => _velNivel; }

    public Transform caminho { get => _caminho; }

    public Transform partida { get => _partida; }

    public EcraJogo[] ecrasJogo { get => _ecrasJogo; }

    public int alturaCamaraMAX { get => _alturaCamaraMAX; }

    /// <summary>
    /// Set in each level's Awake, so it points at the most recently loaded level's controller.
    /// </summary>
    public static SistemaJogo instancia { get => _instancia; }
}
