/*
 * The video tutorials, opened from the main menu: each clip with its title and timed subtitles.
 */
using Xunit;

public class VideotutoriaisTestes
{
    [Fact]
    public void ClipesPassamComTituloELegendas()
    {
        // The commands sample the subtitles at 0.9 s, 1.1 s and 3.1 s, then step through the clips
        // with Seguinte, Anterior twice and the axis, then replay with Rever and leave with
        // Cancel.
        List<string> linhas = Partida.Correr(Partida.NovosDados(), "clicar BotaoVideotutoriais",
            "esperar 0.9", "mostrar Legendas", "esperar 0.2", "mostrar Legendas", "esperar 2", "mostrar Legendas",
            "clicar Seguinte", "clicar Anterior", "clicar Anterior", "esperar 0.5",
            "eixo Horizontal1 1", "esperar 0.2", "eixo Horizontal1 0", "clicar Rever", "botao Cancel", "esperar 0.5");
        var legendas = linhas.Where(l => l.StartsWith("Legendas (ativo)")).Select(l => l.Split('"')[1]);
        // The subtitle is empty before its time, shows while its time lasts, and is empty again
        // afterwards.
        Assert.Equal(new[] { "", "Bem-vindo ao tutorial!", "" }, legendas);
        Assert.Equal(new[] { "Tutorial - Como Jogar", "Sinais matemáticos", "Tutorial - Como Jogar", "Somas entre positivo e negativo", "Tutorial - Como Jogar" },
            linhas.Where(l => l.StartsWith("texto: Titulo = ")).Select(l => l.Split('"')[1]));
        // Rever plays the current clip again without logging a new title, which is why there are
        // six plays but five titles.
        Assert.Equal(new[] { "358_0165", "358_0158", "358_0165", "358_0162", "358_0165", "358_0165" },
            linhas.Where(l => l.StartsWith("vídeo: toca ")).Select(l => l.Split('"')[1]));
        Assert.Equal("cena carregada: MenuInicial", linhas.Last(l => l.StartsWith("cena carregada")));
    }
}
