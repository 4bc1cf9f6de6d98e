/*
 * Stand-in for the game's Unity scenes and prefabs (map and piece choice, match check, controller
 * and credits menus, and the pieces), as code, wired as the inspector would.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Inspector;

static partial class Cenas
{
    /// <summary>One piece prefab for each piece in Fichas.nar: an Animator, and its body, Corpo, and wings.</summary>
    private static void PrefabsMenus()
    {
        foreach (string linha in File.ReadAllLines(Path.Combine(Application.dataPath, "Recursos", "Fichas.nar")))
        {
            string ficha = linha.Split('|')[2];
            Resources.RegistarPrefab("Fichas/" + ficha, () =>
            {
                GameObject g = Objeto(ficha);
                g.Com<Animator>("comportamentos", new StateMachineBehaviour[] { new AnimFicha() });
                Objeto("Corpo", g.transform).Com<MeshRenderer>();
                Objeto("Asas", g.transform).Com<MeshRenderer>();
                return g;
            });
        }
    }

    /// <summary>The scene's menu bar: MenuInicial with the scenes that Cancel and *Avancar load.</summary>
    private static GameObject Menu(string anterior, string seguinte)
    {
        Objeto("EventSystem").Com<EventSystem>();
        GameObject menu = Objeto("MenuInicial", null, true, typeof(RectTransform));
        menu.Com<Canvas>();
        menu.Com<Animator>();
        menu.Com<MenuInicial>("_menuAnterior", anterior, "_menuSeguinte", seguinte, "_janelas", new Janela[0]);
        return menu;
    }

    /// <summary>A BotaoMenu button that loads the scene named cena.</summary>
    private static Button BotaoDeMenu(string nome, Transform pai, string cena, string rotulo)
    {
        GameObject g = Objeto(nome, pai, true, typeof(RectTransform));
        g.Com<Image>();
        var botao = g.Com<Button>();
        botao.onClick.AdPersistente(g.Com<BotaoMenu>("_nome", cena, "_obImagemSel", Objeto("Selecao", g.transform, false, typeof(RectTransform)), "_animClique", g.Com<Animator>()), "ClicarBotao");
        Texto("Texto", g.transform, rotulo);
        return botao;
    }

    /// <summary>
    /// The map menu: MenuSelecaoMapa first, so that its Start sets Sistema.instancia.jogo before the
    /// SelecaoMapa window's Start reads it; then the window with the preference buttons, the
    /// question-set dropdown and the description and preference sub-panels.
    /// </summary>
    private static void MenuSelecaoMapa()
    {
        NovoSistemaJogo("menuSelecaoMapa");
        Transform menu = Menu("MenuInicial", "").transform;
        GameObject mapa = Objeto("SelecaoMapa", menu, true, typeof(RectTransform));
        GameObject descricao = Objeto("Descricao", mapa.transform, true, typeof(RectTransform));
        var selecao = mapa.Com<MenuSelecaoMapa>("_iIImagemNivel", Objeto("ImagemNivel", mapa.transform, true, typeof(RectTransform)).Com<Image>(),
            "_areaDeslocamento", descricao.Com<ScrollRect>(), "_tTTituloNivel", Texto("Titulo", mapa.transform, ""),
            "_tTDescricaoNivel", Texto("TextoDescricao", descricao.transform, ""), "_tTLugar", Texto("Lugar", mapa.transform, ""),
            "_tTNVoltas", Texto("Voltas", mapa.transform, ""),
            "_microMapas", Enumerable.Range(0, 3).Select(i => Objeto("MicroMapa" + i, mapa.transform, true, typeof(RectTransform)).Com<Image>()).ToArray());
        Botao("Anterior", mapa.transform, selecao, "ClicarBotao", "Anterior", "<");
        Botao("Seguinte", mapa.transform, selecao, "ClicarBotao", "Seguinte", ">");
        Botao("BotaoVoltas", mapa.transform, selecao, "SomarVolta", null, "Voltas");

        GameObject janela = Objeto("JanelaSelecaoMapa", menu, true, typeof(RectTransform));
        var selecaoMapa = janela.Com<Janela>("_nomeJanela", "SelecaoMapa", "_corAtivado", (Color32)Color.green, "_corDesativado", (Color32)Color.gray);
        GameObject[] prefas = { Objeto("Prefas0", janela.transform, false, typeof(RectTransform)), Objeto("Prefas1", janela.transform, false, typeof(RectTransform)) };
        Definir(selecaoMapa, "_imBotoes", new[] { "Nitros", "Obstaculos" }.Select((n, i) =>
            Botao("Botao" + n, prefas[i].transform, selecaoMapa, "AlterarPreferencia", i, n).GetComponent<Image>()).ToArray());
        GameObject pendente = Objeto("Narrados", prefas[1].transform, true, typeof(RectTransform));
        var lista = pendente.Com<TMP_Dropdown>("captionText", Texto("Legenda", pendente.transform, ""));
        lista.onValueChanged.AdPersistente(selecaoMapa, "DefNarrado", 0);
        Definir(selecaoMapa, "_pendentes", new[] { lista });
        Definir(selecaoMapa, "_subPaineis", new[] { descricao, prefas[0], prefas[1] });
        Botao("BotaoDescricaoPrefas", janela.transform, selecaoMapa, "ClicarBotao", "Descricao/Prefas", "Descrição/Preferências");
    }

    /// <summary>
    /// The piece menu: two player pickers, each with its piece carousel, colour swatches and
    /// buttons; player 2's add button shows it. BotaoVerificar opens the match check.
    /// </summary>
    private static void MenuSelFicha()
    {
        NovoSistemaJogo("menuSelecaoFicha");
        Transform menu = Menu("MenuSelecaoMapa", "").transform;
        JogadorSelecao[] selecoes = Enumerable.Range(1, 2).Select(j =>
        {
            GameObject g = Objeto("Jogador" + j, menu, true, typeof(RectTransform));
            GameObject cores = Objeto("Cores", g.transform, true, typeof(RectTransform));
            var selecao = g.Com<JogadorSelecao>("_nJogador", j, "_nomeJogador", "Jogador " + j, "ativo", j == 1,
                "_tTDescricao", Texto("Descricao", g.transform, ""), "_tTNome", Texto("Nome", g.transform, ""),
                "_paiFichas", Objeto("Fichas", g.transform).transform, "_paiObjetosCores", cores, "_animCores", cores.Com<Animator>());
            for (int i = 0; i < 5; i++)
            {
                GameObject cor = Objeto("Cor" + i, cores.transform, true, typeof(RectTransform));
                cor.Com<Image>();
                cor.Com<ObjetoCor>("_jogadorSelecao", selecao);
            }
            foreach (string b in new[] { "FichaAnterior", "FichaSeguinte", "CorAnterior", "CorSeguinte" })
                Botao(b + j, g.transform, selecao, "ClicarBotao", b, b);
            Button adicionar = Botao("BotaoAdJogador" + j, menu, selecao, "Mostrar", true, "Adicionar jogador " + j);
            adicionar.gameObject.SetActive(j == 2);
            Definir(selecao, "_bBAdjogador", adicionar);
            return selecao;
        }).ToArray();
        var menuFicha = menu.gameObject.Com<MenuSelecaoFicha>("_selecoesJog", selecoes, "_objACarregar", Texto("ACarregar", menu, "A carregar...").gameObject);
        Botao("BotaoVerificar", menu, menuFicha, "ClicarBotao", "menuVerifPartida", "Verificar partida");
    }

    /// <summary>The match check: the ClicarJogar window with the map preview; Submit starts the match.</summary>
    private static void MenuVerifPartida()
    {
        NovoSistemaJogo("menuVerifPartida");
        Transform menu = Menu("MenuSelFicha", "*Jogar").transform;
        GameObject janela = Objeto("JanelaClicarJogar", menu, true, typeof(RectTransform));
        janela.Com<Janela>("_nomeJanela", "ClicarJogar", "_imBotoes", new[] { Objeto("ImagemMapa", janela.transform, true, typeof(RectTransform)).Com<Image>() });
        Texto("Texto", janela.transform, "Clica para jogar");
    }

    /// <summary>The controller's controls, reached from the main menu's controller window; Submit goes on to the map menu.</summary>
    private static void MenuControlosComando()
    {
        NovoSistemaJogo("menuControlosComando");
        Texto("Texto", Menu("MenuInicial", "MenuSelecaoMapa").transform, "Controlos do comando");
    }

    private static void MenuCreditos()
    {
        NovoSistemaJogo("menuCreditos");
        Transform menu = Menu("MenuInicial", "").transform;
        Texto("Titulo", menu, "Créditos");
        Texto("Texto", menu, "Corrida das Perguntas");
    }
}
