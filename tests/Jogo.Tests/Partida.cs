/*
 * Runs the game's host in its own process on a fresh copy of Assets, types commands into it and
 * collects what it logs, line by line.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using Xunit;

sealed class Partida : IDisposable
{
    private static readonly TimeSpan LIMITE = TimeSpan.FromSeconds(20);
    private readonly Process _processo;
    private readonly BlockingCollection<string> _linhas = new BlockingCollection<string>();
    private readonly List<string> _lidas = new List<string>();
    private readonly List<string> _erros = new List<string>();

    /// <summary>From the main menu, with the default map, to the piece menu, whose Submit starts the race.</summary>
    public static readonly string[] PARA_A_CORRIDA = { "clicar BotaoJogar", "esperar 0.5", "botao Submit", "esperar 0.5" };

    /// <summary>A new copy of the game's data, so that each test starts on a first visit.</summary>
    public static string NovosDados()
    {
        string raiz = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(raiz, "Jogo.sln")))
            raiz = Path.GetDirectoryName(raiz);
        string destino = Path.Combine(Path.GetTempPath(), "jogo-" + Guid.NewGuid().ToString("N"));
        foreach (string f in Directory.GetFiles(Path.Combine(raiz, "Assets"), "*", SearchOption.AllDirectories))
        {
            string copia = Path.Combine(destino, Path.GetRelativePath(Path.Combine(raiz, "Assets"), f));
            Directory.CreateDirectory(Path.GetDirectoryName(copia));
            if (Path.GetFileName(f) != "PlayerPrefs.txt")
                File.Copy(f, copia);
        }
        return destino;
    }

    public Partida(string dados, string portaSerie = null)
    {
        var inicio = new ProcessStartInfo("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "Host.dll"), dados })
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
        };
        inicio.Environment["PORTA_SERIE"] = portaSerie ?? "";
        _processo = Process.Start(inicio);
        _processo.OutputDataReceived += (_, e) => { if (e.Data != null) _linhas.Add(e.Data); };
        _processo.ErrorDataReceived += (_, e) => { if (e.Data != null) lock (_erros) _erros.Add(e.Data); };
        _processo.BeginOutputReadLine();
        _processo.BeginErrorReadLine();
    }

    /// <summary>Runs the commands to the end of input and returns everything logged.</summary>
    public static List<string> Correr(string dados, params string[] comandos)
    {
        using var partida = new Partida(dados);
        foreach (string c in comandos)
            partida.Escrever(c);
        return partida.Terminar();
    }

    public void Escrever(string comando) => _processo.StandardInput.WriteLine(comando);

    /// <summary>Waits for a logged line that contains the text, and returns the lines read up to it.</summary>
    public List<string> Esperar(string texto)
    {
        while (_linhas.TryTake(out string linha, LIMITE))
        {
            _lidas.Add(linha);
            if (linha.Contains(texto))
                return _lidas;
        }
        throw new Xunit.Sdk.XunitException("não apareceu \"" + texto + "\" em:\n" + string.Join("\n", _lidas));
    }

    /// <summary>
    /// Runs the game a tenth of a second at a time until it logs a line that contains the text; the
    /// object shown after each step (the level's Partida unless named) marks where the step's lines end.
    /// </summary>
    public List<string> Jogar(string texto, string objeto = "Partida")
    {
        for (int passo = 0; passo < 600; passo++)
        {
            int inicio = _lidas.Count;
            Escrever("esperar 0.1");
            Escrever("mostrar " + objeto);
            if (Esperar(objeto + " (ativo)").Skip(inicio).Any(l => l.Contains(texto)))
                return _lidas;
        }
        throw new Xunit.Sdk.XunitException("não apareceu \"" + texto + "\" em 60 s de jogo");
    }

    public List<string> Terminar()
    {
        _processo.StandardInput.Close();
        Assert.True(_processo.WaitForExit(LIMITE), "o jogo não terminou");
        _processo.WaitForExit();
        _lidas.AddRange(_linhas);
        lock (_erros)
            Assert.True(_erros.Count == 0, string.Join("\n", _erros));
        return _lidas;
    }

    public void Dispose()
    {
        if (!_processo.HasExited)
            _processo.Kill();
    }
}
