/*
 * Stand-in for the game's Unity scenes and prefabs (video tutorials), as code, wired as the inspector would.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using static Inspector;

static partial class Cenas
{
    /// <summary>
    /// The tutorials: MenuVideotutoriais with one placeholder clip and one indicator image a clip,
    /// the player, title and caption texts, and its Anterior, Seguinte and Rever buttons; CaixaTexto
    /// shows the captions.
    /// </summary>
    private static void Videotutoriais()
    {
        NovoSistemaJogo("menuVideotutoriais");
        Transform menu = Menu("MenuInicial", "").transform;
        string[] clips = { "358_0165", "358_0158", "358_0159", "358_0160", "358_0161", "358_0162" };
        Transform mostradores = Objeto("Mostradores", menu, true, typeof(RectTransform)).transform;
        var legendas = Texto("Legendas", menu, "");
        Objeto("CaixaTexto", menu, true, typeof(RectTransform)).Com<CaixaTexto>("_tTLinha", legendas);
        Animator barra = Animado("BarraBotoes", menu);
        var videos = Objeto("Videotutoriais", menu, true, typeof(RectTransform)).Com<MenuVideotutoriais>(
            "_videos", clips.Select(c => new VideoClip { name = c }).ToArray(),
            "_mostradores", clips.Select(c => Objeto("Mostrador" + c, mostradores, true, typeof(RectTransform)).Com<Image>()).ToArray(),
            "_leitor", Objeto("Leitor", menu).Com<VideoPlayer>(), "_tTTitulo", Texto("Titulo", menu, ""), "_tTLegendas", legendas,
            "_animBarraBotoes", barra, "_animTituloTopo", Animado("TituloTopo", menu),
            "_corMostradorSel", new Color32(255, 200, 0, 255), "_corMostradorNSel", new Color32(255, 255, 255, 255));
        foreach (string b in new[] { "Anterior", "Seguinte", "Rever" })
            Botao(b, barra.transform, videos, "ClicarBotao", b, b);
    }
}
