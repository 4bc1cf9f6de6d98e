/*
 * Controls one player's piece, camera and statistics. Awake adds every instance to a static list,
 * which the static helpers use to test whether all players have finished and to lock movement.
 * Instanciar spawns the prefab and sets its InfoJogador before the instance's Start runs, and
 * CarregarJogador needs that value to find the player number. Serial data events call VerifTeclas,
 * which stores the axis values. FixedUpdate then moves _fichaFrente by those values, adds to the
 * game time and undoes a step that hits layer 9, and LateUpdate eases the camera after the piece.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class Jogador : MonoBehaviour
{
    /// <summary>
    /// In each fixed step, _fichaFrente moves by axis value × 0.6 on each axis.
    /// </summary>
    private float _velDirecao = 0.6f;
    private float _intensidadeV = 3;
    /// <summary>
    /// Radius of the sphere cast that looks for scenery on layer 9.
    /// </summary>
    private float _raioColisao = 3.5F;

    /// <summary>
    /// Static, so it outlives single instances until LimparListaJogadores replaces it.
    /// </summary>
    private static List<Jogador> _jogadores;
    public bool fimJogoSN;

    [SerializeField]
    private Jogador2 _jogador2;
    [SerializeField]
    private Transform _fichaFrente, _centro, _fichaObjeto, _fichaExemplo;
    [SerializeField]
    private Camera _camara, _camaraMinimapa;
    [SerializeField]
    private MeshRenderer _fichaMinimapa;
    [SerializeField]
    private bool _andarAutomaticamente;
    [SerializeField]
    private FlythoughController _controlador;
    [SerializeField]
    private TrailRenderer _rasto;

    /// <summary>
    /// _nJogador is 1-based: position in Sistema.instancia.jogo.jogadores plus one.
    /// </summary>
    private int _nJogador, _voltasDadas;
    private Animator _animador;
    private float _direcaoH, _direcaoV;
    private List<KeyCode> _teclasJogo;
    //Estatisticas de Jogador
    private int _certas;
    private int _erradas;
    private int _pontos;

    private Color32 _corJogador;
    private Rigidbody _corpoRigido;
    private float _velocidade;
    private InfoJogador _jogador;
    private EcraJogo _ecraJogo;
    /// <summary>
    /// While true, VerifTeclas and FixedUpdate stop reading input and moving the piece.
    /// </summary>
    private bool _movimBloqueadoSN;
    /// <summary>
    /// Seconds added in FixedUpdate until this player or the game is finished.
    /// </summary>
    private float _tempoJogo;
    int _mascaraCamadasColisao;
    MeshRenderer _forma;
    private int _alturaCamaraMAX;

    /// <summary>
    /// Without this, entries from earlier instances stay in the static list and are counted by
    /// VerifJogadoresTerminados.
    /// </summary>
    public static void LimparListaJogadores()
    {
        _jogadores = new List<Jogador>();
    }

    private void Awake()
    {
        if (_jogadores == null)
        {
            _jogadores = new List<Jogador>();
        }
        _jogadores.Add(this);
    }

    private void Start()
    {
        // Both are taken from _fichaExemplo, overriding any value set in the Inspector.
        _jogador2 = _fichaExemplo.GetComponent<Jogador2>();
        _corpoRigido = _fichaExemplo.GetComponent<Rigidbody>();
        _animador = GetComponent<Animator>();

        CarregarJogador();
        // 1 << 9 = 512, a mask selecting only layer 9.
        _mascaraCamadasColisao = 1 << 9; //verificar apenas na layer 9
        TesteSerial.aoReceberDados.AddListener(VerifTeclas);
        AnimarCorAviso(Color.blue, 1, 0);

        _alturaCamaraMAX = SistemaJogo.instancia.alturaCamaraMAX;
    }

    private void OnDestroy()
    {
        TesteSerial.aoReceberDados.RemoveListener(VerifTeclas);
    }

    public void AnimarCorAviso(Color32 cor, float intervalo, float atraso)
    {
        _ecraJogo.AlterarCorVelocimetro(cor, intervalo, atraso);
    }

    /// <summary>
    /// Returns false without counting once ultimaVolta holds. With nVoltasNivel 3, calls at 0 and 1
    /// laps count and show a message, and the call at 2 laps returns false.
    /// </summary>
    public bool SomarVolta(int soma)
    {
        if (ultimaVolta)
        {
            //acabou o jogo para este jogador
            return false;
        }
        _voltasDadas += soma;
        // The culture string gets a decimal comma and is cut to at most six characters; 83.4567
        // becomes 83,456 and 8.3 stays 8,3.
        _ecraJogo.MostrarAviso(_voltasDadas + "ª Volta" + Environment.NewLine + "<size=-15>" + string.Concat(_tempoJogo.ToString().Replace('.',',').Take(6)) +"s</size>", 3f);
        return true;
    }

    public void Iniciar()
    {
        // Trail visibility comes from game preference 1, and the finished flag is cleared for a
        // new run.
        _rasto.enabled = Sistema.instancia.jogo.DevPrefa(1);
        fimJogoSN = false;
    }

    private void CarregarJogador()
    {
        _rasto.enabled = false;
        int tJogadores = Sistema.instancia.jogo.jogadores.Count;
        // _jogador must already be set by Instanciar before this runs.
        _nJogador = Sistema.instancia.jogo.jogadores.IndexOf(_jogador) + 1; // Jogador n
        SistemaJogo sistemaJogo = SistemaJogo.instancia;
        EcraJogo[] ecrasJogo = sistemaJogo.ecrasJogo;
        // The minimap texture is chosen by player number, in the order LoadAll returns them.
        RenderTexture[] rtsMinimapas = Resources.LoadAll<RenderTexture>("Minimapas");

        _ecraJogo = ecrasJogo[_nJogador - 1];
        _ecraJogo.AlterarImagemMinimapa(rtsMinimapas[_nJogador - 1]);

        _camaraMinimapa.targetTexture = rtsMinimapas[_nJogador - 1];
        _camaraMinimapa.orthographicSize = sistemaJogo.distCamaraMinimapa;

        foreach (EcraJogo e in ecrasJogo)
        {
            // Each screen is scaled by 1/nJogador of this player, and the scales multiply, so with
            // two players the screens end at 1 × 0.5 whichever Start runs first.
            e.DefTamanhoEcrasInternos(1f / nJogador);
        }

        //Distribuição dos jogadores nos ecrãs
        _teclasJogo = new List<KeyCode>();
        switch (_nJogador)
        {
            case 1: //Jogador 1
                    //Colocar Teclas do jogador neste script
                _teclasJogo.Add(KeyCode.Alpha1);
                _teclasJogo.Add(KeyCode.Alpha2);
                _teclasJogo.Add(KeyCode.Alpha3);

                // With two players, player 1 gets the left half and its piece is shifted 3.5 to
                // the left; with one player, the camera covers the full screen and there is no
                // shift.
                _camara.rect = new Rect(0, 0, 1f / tJogadores , 1);
                _fichaFrente.Translate(-3.5f * (tJogadores - 1), 0, 0);
                Vector3 ecra1 = ecrasJogo[0].transform.localScale;
                ecra1.x = 1f / tJogadores;
                ecrasJogo[0].transform.localScale = ecra1;
                break;

            case 2: //Jogador 2
                _teclasJogo.Add(KeyCode.Keypad1);
                _teclasJogo.Add(KeyCode.Keypad2);
                _teclasJogo.Add(KeyCode.Keypad3);

                _camara.rect = new Rect(0.5f, 0, 1f / tJogadores, 1);
                // Adding and subtracting bits only swaps the layers if the prefab mask has
                // EcraJogo1 on and EcraJogo2 off.
                _camara.cullingMask -= 1 << LayerMask.NameToLayer("EcraJogo1");//tira ab camara do jogador1 a layer do ecrãDoJogador1
                _camara.cullingMask += 1 << LayerMask.NameToLayer("EcraJogo2");//adiciona a 2
                _fichaFrente.Translate(3.5f * (tJogadores - 1), 0, 0);
                Vector3 ecra1x = ecrasJogo[0].transform.localScale;
                ecra1x.x = 1f / tJogadores;
                ecrasJogo[0].transform.localScale = ecra1x;
                ecrasJogo[1].transform.localScale = ecra1x;
                break;
        }
        // The second screen is shown only in a two-player game.
        if (tJogadores == 2)
        {
            ecrasJogo[1].gameObject.SetActive(true);
        }
        else
        {
            ecrasJogo[1].gameObject.SetActive(false);
        }
    }

    public static IEnumerator Instanciar(InfoJogador jogador)
    {
        // Every player uses the same prefab, and color, trail and piece model are then set per
        // player.
        var jog = Instantiate(Resources.Load<FlythoughController>("Jogadores/Jogador1"));
        while (jog == null)
            yield return null;//esperar antes de avançar

        jog.jogador.jogador = jogador;

        jog.jogador._fichaMinimapa.material.color = jogador.cor;
        jog.jogador._rasto.material.color = jogador.cor;
        // The loop duration comes from the level speed.
        jog.SecondsForFullLoop = SistemaJogo.instancia.velNivel;

        //Carregar ficha do jogador
        var objeto = Instantiate(Resources.Load<GameObject>("Fichas/" + jogador.ficha.ficha));
        while (objeto == null)
            yield return null;

        objeto.transform.parent = jog.jogador.fichaExemplo;
        objeto.transform.localPosition = Vector3.zero;
        objeto.transform.localRotation = Quaternion.Euler(Vector3.zero);
        objeto.transform.localScale = Vector3.one;
        Destroy(objeto.GetComponent<Animator>());
        jog.jogador._corJogador = jogador.cor;
        foreach (MeshRenderer mr in objeto.GetComponentsInChildren<MeshRenderer>())
        {
            // mr.material gives this renderer its own material instance, so the Standard shader
            // and transparent queue 3000 apply to this piece alone, letting AnimPiscar vary alpha.
            Material material = mr.material;
            material.shader = Shader.Find("Standard");
            material.renderQueue = 3000;//material em modo transparente
            mr.material = material;//atribuir material novo
            // The renderer named Corpo becomes _forma, the part that is tinted and blinked.
            if (mr.name == "Corpo")
            {
                jog.jogador._forma = mr;
                mr.material.color = jogador.cor;
            }
        }
    }

    public void InicAnimPiscar()
    {
        StartCoroutine(AnimPiscar(0.005f));
    }

    public void TocarSom(string audio)
    {
        Sistema.instancia.audioJogo.Tocar(audio, _nJogador, false);
    }

    /// <summary>
    /// Alpha goes from 10 up to 90, then 20 steps of -10 take it down to 0 and hold it there (a
    /// Color32 byte would wrap below zero), then it rises by 4 to 252, which is set to 255.
    /// </summary>
    IEnumerator AnimPiscar(float intervalo)
    {
        Color32 cor = _forma.material.GetColor("_Color");
        cor.a = 10;
        _forma.material.SetColor("_Color", cor);
        for (int i = 0; i < 20; i++)
        {
            cor.a += 4;
            _forma.material.SetColor("_Color", cor);
            yield return new WaitForSeconds(intervalo);
        }
        for (int i = 0; i < 20; i++)
        {
            cor.a = (byte)Mathf.Max(0, cor.a - 10);
            _forma.material.SetColor("_Color", cor);
            yield return new WaitForSeconds(intervalo);

        }
        while (cor.a < 255)
        {
            if (cor.a > 251)
            {
                cor.a = 255;
                _forma.material.SetColor("_Color", cor);
                yield break;
            }
            _forma.material.SetColor("_Color", cor);
            yield return new WaitForSeconds(intervalo);
            cor.a += 4;
        }
    }

    /// <summary>
    /// Runs on each serial data event rather than every frame, reading axes and buttons whose names
    /// end with the player number.
    /// </summary>
    private void VerifTeclas()
    {
        if (_movimBloqueadoSN)
        {
            return;
        }

        _direcaoH = TesteSerial.DevEixo("Horizontal" + _nJogador).DevEixo();
        _direcaoV = TesteSerial.DevEixo("Vertical" + _nJogador).DevEixo();

        if (Input.GetButtonDown("Travar" + _nJogador) || TesteSerial.DigitalPremido("digitalA" + _nJogador, false))
        {
            _jogador2.Acelerar(0.1f, 1, 1);
        }
    }

    private void LateUpdate()
    {
        //camara.y da camara - horizontalPosition.y (da ficha da frente)
        Vector3 posCamara = _camara.transform.localPosition;
        Vector3 posFrente = _fichaFrente.localPosition;
        // Camera x follows the piece clamped to [-4, 4], and y is the piece's y + 3.3 capped at
        // _alturaCamaraMAX. Each frame it covers 3 × fixedDeltaTime of the gap, e.g. 0.06 at 0.02
        // s.
        _camara.transform.localPosition = Vector3.Lerp(posCamara, new Vector3(Mathf.Min(Mathf.Max(-4, posFrente.x), 4), Mathf.Min(3.3F + posFrente.y, _alturaCamaraMAX), posCamara.z), 3 * Time.fixedDeltaTime);
    }

    private void FixedUpdate()
    {//Versão com FixedUpdate
        if (_movimBloqueadoSN)
        {
            return;
        }
        _animador.SetFloat("VirarH", _direcaoH);
        _animador.SetFloat("VirarV", _direcaoV);

        // The animator keeps getting steering values after the finish, but time and movement stop.
        if (fimJogoSN || SistemaJogo.fimJogoSN)
        {
            return;
        }
        _tempoJogo += Time.fixedDeltaTime;//Tempo desde que o jogador começou

        _fichaFrente.Translate(_direcaoH * _velDirecao, 0, 0);
        _fichaFrente.Translate(0, _direcaoV * _velDirecao, 0);
        // Moving first and checking after lets a colliding step be undone.
        VerifColisaoCenario();
    }

    public static bool VerifJogadoresTerminados()
    {
        // Also true for an empty list.
        foreach (Jogador j in _jogadores)
        {
            if (!j.fimJogoSN)
            {
                return false;
            }
        }
        return true;
    }

    public static void BloquearMovimentoJogadores(bool bloquear)
    {
        foreach (Jogador j in _jogadores)
        {
            j._movimBloqueadoSN = bloquear;
        }
    }

    private bool VerifColisaoCenario()
    {
        RaycastHit[] colisoes = Physics.SphereCastAll(_fichaObjeto.position, _raioColisao, _fichaObjeto.forward, 0.3F, _mascaraCamadasColisao);
        if (colisoes != null)
        {
            // The first hit undoes one full step of this frame's movement and returns.
            foreach (RaycastHit r in colisoes)
            {
                //detectou colisão
                _fichaFrente.Translate(_direcaoH * -_velDirecao, _direcaoV * -_velDirecao, 0);//corrigir terreno
                return true;
            }
        }
        return false;
    }

    public void MoverParaPonto(Transform destino)
    {
        StartCoroutine(AnimMoverParaPonto(destino));
    }

    IEnumerator AnimMoverParaPonto(Transform destino)
    {
        // Locks this player's input and movement while the piece eases toward destino each frame,
        // turning to face it.
        _movimBloqueadoSN = true;
        while (_fichaExemplo.position.x < destino.position.x - 0.4 || _fichaExemplo.position.x > destino.position.x + 0.4)
        {
            _fichaExemplo.position = Vector3.Lerp(_fichaExemplo.position, destino.position, 2 * Time.fixedDeltaTime);
            _fichaExemplo.LookAt(destino);
            yield return null;
        }
    }

    /// <summary>
    /// These counters feed sEstatisticas.
    /// </summary>
    public void AdPontos(int soma)
    {
        _pontos += soma;
    }
    public void AdCertas(int soma)
    {
        _certas += soma;
    }
    public void AdErradas(int soma)
    {
        _erradas += soma;
    }

    #region PROPRIEDADES

    public int nJogador { get => _nJogador; }

    public Color32 cor
    {
        get => _corJogador;
    }

    public float velocidade
    {
        get => _velocidade;
    }

    public InfoJogador jogador { set => _jogador = value; }

    public Transform fichaExemplo { get => _fichaExemplo; }

    public EcraJogo ecraJogo
    {
        get => _ecraJogo;
    }

    public bool ultimaVolta
    {
        // True while one lap is left; with nVoltasNivel 3 it holds at 2 laps done.
        get => SistemaJogo.instancia.nVoltasNivel == _voltasDadas + 1;
    }

    public string[] sEstatisticas
    {
        // Order is right answers, wrong answers, time rounded to three decimals with a comma and
        // "s", then points, and ImagemJogadorEcra copies it by index.
        get => new string[] {_certas.ToString(),_erradas.ToString(),Math.Round(_tempoJogo,3).ToString().Replace('.',',') +"s",_pontos.ToString() };
    }

    public static List<Jogador> jogadores { get => _jogadores; }

    #endregion

}
