/*
 * The race on level "1", entered through the menus with the 1-lap map: portals, pickups, pause,
 * the finish and its end screen, and what follows it.
 */
using Xunit;

public class CorridaTestes
{
    /// <summary>A copy of the data whose default question set holds the given questions.</summary>
    private static string DadosComPerguntas(params string[] perguntas)
    {
        string dados = Partida.NovosDados();
        // The set file gets a "Nome:" header followed by one line per question in the form
        // "|question|*right|wrong|other|", where the star marks the right answer. With no
        // arguments, only the header is written.
        File.WriteAllLines(Path.Combine(dados, "Recursos", "Narrados_P", "matematicabase1.nar"), perguntas.Prepend("Nome:Matemática Base 1"));
        return dados;
    }

    /// <summary>Steers player 1 from answer section de to section para, 10 units apart each.</summary>
    private static void Virar(Partida partida, int de, int para)
    {
        if (de == para)
            return;
        // The sign of the step sets the direction, and the axis is held for 0.34 seconds per
        // section crossed. For example, going from section 1 to section 3 pushes +1 for 0.68
        // seconds, then the axis is released so the piece stops.
        partida.Escrever("eixo Horizontal1 " + Math.Sign(para - de));
        partida.Escrever("esperar " + (0.34 * Math.Abs(para - de)).ToString(System.Globalization.CultureInfo.InvariantCulture));
        partida.Escrever("eixo Horizontal1 0");
    }

    private static int SeccaoDe(List<string> linhas, string resposta) =>
        int.Parse(linhas.Last(l => l.StartsWith("texto: Resposta1_") && l.EndsWith("= \"" + resposta + "\"")).Split('_', ' ')[2]);

    [Fact]
    public void UmJogadorRespondeETerminaAVolta()
    {
        // The blank line at the end holds no question.
        using var partida = new Partida(DadosComPerguntas("|Pergunta|*certa|errada|outra|", ""));
        foreach (string c in Partida.PARA_A_CORRIDA)
            partida.Escrever(c);
        partida.Escrever("botao Submit");
        int certa = SeccaoDe(partida.Jogar("texto: Resposta1_2"), "certa");
        // Player 1 starts in section 1.
        Virar(partida, 1, certa);
        // Only the last line naming source 1 is compared, so sounds logged on other sources in the
        // meantime do not matter.
        Assert.Equal("som: toca \"RespostaCerta\" na fonte 1 (volume 0)", partida.Jogar("na fonte 1").Last(l => l.Contains("na fonte 1")));
        int errada = SeccaoDe(partida.Jogar("texto: Resposta1_2"), "errada");
        Virar(partida, certa, errada);
        Assert.Equal("som: toca \"RespostaErrada\" na fonte 1 (volume 0)", partida.Jogar("na fonte 1").Last(l => l.Contains("na fonte 1")));
        // FichaExemplo is shown twice, a second apart, while paused; the assertion below on
        // posicoes needs both lines to match, which proves nothing moved during the pause.
        foreach (string c in new[] { "botao Pausa", "mostrar FichaExemplo", "esperar 1", "mostrar FichaExemplo", "botao Pausa" })
            partida.Escrever(c);
        partida.Jogar("texto: Pontos");
        partida.Escrever("botao Submit");
        List<string> linhas = partida.Esperar("cena carregada: MenuInicial");

        List<string> posicoes = linhas.Where(l => l.StartsWith("FichaExemplo")).ToList();
        Assert.Equal(posicoes[0], posicoes[1]);
        Assert.Contains("som: toca \"AtingeObstaculo\" na fonte 1 (volume 0)", linhas);
        // The three lines right after the end screen appears must be the counts: one right answer
        // and one wrong.
        Assert.Equal(new[] { "mostrar: Terminado", "texto: Certas = \"1\"", "texto: Erradas = \"1\"" },
            linhas.SkipWhile(l => l != "mostrar: Terminado").Take(3));
        partida.Terminar();
    }

    [Fact]
    public void PecaPiscaNoObstaculoEParaNaMeta()
    {
        using var partida = new Partida(Partida.NovosDados());
        foreach (string c in Partida.PARA_A_CORRIDA)
            partida.Escrever(c);
        partida.Escrever("botao Submit");
        List<string> linhas = partida.Jogar("mostrar: Terminado", "Jogador1(Clone)").TakeWhile(l => l != "mostrar: Terminado").ToList();
        partida.Terminar();

        // The obstacle's blink takes Corpo's alpha up and down by 4 or 10 a frame, never round past 0.
        int[] alfas = linhas.Where(l => l.TrimStart().StartsWith("Corpo ")).Select(l => Convert.ToInt32(l[^2..], 16)).ToArray();
        Assert.Contains(alfas, a => a < 0xFF);
        Assert.All(alfas.Zip(alfas.Skip(1)), p => Assert.True(p.Second - p.First <= 20, string.Join(" ", alfas)));

        // From the Antemeta the piece slows to a stop at the finish: each step is shorter than the last.
        float[] z = linhas.Where(l => l.StartsWith("Jogador1(Clone)")).TakeLast(3)
            .Select(l => float.Parse(l.Split(", ")[2].Split(')')[0], System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        Assert.True(z[2] - z[1] < z[1] - z[0], string.Join(" ", z));
    }

    [Fact]
    public void DoisJogadoresChegamAMetaComLugaresEVencedor()
    {
        List<string> linhas = Partida.Correr(Partida.NovosDados(),
            Partida.PARA_A_CORRIDA.Concat(new[] { "tecla Alpha2", "esperar 0.3", "botao Submit", "esperar 45", "botao Rejogar", "esperar 0.5" }).ToArray());
        // Each player contributes a name card followed by a place, so cartoes holds player 1's
        // name and place and then player 2's. The two places must differ, and the caption must
        // name the first-placed player.
        var cartoes = linhas.SkipWhile(l => l != "cena carregada: 1").Where(l => l.StartsWith("texto: Nome = \"<#") || l.StartsWith("mostrar: Primeiro") || l.StartsWith("mostrar: Segundo")).ToList();
        Assert.Equal(4, cartoes.Count);
        Assert.Equal("texto: Nome = \"<#00FFFF>Jogador 1\"", cartoes[0]);
        Assert.Equal("texto: Nome = \"<#FF0000>Jogador 2\"", cartoes[2]);
        int vencedor = cartoes[1] == "mostrar: Primeiro" ? 1 : 2;
        Assert.Equal("mostrar: " + (vencedor == 1 ? "Segundo" : "Primeiro"), cartoes[3]);
        Assert.Contains("texto: Legenda = \"Vence o jogador " + vencedor + "\"", linhas);
        Assert.Equal("cena carregada: 1", linhas.Last(l => l.StartsWith("cena carregada")));
    }

    [Fact]
    public void ConjuntoSemPerguntasVoltaAoMenu()
    {
        List<string> linhas = Partida.Correr(DadosComPerguntas(), Partida.PARA_A_CORRIDA.Append("botao Submit").Append("esperar 0.5").ToArray());
        // With a set that has no questions, level 1 is loaded and then left straight for the main
        // menu.
        Assert.Equal(new[] { "cena carregada: 1", "cena carregada: MenuInicial" }, linhas.Where(l => l.StartsWith("cena carregada")).TakeLast(2));
    }
}
