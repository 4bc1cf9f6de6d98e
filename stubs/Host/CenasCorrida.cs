/*
 * Stand-in for the game's Unity scenes and prefabs (race level and its player prefab), as code, wired as the inspector would.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Inspector;

static partial class Cenas
{
    /// <summary>
    /// Jogadores/Jogador1: the rig that FlythoughController moves, with Jogador and its cameras; the
    /// piece, FichaExemplo, sits inside FichaFrente and carries Jogador2 and the body the triggers meet.
    /// </summary>
    private static void PrefabsCorrida()
    {
        Resources.RegistarPrefab("Jogadores/Jogador1", () =>
        {
            GameObject g = Objeto("Jogador1");
            g.Com<Animator>();
            Transform centro = Objeto("Centro", g.transform).transform;
            Transform frente = Objeto("FichaFrente", centro).transform;
            GameObject exemplo = Objeto("FichaExemplo", frente);
            exemplo.Com<Rigidbody>();
            exemplo.Com<BoxCollider>("size", new Vector3(2, 2, 2));
            GameObject camara = Objeto("Camara", g.transform);
            camara.transform.localPosition = new Vector3(0, 3.3f, -10);
            GameObject minimapa = Objeto("CamaraMinimapa", g.transform);
            var controlador = g.Com<FlythoughController>();
            var jogador = g.Com<Jogador>("_fichaFrente", frente, "_centro", centro, "_fichaObjeto", exemplo.transform, "_fichaExemplo", exemplo.transform,
                "_camara", camara.Com<Camera>("cullingMask", ~(1 << 10)), "_camaraMinimapa", minimapa.Com<Camera>(),
                "_fichaMinimapa", Objeto("FichaMinimapa", g.transform).Com<MeshRenderer>(), "_controlador", controlador,
                "_rasto", Objeto("Rasto", exemplo.transform).Com<TrailRenderer>());
            Definir(controlador, "_jogador", jogador);
            Definir(jogador, "_jogador2", exemplo.Com<Jogador2>("_jogador1", jogador, "_controlador", controlador));
            return g;
        });
    }

    private static GameObject Caixa(string nome, Transform pai, Vector3 posicao, Vector3 tamanho)
    {
        GameObject g = Objeto(nome, pai);
        g.transform.localPosition = posicao;
        g.Com<BoxCollider>("isTrigger", true, "size", tamanho);
        return g;
    }

    private static Animator Animado(string nome, Transform pai, bool ativo = true) => Objeto(nome, pai, ativo, typeof(RectTransform)).Com<Animator>();

    /// <summary>
    /// Level "1": a closed circuit of waypoints from the start, two portals, a nitro and an
    /// obstacle, the finish with its Antemeta, two player screens and the countdown, pause and end screens.
    /// </summary>
    private static void Nivel()
    {
        Transform caminho = Objeto("Caminho").transform;
        // The loop's length, as FlythoughController.Start sums it, is 60 + 160 + 60 + 160 = 440,
        // so at velocidade 1 and 60 seconds a loop the rig moves about 7.3 units a second. Partida
        // stays at the origin, which lies on the closing edge from Ponto3 back to Ponto0. Along
        // that edge the rig meets Antemeta at z -13 before Meta at z -10, and Iniciador1 at z 30
        // before Portal1 at z 50.
        Vector3[] pontos = { new Vector3(0, 0, 100), new Vector3(60, 0, 100), new Vector3(60, 0, -60), new Vector3(0, 0, -60) };
        for (int i = 0; i < pontos.Length; i++)
            Objeto("Ponto" + i, caminho).Com<FlythoughWaypoint>().transform.position = pontos[i];
        Transform partida = Objeto("Partida").transform;

        // Each portal: its IniciadorPergunta before it and three answer sections across the path.
        Transform paiPortais = Objeto("Portais").transform;
        var portais = new[] { (new Vector3(0, 0, 50), new Vector3(0, 0, 30), new Vector3(1, 0, 0)), (new Vector3(60, 0, 40), new Vector3(60, 0, 60), new Vector3(-1, 0, 0)) };
        for (int p = 0; p < portais.Length; p++)
        {
            GameObject g = Objeto("Portal" + (p + 1), paiPortais);
            g.transform.position = portais[p].Item1;
            TextMeshPro[] Rotulos(int j) => Enumerable.Range(0, 3).Select(s => Objeto("Resposta" + j + "_" + s, g.transform).Com<TextMeshPro>()).ToArray();
            var portal = g.Com<Portal>("_textosJ1", Rotulos(1), "_textosJ2", Rotulos(2), "_indice", p);
            // The offsets along Item3 are -10, 0 and 10. For Portal1 this puts section 0 at x -10,
            // which is left of travel towards +z. For Portal2 it puts section 0 at x +10 from the
            // portal, which is left of travel towards -z. So section s sits on the same side for
            // the player at both portals.
            for (int s = 0; s < 3; s++)
                Caixa("Seccao" + s, g.transform, portais[p].Item3 * (10 * (s - 1)), new Vector3(10, 20, 2)).Com<ColisaoPortal>("_portal", portal, "_seccao", s);
            Caixa("Iniciador" + (p + 1), null, portais[p].Item2, new Vector3(30, 20, 2)).Com<IniciadorPergunta>("_portal", portal);
        }
        Caixa("Obstaculo", null, new Vector3(30, 0, 100), new Vector3(2, 10, 30)).Com<Obstaculo>("_animador", Animado("AnimObstaculo", null));
        GameObject nitro = Caixa("Nitro", null, new Vector3(60, 0, 0), new Vector3(30, 10, 2));
        nitro.Com<Animator>();
        nitro.Com<Nitro>();

        GameObject objMeta = Caixa("Meta", null, new Vector3(0, 0, -10), new Vector3(30, 20, 4));
        var submetas = Enumerable.Range(0, 3).Select(i =>
        {
            GameObject s = Objeto("Submeta" + i, objMeta.transform);
            s.transform.localPosition = new Vector3(5 * (i - 1), 0, 0);
            s.Com<MeshRenderer>();
            return s.Com<Submeta>();
        }).ToArray();
        var meta = objMeta.Com<Meta>("_submetas", submetas);
        // Just before the finish, so that a piece it slows to a stop still crosses the finish.
        Caixa("Antemeta", null, new Vector3(0, 0, -13), new Vector3(30, 20, 2)).Com<Antemeta>("_meta", meta);

        Transform ui = Objeto("Interface", null, true, typeof(RectTransform)).transform;
        EcraJogo[] ecras = Enumerable.Range(1, 2).Select(j =>
        {
            Transform e = Objeto("EcraJogo" + j, ui, true, typeof(RectTransform)).transform;
            GameObject pergunta = Objeto("EcraPergunta" + j, e, true, typeof(RectTransform));
            pergunta.Com<Animator>();
            Transform minimapa = Objeto("Minimapa" + j, e, true, typeof(RectTransform)).transform;
            Objeto("ImagemMinimapa", minimapa, true, typeof(RectTransform)).Com<RawImage>();
            return e.gameObject.Com<EcraJogo>("_animVelocimetro", Animado("Velocimetro" + j, e), "_iIVelocimetro", Objeto("ImagemVelocimetro" + j, e, true, typeof(RectTransform)).Com<Image>(),
                "_tTAvisos", Texto("Avisos" + j, e, ""), "_animParticulas", Animado("Particulas" + j, e),
                "_ecrasInternos", new[] { (RectTransform)Objeto("Interno" + j, e, true, typeof(RectTransform)).transform, (RectTransform)minimapa },
                "_eEPergunta", pergunta.Com<EcraPergunta>("_texto", Texto("Pergunta" + j, pergunta.transform, "")));
        }).ToArray();

        Animator fim = Animado("FimJogo", ui);
        ImagemJogadorEcra[] cartoes = Enumerable.Range(1, 2).Select(j =>
        {
            Transform c = Objeto("CartaoJogador" + j, fim.transform, true, typeof(RectTransform)).transform;
            return c.gameObject.Com<ImagemJogadorEcra>("_tTnomeJogador", Texto("Nome", c, ""), "_animEstatisticas", Animado("Estatisticas", c),
                "_tTsEstatisticas", new[] { "Certas", "Erradas", "Tempo", "Pontos" }.Select(n => Texto(n, c, "")).ToArray(),
                "_avisos", new[] { "Primeiro", "Segundo", "Terminado" }.Select(n => Objeto(n, c, false, typeof(RectTransform))).ToArray());
        }).ToArray();
        GameObject video = Objeto("LeitorVideo", fim.transform);
        var leitor = video.Com<LeitorVideo>("_tTTexto", Objeto("Legenda", video.transform).Com<TextMeshPro>());
        video.Com<Animator>();

        Animator contador = Animado("Contador", ui);
        NovoSistemaJogo("1", "_velNivel", 30, "_distCamaraMinimapa", 40f, "_meta", meta, "_ecrasJogo", ecras, "_caminho", caminho, "_partida", partida,
            "_paiPortais", paiPortais, "_animIconeAviso", Animado("IconeAviso", ui), "_animContador", contador, "_tTContagem", Texto("Contagem", contador.transform, ""),
            "_animFimJogo", fim, "_animPausa", Animado("Pausa", ui), "_animTransparencia", Animado("Transparencia", ui),
            "_leitorVideo", leitor, "_imagensJogadorEcra", cartoes);
    }
}
