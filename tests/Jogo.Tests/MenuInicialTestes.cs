/*
 * The main menu, started as the README's start command does: its music, the first-visit window, the
 * menu buttons, keyboard navigation, the options window and quitting.
 */
using Xunit;

public class MenuInicialTestes
{
    [Fact]
    public void PrimeiraVisitaMostraAJanelaUmaVezEGuardaAEscolhaDoSom()
    {
        string dados = Partida.NovosDados();

        List<string> primeira = Partida.Correr(dados, "clicar BotaoComSom");
        // NovosDados leaves PlayerPrefs.txt out of the copy, so this first run has no stored sound
        // choice; both runs share the same folder, so the second run sees whatever the first one
        // stored.
        Assert.Equal(new[]
        {
            "cena carregada: MenuInicial",
            // The Ritmo object's source, then the game's music.
            "som: toca \"MenuInicial\" na fonte 0 (volume 1, em ciclo)",
            "som: toca \"MenuInicial\" na fonte 0 (volume 1, em ciclo)",
            "mostrar: JanelaPrimeiraVez",
            // With no choice stored yet the game starts muted.
            "som: volume 0 na fonte 0",
            "som: volume 1 na fonte 0",
            "som: toca \"MenuInicial\" na fonte 0 (volume 1, em ciclo)",
            "ocultar: JanelaPrimeiraVez",
        }, primeira);

        // With the choice now stored, the second run logs only the scene load and the two music
        // starts: there is no JanelaPrimeiraVez and no muting step.
        List<string> segunda = Partida.Correr(dados, "esperar 0.5");
        Assert.Equal(new[] { "cena carregada: MenuInicial", "som: toca \"MenuInicial\" na fonte 0 (volume 1, em ciclo)", "som: toca \"MenuInicial\" na fonte 0 (volume 1, em ciclo)" }, segunda);
    }

    [Fact]
    public void BotaoDoMenuCarregaASuaCena()
    {
        List<string> linhas = Partida.Correr(Partida.NovosDados(), "clicar BotaoCreditos");
        // SkipWhile jumps to the first line that mentions Prosseguir, and Take(2) then requires
        // the scene load to come straight after that click sound.
        Assert.Equal(new[]
        {
            "som: toca \"Prosseguir\" na fonte 1 (volume 0)",
            "cena carregada: menuCreditos",
        }, linhas.SkipWhile(l => !l.Contains("Prosseguir")).Take(2));
        // Both this music and the Prosseguir sound log volume 0, which matches the muted start of
        // a run that made no sound choice.
        Assert.Contains("som: toca \"Comme Restus - Pixa Tripla\" na fonte 0 (volume 0, em ciclo)", linhas);
    }

    [Fact]
    public void EixoVerticalMudaOBotaoSelecionadoESubmitCarregaOSeu()
    {
        // The axis is held at -1 for 0.1 s and then released, which moves the selection by one
        // button; Submit then acts on the selected button, so the run must end with that button's
        // scene.
        List<string> linhas = Partida.Correr(Partida.NovosDados(),
            "eixo Vertical1 -1", "esperar 0.1", "eixo Vertical1 0", "esperar 0.1", "botao Submit");
        Assert.Equal("cena carregada: EditorPerguntas", linhas.Last());
    }

    [Fact]
    public void OpcoesBloqueiamOMenuAteCancelAsFechar()
    {
        List<string> linhas = Partida.Correr(Partida.NovosDados(),
            "clicar BotaoOpcoes", "clicar BotaoJogar", "botao Cancel", "clicar BotaoJogar");
        // SkipWhile compares whole lines, so the check starts where the window is shown: the click
        // made while it is open is refused, Cancel plays Retroceder and hides it, and only then
        // does the same click load the map menu.
        Assert.Equal(new[]
        {
            "mostrar: JanelaOpcoes",
            "clicar: BotaoJogar não responde",
            "som: toca \"Retroceder\" na fonte 1 (volume 0)",
            "ocultar: JanelaOpcoes",
            "som: toca \"Prosseguir\" na fonte 1 (volume 0)",
            "cena carregada: MenuSelecaoMapa",
        }, linhas.SkipWhile(l => l != "mostrar: JanelaOpcoes"));
    }

    [Fact]
    public void SairFechaOJogo()
    {
        List<string> linhas = Partida.Correr(Partida.NovosDados(), "clicar BotaoSair", "clicar BotaoJogar");
        // BotaoJogar is clicked after quitting, yet Application.Quit is still the last line, so
        // the later click logs nothing.
        Assert.Equal("Application.Quit", linhas.Last());
    }

    [Fact]
    public void RitmoSegueAMusicaEAPecaORato()
    {
        List<string> linhas = Partida.Correr(Partida.NovosDados(), "clicar BotaoComSom",
            "esperar 0.4", "mostrar Ritmo", "esperar 0.2", "mostrar Ritmo",
            "rato 500 300", "esperar 0.5", "mostrar Peca", "rato -200 100", "esperar 0.5", "mostrar Peca");
        // Ritmo is shown twice, 0.2 s apart, while the music plays; two distinct Escala lines mean
        // its scale changed between the samples.
        Assert.Equal(2, linhas.Where(l => l.StartsWith("Ritmo (ativo) animador Escala=")).Distinct().Count());
        List<string> rotacoes = linhas.Where(l => l.StartsWith("Peca (ativo)")).ToList();
        // The Peca is shown after the mouse moves to two positions, so its rotation must differ
        // between them and must already be away from zero at the first one.
        Assert.NotEqual(rotacoes[0], rotacoes[1]);
        Assert.DoesNotContain("rot (0.00, 0.00, 0.00)", rotacoes[0]);
    }
}
