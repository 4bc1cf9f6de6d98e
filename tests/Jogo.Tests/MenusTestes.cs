/*
 * The way into a race: the map menu, the piece menu, the match check and the level scene that the
 * chosen map names.
 */
using Xunit;

public class MenusTestes
{
    [Fact]
    public void MapaEFichasEscolhidosCarregamONivel()
    {
        // The folder is kept so that PlayerPrefs.txt can be read after the run.
        string dados = Partida.NovosDados();
        List<string> linhas = Partida.Correr(dados,
            "clicar BotaoJogar", "esperar 0.5", "clicar Seguinte", "esperar 0.5", "clicar Seguinte", "esperar 0.5",
            "clicar BotaoVoltas", "botao Submit", "esperar 0.5", "botao Submit", "esperar 0.5");
        // Three titles are logged: the first map, the one after Seguinte, and the first one again
        // after the second Seguinte.
        Assert.Equal(new[] { "Vulcão", "Floresta", "Vulcão" }, linhas.Where(l => l.StartsWith("texto: Titulo = ")).Select(l => l.Split('"')[1]));
        Assert.Equal("texto: Voltas = \"2 voltas\"", linhas.Last(l => l.StartsWith("texto: Voltas")));
        // The legend is cut to "Matemáti..." on screen, while the stored value below keeps the
        // full name.
        Assert.Contains("texto: Legenda = \"Matemáti...\"", linhas);
        // Skip(2) passes over the main menu and the map menu; the first Submit then opens
        // MenuSelFicha and the second loads the level scene named "1".
        Assert.Equal(new[] { "cena carregada: MenuSelFicha", "cena carregada: 1" }, linhas.Where(l => l.StartsWith("cena carregada")).Skip(2));
        Assert.Contains("PREFAS_JOGO=01;Matemática Base 1", File.ReadAllLines(Path.Combine(dados, "PlayerPrefs.txt")));
    }

    [Fact]
    public void CorDeUmJogadorESaltadaPeloOutro()
    {
        // PARA_A_CORRIDA ends at the piece menu; CorSeguinte1 moves player 1 from cyan to yellow,
        // and the Jogador 2 lines appear only after tecla Alpha2.
        List<string> linhas = Partida.Correr(Partida.NovosDados(), Partida.PARA_A_CORRIDA.Concat(new[] {
            "clicar CorSeguinte1", "esperar 0.5", "tecla Alpha2", "esperar 0.3", "clicar CorSeguinte2", "esperar 0.5" }).ToArray());
        // Player 2 starts on the slot that player 1 now holds, and steps over it both times.
        Assert.Equal(new[] { "<#00FFFF>Jogador 1", "<#FFEB04>Jogador 1", "<#00FFFF>Jogador 2", "<#808080>Jogador 2" },
            linhas.Where(l => l.StartsWith("texto: Nome = ")).Select(l => l.Split('"')[1]));
    }

    [Fact]
    public void VerificarPartidaLevaOsJogadoresEscolhidos()
    {
        // The player 2 steps run twice, once before Cancel and once after it, so the verification
        // screen is reached two times.
        string[] jogador2 = { "tecla Alpha2", "esperar 0.3", "clicar CorSeguinte2", "esperar 0.5", "clicar BotaoVerificar", "esperar 0.5" };
        List<string> linhas = Partida.Correr(Partida.NovosDados(), Partida.PARA_A_CORRIDA
            .Concat(jogador2).Concat(new[] { "botao Cancel", "esperar 0.5" }).Concat(jogador2)
            .Concat(new[] { "mostrar ImagemMapa", "botao Submit", "esperar 45", "mostrar FimJogo" }).ToArray());
        // Skip(3) passes over the main, map and piece menus, and Substring(16) removes the 16
        // characters of "cena carregada: ".
        Assert.Equal(new[] { "menuVerifPartida", "MenuSelFicha", "menuVerifPartida", "1" },
            linhas.Where(l => l.StartsWith("cena carregada")).Skip(3).Select(l => l.Substring(16)));
        Assert.Contains("ImagemMapa (ativo) cor #FFFFFFFF imagem 1", linhas);
        // The indented Nome lines carry the colours last chosen: player 1 keeps cyan and player 2
        // holds yellow after one step.
        Assert.Equal(new[] { "\"<#00FFFF>Jogador 1\"", "\"<#FFEB04>Jogador 2\"" },
            linhas.Where(l => l.StartsWith("    Nome (ativo)")).Select(l => l.Substring(l.IndexOf('"'))));
    }
}
