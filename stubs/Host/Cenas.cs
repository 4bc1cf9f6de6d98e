/*
 * Stand-in for the game's Unity scenes and prefabs, as code: the scenes in build order and the
 * prefabs under their Resources paths, each with just the objects and fields that the scripts look
 * up or bind, wired as the inspector would. Each part of the game lays out its scenes in
 * a file of its own: CenasMenus, CenasEditor, CenasVideo and CenasCorrida.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Inspector;

static partial class Cenas
{
    public static void Registar()
    {
        Resources.RegistarPrefab("Sistema/SISTEMA", Sistema);
        PrefabsMenus();
        PrefabsEditor();
        PrefabsCorrida();
        // Scenes are registered here by name with a builder method, whereas Unity loads scenes
        // from the build settings. Each name passed to RegistarCena is the one that SceneManager
        // loads.
        SceneManager.RegistarCena("MenuInicial", MenuInicial);
        SceneManager.RegistarCena("MenuSelecaoMapa", MenuSelecaoMapa);
        SceneManager.RegistarCena("MenuSelFicha", MenuSelFicha);
        SceneManager.RegistarCena("EditorPerguntas", EditorPerguntas);
        SceneManager.RegistarCena("Videotutoriais", Videotutoriais);
        SceneManager.RegistarCena("menuVerifPartida", MenuVerifPartida);
        SceneManager.RegistarCena("menuControlosComando", MenuControlosComando);
        SceneManager.RegistarCena("menuCreditos", MenuCreditos);
        SceneManager.RegistarCena("1", Nivel);
    }

    /// <summary>
    /// The persistent system: three audio sources (music, effects, and one a player), the camera
    /// for menus, the controller's input and its serial port, named by PORTA_SERIE.
    /// </summary>
    private static GameObject Sistema()
    {
        var g = new GameObject("SISTEMA");
        AudioSource[] fontes = { g.Com<AudioSource>(), g.Com<AudioSource>(), g.Com<AudioSource>() };
        var audio = g.Com<AudioJogo>("_fontesAudio", fontes);
        GameObject camara = Objeto("Camara", g.transform);
        camara.tag = "MainCamera";
        g.Com<Sistema>("_audioJogo", audio, "_camara", camara.Com<Camera>());
        g.Com<TesteSerial>();
        // The controller's port name comes from the PORTA_SERIE environment variable rather than
        // from an inspector value; when the variable is unset, the name is empty and Serial.Awake
        // opens no port.
        g.Com<Serial>("_nomePorta", Environment.GetEnvironmentVariable("PORTA_SERIE") ?? "");
        return g;
    }

    private static SistemaJogo NovoSistemaJogo(string nivel, params object[] campos) =>
        Objeto("SistemaJogo").Com<SistemaJogo>(new object[] { "_nomeNivel", nivel }.Concat(campos).ToArray());

    private static void MenuInicial()
    {
        GameObject icone = Objeto("IconeAviso", null, true, typeof(RectTransform));
        Objeto("Icone", icone.transform, true, typeof(RectTransform)).Com<Image>();
        NovoSistemaJogo("menuInicial", "_animIconeAviso", icone.Com<Animator>());
        var eventos = Objeto("EventSystem").Com<EventSystem>();

        GameObject menu = Objeto("MenuInicial", null, true, typeof(RectTransform));
        var canvas = menu.Com<Canvas>();
        menu.Com<Animator>();
        var menuInicial = menu.Com<MenuInicial>("_menuAnterior", "", "_menuSeguinte", "");
        Texto("Titulo", menu.transform, "Corrida das Perguntas");

        // Index 4 is the options button, which the options window selects again when it closes.
        var opcoesMenu = new[]
        {
            ("BotaoJogar", "MenuSelecaoMapa", "Jogar"), ("BotaoEditor", "EditorPerguntas", "Editor de perguntas"),
            ("BotaoVideotutoriais", "Videotutoriais", "Videotutoriais"), ("BotaoCreditos", "menuCreditos", "Créditos"),
            ("BotaoOpcoes", "*Opcoes", "Opções"), ("BotaoSair", "*SairJogo", "Sair"),
        };
        Button[] botoes = opcoesMenu.Select(o => BotaoDeMenu(o.Item1, menu.transform, o.Item2, o.Item3)).ToArray();
        NavegarVertical(botoes);
        eventos.firstSelectedGameObject = botoes[0].gameObject;

        GameObject opcoes = Objeto("JanelaOpcoes", menu.transform, false, typeof(RectTransform));
        var janelaOpcoes = opcoes.Com<Janela>("_nomeJanela", "Opcoes");
        Texto("Titulo", opcoes.transform, "Opções");
        Button som = Botao("BotaoSom", opcoes.transform, janelaOpcoes, "ClicarBotao", "Opc_MODO_SURDO", "Som");
        Button canhoto1 = Botao("BotaoCanhoto1", opcoes.transform, janelaOpcoes, "ClicarBotao", "Opc_MODO_CANHOTO1", "Jogador 1 canhoto");
        Button canhoto2 = Botao("BotaoCanhoto2", opcoes.transform, janelaOpcoes, "ClicarBotao", "Opc_MODO_CANHOTO2", "Jogador 2 canhoto");
        Button repor = Botao("BotaoReporJogo", opcoes.transform, janelaOpcoes, "ClicarBotao", "Opc_REPOR_JOGO", "Repor o jogo");
        Button fechar = Botao("BotaoFechar", opcoes.transform, janelaOpcoes, "ClicarBotao", "Fechar", "Fechar");
        NavegarVertical(som, canhoto1, canhoto2, repor, fechar);
        Definir(janelaOpcoes, "_objetosInteracao", botoes.Select(b => b.gameObject).ToArray());
        Definir(janelaOpcoes, "_subPaineis", new[] { opcoes, som.gameObject, canhoto1.gameObject, canhoto2.gameObject, repor.gameObject });

        GameObject primeiraVez = Objeto("JanelaPrimeiraVez", menu.transform, false, typeof(RectTransform));
        var janelaPrimeiraVez = primeiraVez.Com<Janela>("_nomeJanela", "PrimeiraVez");
        Texto("Texto", primeiraVez.transform, "Bem-vindo! Queres jogar com som?");
        NavegarVertical(
            Botao("BotaoComSom", primeiraVez.transform, janelaPrimeiraVez, "ClicarBotao", "Opc_MODO_SURDO1", "Com som"),
            Botao("BotaoSemSom", primeiraVez.transform, janelaPrimeiraVez, "ClicarBotao", "Opc_MODO_SURDO0", "Sem som"));

        GameObject comando = Objeto("JanelaComando", menu.transform, true, typeof(RectTransform));
        comando.Com<Animator>();
        var janelaComando = comando.Com<Janela>("_nomeJanela", "Comando");
        Texto("Texto", comando.transform, "Comando ligado!");
        BotaoDeMenu("BotaoControlos", comando.transform, "menuControlosComando", "Controlos");
        Definir(menuInicial, "_janelas", new[] { janelaOpcoes, janelaPrimeiraVez, janelaComando });

        GameObject ritmo = Objeto("Ritmo", menu.transform, true, typeof(RectTransform));
        ritmo.Com<AudioSource>("loop", true, "_clip", Resources.Load<AudioClip>("Audio/MenuInicial"));
        ritmo.Com<AudioProcessor>();
        ritmo.Com<LeitorRitmoAudio>("_animador", ritmo.Com<Animator>());
        Objeto("Peca", menu.transform).Com<SeguirRato>("_canvas", canvas);
    }
}
