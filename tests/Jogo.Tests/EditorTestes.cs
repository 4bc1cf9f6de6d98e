/*
 * The question-set editor, opened from the main menu, on the files in Recursos/Narrados_P.
 */
using System.Text.RegularExpressions;
using Xunit;

public class EditorTestes
{
    /// <summary>
    /// Holds the question-set files, one .nar per set, with a "Nome:" header.
    /// </summary>
    private static string Pasta(string dados) => Path.Combine(dados, "Recursos", "Narrados_P");

    /// <summary>A copy of the data whose only question set is "Matemática Base 1".</summary>
    private static string DadosSoMatematica()
    {
        string dados = Partida.NovosDados();
        File.Delete(Path.Combine(Pasta(dados), "geografiadeportugal.nar"));
        return dados;
    }

    [Fact]
    public void ConjuntoCriadoAquiEJogado()
    {
        string dados = Partida.NovosDados();
        // The set is removed so that its name is free to be created again through the editor.
        File.Delete(Path.Combine(Pasta(dados), "matematicabase1.nar"));
        List<string> linhas = Partida.Correr(dados, "clicar BotaoEditor", "esperar 0.5",
            "clicar BotaoAdSeccao", "escrever NomeSeccao Matemática Base 1", "clicar BotaoCriarSeccao",
            "clicar BotaoAdPergunta", "escrever CampoPergunta Ano da fundação?",
            "escrever Resposta0 1143", "escrever Resposta1 1500", "escrever Resposta2 1200", "clicar BotaoGravar",
            "clicar BotaoVoltar", "clicar BotaoVoltar", "esperar 0.5",
            "clicar BotaoJogar", "esperar 0.5", "botao Submit", "esperar 0.5", "botao Submit", "esperar 8");
        // The editor writes the first answer typed as the starred, right one.
        Assert.Equal(new[] { "Nome:Matemática Base 1", "|Ano da fundação?|*1143|1500|1200|" },
            File.ReadAllLines(Path.Combine(Pasta(dados), "matematicabase1.nar")));
        Assert.Contains("texto: Pergunta1 = \"Ano da fundação?\"", linhas);
    }

    [Fact]
    public void NomesVaziosOuRepetidosSaoRecusados()
    {
        string dados = DadosSoMatematica();
        List<string> linhas = Partida.Correr(dados, "clicar BotaoEditor", "esperar 0.5",
            "clicar BotaoAdSeccao", "escrever NomeSeccao ", "clicar BotaoCriarSeccao",
            "clicar BotaoAdSeccao", "escrever NomeSeccao a/b", "clicar BotaoCriarSeccao",
            "clicar BotaoAdSeccao", "escrever NomeSeccao Matemática Base 1", "clicar BotaoCriarSeccao");
        // The first two names are refused with the same message. Because a text logs only when its
        // value changes, that message appears once, followed by the duplicate-name message.
        Assert.Equal(new[] { "texto: TextoInfo = \"Nome de temática não permitido!\"", "texto: TextoInfo = \"Nome de temática já existente!\"" },
            linhas.Where(l => l.StartsWith("texto: TextoInfo")));
        // No refused name may leave a file behind.
        Assert.Single(Directory.GetFiles(Pasta(dados)));
    }

