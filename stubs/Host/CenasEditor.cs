/*
 * Stand-in for the game's Unity scenes and prefabs (question-set editor), as code, wired as the inspector would.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Inspector;

static partial class Cenas
{
    private static readonly Color32 VERDE = new Color32(92, 255, 120, 255), VERMELHO = new Color32(206, 64, 64, 255);

    /// <summary>
    /// The editor's list buttons, a set (Seccao) or a question with its delete button and its
    /// ObResposta (Pergunta), and the answer field (Resposta) and add-answer button (AdResposta).
    /// </summary>
    private static void PrefabsEditor()
    {
        Resources.RegistarPrefab("EditorPerguntas/Perguntas/Seccao", () => Botao("Seccao", null, null, null, null, "").gameObject);
        Resources.RegistarPrefab("EditorPerguntas/Perguntas/Pergunta", () =>
        {
            GameObject g = Botao("Pergunta", null, null, null, null, "").gameObject;
            g.Com<ObResposta>();
            Objeto("BotaoApagar", g.transform, true, typeof(RectTransform)).Com<Button>();
            return g;
        });
        Resources.RegistarPrefab("EditorPerguntas/Perguntas/Resposta", () =>
        {
            GameObject g = Objeto("Resposta", null, true, typeof(RectTransform));
            g.Com<TMP_InputField>();
            g.Com<ObResposta>();
            return g;
        });
        Resources.RegistarPrefab("EditorPerguntas/Perguntas/AdResposta", () =>
        {
            Button b = Botao("AdResposta", null, null, null, null, "+");
            b.onClick.AdPersistente(b.gameObject.Com<ObResposta>(), "AdResposta");
            return b.gameObject;
        });
    }

    /// <summary>
    /// The editor: MPerguntas with the set and question views, the delete-set box and the
    /// delete-question window, BotaoAd with the new-set name field, and MEditorPerguntas with its
    /// question and answer fields and the generator.
    /// </summary>
    private static void EditorPerguntas()
    {
        NovoSistemaJogo("menuEditorPerguntas");
        Transform menu = Menu("MenuInicial", "").transform;
        GameObject objM = Objeto("MPerguntas", menu, true, typeof(RectTransform));
        // These fields are given Color values, so the Color32 constants are converted here. In
        // Unity, converting to Color and back to Color32 rounds to the same bytes, so
        // ExtensoesCor.Compare still finds them equal to VERDE and VERMELHO.
        var mPerguntas = objM.Com<MPerguntas>("corVermelho", (Color)VERMELHO, "corVerde", (Color)VERDE);
        var botaoAd = Objeto("BotaoAd", menu, true, typeof(RectTransform)).Com<BotaoAd>();
        GameObject seccoes = Objeto("BotoesSeccoes", objM.transform, true, typeof(RectTransform));
        GameObject perguntas = Objeto("BotoesPerguntas", objM.transform, false, typeof(RectTransform));

        GameObject nome = Objeto("NomeSeccao", seccoes.transform, false, typeof(RectTransform));
        nome.Com<TMP_InputField>();
        Definir(botaoAd, "objetosInterativos", new[] { nome });
        Botao("BotaoCriarSeccao", nome.transform, botaoAd, "Clicar", "CriarSeccao", "Criar");
        Botao("BotaoAdSeccao", seccoes.transform, botaoAd, "Clicar", "AdSeccao", "Nova temática");
        foreach (var (b, acao, rotulo) in new[] { ("BotaoPuxarSeccoes", "PuxarSeccoes", "Recarregar"), ("BotaoMenu", "MenuInicial", "Menu") })
            Botao(b, seccoes.transform, mPerguntas, "ClicarBotao", acao, rotulo);
        Botao("BotaoAdPergunta", perguntas.transform, botaoAd, "Clicar", "AdPergunta", "Nova pergunta");
        foreach (var (b, acao, rotulo) in new[] { ("BotaoPuxar", "Puxar", "Recarregar"), ("BotaoSeccoes", "Seccoes", "Temáticas"), ("BotaoApagarSeccaoAtual", "JanelaApagarSeccaoAtual", "Apagar temática") })
            Botao(b, perguntas.transform, mPerguntas, "ClicarBotao", acao, rotulo);
        Botao("BotaoVoltar", menu, mPerguntas, "ClicarBotao", "Voltar", "Voltar");

        GameObject Dialogo(string nomeDialogo, string apagar, string rotulo)
        {
            GameObject g = Objeto(nomeDialogo, objM.transform, false, typeof(RectTransform));
            var janela = g.Com<Janela>("_nomeJanela", nomeDialogo, "_objetosInteracao", new GameObject[] { objM, null });
            Texto("Texto", g.transform, rotulo);
            Botao("BotaoConfirmar" + nomeDialogo, g.transform, janela, "ClicarBotao", "Opc_" + apagar, "Apagar");
            Botao("BotaoCancelar" + nomeDialogo, g.transform, janela, "ClicarBotao", "Opc_CANCELAR", "Cancelar");
            return g;
        }
        GameObject caixaSeccao = Dialogo("ApagarSeccao", "APAGAR_SECCAO", "Apagar a temática?");
        Botao("BotaoFecharCaixa", caixaSeccao.transform, mPerguntas, "ClicarBotao", "OcultarCaixaNovaSeccao", "X");

        Transform lista = Objeto("Perguntas", objM.transform, true, typeof(RectTransform)).transform;
        GameObject barra = Objeto("BarraDeslocamento", objM.transform, true, typeof(RectTransform));
        barra.Com<BDeslocamento>("_janelaDeslocada", lista);
        TextMeshProUGUI info = Texto("TextoInfo", objM.transform, "");
        info.gameObject.Com<Animator>();
        Definir(mPerguntas, "posicaoBase", Objeto("PosicaoBase", objM.transform, true, typeof(RectTransform)).transform);
        Definir(mPerguntas, "paiPerguntas", lista);
        Definir(mPerguntas, "barraDeslocamento", barra.Com<Scrollbar>());
        Definir(mPerguntas, "textoInfo1", info);
        Definir(mPerguntas, "tTTituloSeccao", Texto("TituloSeccao", objM.transform, ""));
        Definir(mPerguntas, "_paisBotoes", new[] { seccoes, perguntas, caixaSeccao, Dialogo("ApagarPergunta", "APAGAR_PERGUNTA", "Apagar a pergunta?") });

        GameObject objE = Objeto("MEditorPerguntas", menu, true, typeof(RectTransform));
        var editor = objE.Com<MEditorPerguntas>("_corRespostaCerta", VERDE, "_corRespostaErrada", VERMELHO,
            "_corRespostaCertaSel", VERDE, "_corRespostaErradaSel", VERMELHO);
        Transform ecra = Objeto("EcraEditor", objE.transform, true, typeof(RectTransform)).transform;
        Transform respostas = Objeto("Respostas", ecra, true, typeof(RectTransform)).transform;
        var campos = new TMP_InputField[3];
        var marcas = new Button[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject r = Objeto("Resposta" + i, respostas, true, typeof(RectTransform));
            campos[i] = r.Com<TMP_InputField>();
            marcas[i] = Botao("MarcarResposta" + i, respostas, r.Com<ObResposta>(), "AlternarCores", null, "Certa/errada");
        }
        GameObject campo = Objeto("CampoPergunta", ecra, true, typeof(RectTransform));
        Definir(editor, "_cTPergunta", campo.Com<TMP_InputField>());
        Definir(editor, "_ecra", ecra.gameObject);
        Definir(editor, "_paiRespostas", respostas);
        Definir(editor, "_objetosRespostas", campos);
        Definir(editor, "_opcoesResposta", marcas);
        Definir(editor, "_tTPerguntaGerada", Texto("PerguntaGerada", ecra, ""));
        Definir(editor, "_tTNBinomios", Texto("NBinomios", ecra, "2"));
        foreach (string acao in new[] { "Gravar", "Repor", "Fechar", "Gerar", "AlternarNBinomio", "AprovarGerada" })
            Botao("Botao" + acao, ecra, editor, "ClicarBotao", acao, acao);
    }
}
