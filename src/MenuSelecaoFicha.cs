/*
 * Token selection menu. Awake reads token entries from Recursos/Fichas.nar into the static
 * _fichas, resets the static _jogadores and builds five colour entries. Key 1 or digitalB2 hides
 * the second player's panel, and key 2 or digitalA2 shows it. Submit or digitalA1 adds the player
 * of each active panel to _jogadores, passes the list to Sistema.instancia.jogo and loads the
 * chosen map's scene through MenuInicial; the match check's button does the same and loads
 * menuVerifPartida. Both lists are static, so they outlive this component.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using System.IO;
using UnityEngine.UI;
using TMPro;

public class MenuSelecaoFicha : MonoBehaviour
{
    /// <summary>
    /// Colour pool whose entries each carry a usada flag; AtCores swaps in a new list that holds
    /// the same entries.
    /// </summary>
    public List<CorFicha> cores { get; private set; }
    
    [SerializeField] private JogadorSelecao[] _selecoesJog;
    [SerializeField] private GameObject _objACarregar;
    public static List<InfoFicha> _fichas;

    public static List<InfoJogador> _jogadores;
    private const string LOC_BASE = "Recursos";
    public static MenuSelecaoFicha instancia { get; private set; }
    
    private void Awake()
    {
        instancia = this;
        LerNarrado("Fichas.nar");
        _jogadores = new List<InfoJogador>();
        List<CorFicha> cores = new List<CorFicha>();
        cores.Add(new CorFicha(Color.red));
        cores.Add(new CorFicha(Color.cyan));
        cores.Add(new CorFicha(Color.yellow));
        cores.Add(new CorFicha(Color.gray));
        cores.Add(new CorFicha(Color.green));
        this.cores = cores;
    }
    
    private void Start()
    {
        // Showing and then hiding panel 1 leaves the second player off when the menu opens.
        _selecoesJog[1].Mostrar(true);
        _selecoesJog[1].Mostrar(false);
        TesteSerial.aoReceberDados.AddListener(VerifTeclas);
        
    }

    private void OnDestroy()
    {
        TesteSerial.aoReceberDados.RemoveListener(VerifTeclas);
    }

    public void AtCores(List<CorFicha> cores)
    {
        this.cores = new List<CorFicha>(cores);
    }

    private void VerifTeclas()
    {
        // The else-if means key 1 wins when both keys arrive in the same event.
        if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1) || TesteSerial.DigitalPremido("digitalB2"))
            _selecoesJog[1].Mostrar(false);
        else if(Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2) || TesteSerial.DigitalPremido("digitalA2"))
            _selecoesJog[1].Mostrar(true);


        if (Input.GetButtonDown("Submit") || TesteSerial.DigitalPremido("digitalA1"))
            ClicarBotao("IniciarPartida");
    }
    public void ClicarBotao(string botao)
    {
        if(botao == "IniciarPartida" || botao == "menuVerifPartida")
        {
            _objACarregar.SetActive(true);
            foreach(JogadorSelecao sel in _selecoesJog)
                if(sel.ativo)
                    _jogadores.Add(sel.jogador);
            Sistema.instancia.jogo.AdJogadores(_jogadores);
            MenuInicial.instancia.IniciarAnimCarregarCena(botao == "IniciarPartida" ? Sistema.instancia.jogo.mapa.mapa : botao);
            Sistema.instancia.audioJogo.Tocar("Prosseguir", 1);
        }
    }

    private void LerNarrado(string fic)
    {
        char sl = Path.DirectorySeparatorChar;
        // Reads Application.dataPath/Recursos/<fic>; if the file is missing it returns and leaves
        // _fichas as it was.
        string locFicheiro = Application.dataPath + sl + LOC_BASE + sl + fic;
        if (!File.Exists(locFicheiro))
            return;

        _fichas = new List<InfoFicha>();
        using StreamReader sr = new StreamReader(locFicheiro);
        string linha;
        while ((linha = sr.ReadLine()) != null)
        {
            // Field 0 of each '|'-separated line is ignored and fields 1 to 3 go to InfoFicha; a
            // line with fewer than four fields throws IndexOutOfRangeException.
            string[] divInfo = linha.Split('|');
            _fichas.Add(new InfoFicha(divInfo[1], divInfo[2], divInfo[3]));
        }
    }
    public bool ProcurarCorNosJogadores(int indice)
    {
        foreach(JogadorSelecao s in _selecoesJog)
        {
            if(s.ativo)
            { }
        }
        return false;
    }
}

/// <summary>
/// Colour entry: the colour can't change after construction, and usada starts false.
/// </summary>
public class CorFicha
{
    public Color32 cor { get; }
    public bool usada;
    
    public CorFicha(Color32 cor)
    {
        this.cor = cor;
        usada = false;
    }
}
