/*
 * The serial controller, through a pseudo-terminal pair from socat in the device's place: the first
 * analog line connects it, which answers "w", its axes turn the menu's piece, and a button line
 * of 1 submits the selected menu button, one of 0 does not.
 */
using System.Diagnostics;
using Xunit;

public class ComandoSerieTestes
{
    [Fact]
    public async Task ComandoLigaSeAoPrimeiroEixoEOBotaoASubmete()
    {
        string pasta = Directory.CreateTempSubdirectory("porta-").FullName;
        string porta = Path.Combine(pasta, "porta"), comando = Path.Combine(pasta, "comando");
        using Process socat = Process.Start("socat", $"pty,raw,echo=0,link={porta} pty,raw,echo=0,link={comando}");
        try
        {
            for (int i = 0; i < 50 && !(File.Exists(porta) && File.Exists(comando)); i++)
                Thread.Sleep(100);
            using var dispositivo = new FileStream(comando, FileMode.Open, FileAccess.ReadWrite);
            using var partida = new Partida(Partida.NovosDados(), porta);
            partida.Escrever("esperar 0.1");
            partida.Esperar("cena carregada: MenuInicial");

            dispositivo.Write("A_560_365_590_352\n"u8);
            dispositivo.Flush();
            await Task.Delay(300);
            partida.Escrever("esperar 0.1");
            var resposta = new byte[1];
            await dispositivo.ReadAsync(resposta).AsTask().WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal((byte)'w', resposta[0]);

            // The horizontal axis turns the main menu's piece, once it follows input.
            partida.Escrever("esperar 0.5");
            await Task.Delay(300);
            dispositivo.Write("A_900_365_590_352\n"u8);
            dispositivo.Flush();
            await Task.Delay(300);
            partida.Escrever("esperar 0.5");
            partida.Escrever("mostrar Peca");
            Assert.DoesNotContain("rot (0.00, 0.00, 0.00)", partida.Esperar("Peca (ativo)").Last());

            // A button line of 0 releases it and does not submit; 1 presses it.
            dispositivo.Write("digitalA1_0\n"u8);
            dispositivo.Flush();
            await Task.Delay(300);
            partida.Escrever("esperar 0.1");
            partida.Escrever("mostrar SISTEMA(Clone)");
            Assert.DoesNotContain("cena carregada: MenuSelecaoMapa", partida.Esperar("SISTEMA(Clone) (ativo)"));
            dispositivo.Write("digitalA1_1\n"u8);
            dispositivo.Flush();
            await Task.Delay(300);
            partida.Escrever("esperar 0.1");
            Assert.Equal("cena carregada: MenuSelecaoMapa", partida.Esperar("cena carregada: MenuSelecaoMapa").Last());
            partida.Terminar();
        }
        finally
        {
            socat.Kill();
        }
    }
}
