/*
 * Stand-in for the Unity player: `Host [DATA_DIR]` makes DATA_DIR (default Assets) the game's
 * Application.dataPath, loads the first scene and runs one frame, then reads one command a line
 * from standard input until its end or `sair`. Each command but mostrar and esperar is followed by
 * one frame; frames run in game time, not wall-clock time.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Programa
{
    private static int Main(string[] args)
    {
        string dados = Path.GetFullPath(args.Length > 0 ? args[0] : "Assets");
        if (!Directory.Exists(dados))
        {
            Console.Error.WriteLine("erro: a pasta de dados " + dados + " não existe");
            return 1;
        }
        Application.dataPath = dados;
        Cenas.Registar();
        SceneManager.Carregar(0);
        Motor.Quadro();

        string linha;
        while (!Application.aSair && (linha = Console.ReadLine()) != null && linha.Trim() != "sair")
        {
            try { Executar(linha.Trim()); }
            catch (Exception e) { Console.Error.WriteLine("erro: " + e.Message); }
        }
        return 0;
    }

    private static void Executar(string linha)
    {
        if (linha == "" || linha.StartsWith("#"))
            return;
        int espaco = linha.IndexOf(' ');
        string comando = espaco < 0 ? linha : linha.Substring(0, espaco), resto = espaco < 0 ? "" : linha.Substring(espaco + 1).Trim();
        int ultimo = resto.LastIndexOf(' ');
        string antesUltimo = ultimo < 0 ? resto : resto.Substring(0, ultimo).Trim(), ultimaPalavra = resto.Substring(ultimo + 1);
        switch (comando)
        {
            case "botao":
                Input.PremirBotao(resto);
                break;
            case "tecla":
                Input.PremirTecla(Enum.Parse<KeyCode>(resto));
                break;
            case "eixo":
                Input.DefinirEixo(antesUltimo, float.Parse(ultimaPalavra, CultureInfo.InvariantCulture));
                break;
            case "clicar":
                int indice = 0;
                bool comIndice = ultimo >= 0 && int.TryParse(ultimaPalavra, out indice);
                if (!Encontrar(comIndice ? antesUltimo : resto, indice).GetComponent<Button>().Press())
                    Console.WriteLine("clicar: " + resto + " não responde");
                break;
            case "escrever":
                string nome = resto.Split(' ')[0];
                Encontrar(nome).GetComponent<TMP_InputField>().text = resto.Substring(nome.Length).Trim();
                break;
            case "escolher":
                Encontrar(antesUltimo).GetComponent<TMP_Dropdown>().value = int.Parse(ultimaPalavra);
                break;
            case "rato":
                Input.mousePosition = new Vector3(float.Parse(antesUltimo, CultureInfo.InvariantCulture), float.Parse(ultimaPalavra, CultureInfo.InvariantCulture), 0);
                break;
            case "esperar":
                for (float t = 0; t < float.Parse(resto, CultureInfo.InvariantCulture) - 1e-4f && !Application.aSair; t += Motor.DURACAO_QUADRO)
                    Motor.Quadro();
                return;
            case "mostrar":
                Mostrar(Encontrar(resto), "");
                return;
            default:
                Console.Error.WriteLine("erro: comando desconhecido: " + comando);
                return;
        }
        Motor.Quadro();
    }

    /// <summary>The live object with that name, active ones first, the n-th of them in the order made.</summary>
    private static GameObject Encontrar(string nome, int n = 0) =>
        Motor.vivos.Where(g => g.name == nome).OrderBy(g => g.activeInHierarchy ? 0 : 1).Skip(n).FirstOrDefault()
        ?? throw new ArgumentException("objeto não encontrado: " + nome);

    private static void Mostrar(GameObject g, string margem)
    {
        string linha = margem + g.name + (g.activeInHierarchy ? " (ativo)" : " (inativo)") + (g.transform is RectTransform ? "" : " em " + g.transform.position + " rot " + g.transform.rotation.eulerAngles);
        foreach (Component c in g.GetComponents<Component>())
        {
            if (c is Graphic grafico)
                linha += " cor #" + ColorUtility.ToHtmlStringRGBA(grafico.color);
            if (c is Image imagem && imagem.sprite)
                linha += " imagem " + imagem.sprite.name;
            if (c is Animator animador && animador.parametros.Count > 0)
                linha += " animador " + string.Join(" ", animador.parametros.Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            // sharedMaterial, since reading material would give the renderer its own copy.
            if (c is Renderer desenho && desenho.sharedMaterial != null)
                linha += " material #" + ColorUtility.ToHtmlStringRGBA(desenho.sharedMaterial.color);
            if (c is TMP_Text texto)
                linha += " \"" + texto.text.Replace("\n", "\\n") + "\"";
            if (c is TMP_InputField campo)
                linha += " campo \"" + campo.text + "\" cor #" + ColorUtility.ToHtmlStringRGBA(campo.colors.normalColor);
            if (c is TMP_Dropdown lista && lista.options.Count > 0)
                linha += " opção " + lista.value + " \"" + lista.options[lista.value].text + "\"";
        }
        Console.WriteLine(linha);
        for (int i = 0; i < g.transform.childCount; i++)
            Mostrar(g.transform.GetChild(i).gameObject, margem + "  ");
    }
}