    [Fact]
    public void PerguntaEditadaEGeradaSaoGravadas()
    {
        string dados = DadosSoMatematica();
        // Forty rounds of adding, generating, approving and saving each add one line. With the
        // header and the four questions already in the set, this gives the 45 lines asserted
        // below.
        string[] gerar = Enumerable.Repeat(new[] { "clicar BotaoAdPergunta", "clicar BotaoGerar", "clicar BotaoAprovarGerada", "clicar BotaoGravar" }, 40).SelectMany(c => c).ToArray();
        Partida.Correr(dados, new[] { "clicar BotaoEditor", "esperar 0.5", "clicar Seccao(Clone) 0",
            "clicar Pergunta(Clone) 1", "escrever CampoPergunta 3 x 5", "clicar BotaoRepor",
            "escrever Resposta2 15", "clicar BotaoGravar",
            // An answer left empty is kept, and the question opens again, here and from the file.
            "clicar Pergunta(Clone) 0", "escrever Resposta2", "clicar BotaoGravar", "clicar Pergunta(Clone) 0", "clicar BotaoRepor",
            "clicar BotaoVoltar", "clicar Seccao(Clone) 0", "clicar Pergunta(Clone) 0",
            "clicar BotaoAlternarNBinomio" }.Concat(gerar).ToArray());
        string[] ficheiro = File.ReadAllLines(Path.Combine(Pasta(dados), "matematicabase1.nar"));
        // Clearing Resposta2 of question 0 saves an empty last field and keeps the question.
        Assert.Equal("|2 + 2|*4|3||", ficheiro[1]);
        // Per this line, BotaoRepor discards the typed "3 x 5" and keeps "3 x 3", while the
        // Resposta2 of 15 typed after it is saved.
        Assert.Equal("|3 x 3|6|*9|15|", ficheiro[2]);

        // Three operands, "*" and "/" before "+" and "-"; the result is the answer marked right, and
        // neither wrong answer equals it.
        Assert.Equal(45, ficheiro.Length);
        foreach (string linha in ficheiro.Skip(5))
        {
            // The line has three signed operands in brackets joined by two operators, then the
            // starred answer and two more answers.
            Match gerada = Regex.Match(linha, @"^\|\(([-+]\d+)\)([-+*/])\(([-+]\d+)\)([-+*/])\(([-+]\d+)\)\|\*(-?\d+)\|(-?\d+)\|(-?\d+)\|$");
            Assert.True(gerada.Success, linha);
            // The question is evaluated with precedence: "+" and "-" start a new term, while "*"
            // and "/" fold into the last one. For example, (+2)+(+3)*(-4) gives terms 2 and 3,
            // then 2 and -12, which sum to -10. Division is C# integer division, which truncates
            // toward zero.
            var termos = new List<int> { int.Parse(gerada.Groups[1].Value) };
            for (int i = 2; i < 6; i += 2)
            {
                int b = int.Parse(gerada.Groups[i + 1].Value);
                switch (gerada.Groups[i].Value)
                {
                    case "+": termos.Add(b); break;
                    case "-": termos.Add(-b); break;
                    case "*": termos[^1] *= b; break;
                    default: termos[^1] /= b; break;
                }
            }
            Assert.Equal(termos.Sum().ToString(), gerada.Groups[6].Value);
            // Neither unstarred answer may equal the starred one.
            Assert.DoesNotContain(gerada.Groups[6].Value, new[] { gerada.Groups[7].Value, gerada.Groups[8].Value });
        }
    }

    [Fact]
    public void ApagarPedeConfirmacao()
    {
        string dados = DadosSoMatematica();
        List<string> linhas = Partida.Correr(dados, "clicar BotaoEditor", "esperar 0.5", "clicar Seccao(Clone) 0",
            "clicar BotaoApagar 0", "clicar BotaoCancelarApagarPergunta", "clicar BotaoApagar 1", "clicar BotaoConfirmarApagarPergunta",
            "clicar BotaoApagarSeccaoAtual", "clicar BotaoCancelarApagarSeccao", "clicar BotaoPuxar", "mostrar Perguntas",
            "clicar BotaoApagarSeccaoAtual", "clicar BotaoConfirmarApagarSeccao", "clicar BotaoVoltar", "esperar 0.5");
        // The question at index 1 was deleted after the cancelled attempt on index 0, so the three
        // others remain when Perguntas is shown.
        Assert.Equal(new[] { "2 + 2", "10 - 4", "8 : 2" },
            linhas.Where(l => l.StartsWith("    Texto (ativo)")).Select(l => l.Split('"')[1]));
        // Confirming the deletion of the section removes its file, leaving the folder empty.
        Assert.Empty(Directory.GetFiles(Pasta(dados)));
        Assert.Equal("cena carregada: MenuInicial", linhas.Last(l => l.StartsWith("cena carregada")));
    }
}
