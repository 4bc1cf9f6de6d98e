/*
 * Map selection menu. Awake loads map entries from Recursos/Mapas.nar. Start shows entry 0, puts a
 * new InfoJogo on Sistema.instancia and subscribes to serial input. Horizontal input or the
 * Anterior/Seguinte buttons call PassarMapa, which wraps the index, fills the image and text
 * fields, and starts a coroutine that slides the small map icons. Vertical input scrolls the
 * description. Submit stores the chosen map in the game and opens the token menu. SomarVolta
 * cycles the selected map's lap count from 1 to 4.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.IO;
using UnityEngine.EventSystems;
using System.Collections;

public class MenuSelecaoMapa : MonoBehaviour
{
    
    [SerializeField] private Image _iIImagemNivel;
    [SerializeField] private ScrollRect _areaDeslocamento;
    [SerializeField] private TextMeshProUGUI _tTTituloNivel, _tTDescricaoNivel, _tTLugar, _tTNVoltas;
    [SerializeField] private Image[] _microMapas;
    
    private int _indiceMapaSel;

    private List<InfoMapa> _mapas;
    /// <summary>
    /// Past this lap count SomarVolta wraps back to 1.
    /// </summary>
    private const int LIMITE_VOLTAS = 4;
    private const string LOC_BASE = "Recursos";
    
    private int _direcaoH;
    private float _eixoV;
    /// <summary>
    /// True while the icons are moving; PassarMapa ignores every request until the coroutine clears
    /// it.
    /// </summary>
    private bool _animPlanetaDecorre = false;


    private void Awake()
    {
        LerNarrado("Mapas.nar");
    }
    
    private void Start()
    {
        // A step of 0 shows entry 0 without shifting: in the coroutine each icon's target index
        // equals its own.
        PassarMapa(0);
        InicMapa();
        TesteSerial.aoReceberDados.AddListener(VerifTeclas);
    }

    private void OnDestroy()
    {
        TesteSerial.aoReceberDados.RemoveListener(VerifTeclas);
    }

    private void InicMapa() { Sistema.instancia.jogo = new InfoJogo(); }
    
    private void VerifTeclas()
    {
        _eixoV = TesteSerial.DevEixo("Vertical").DevEixo();
        if (TesteSerial.DevEixo("Horizontal").Premido(out _direcaoH))
        {
            if(_direcaoH != 0)
                PassarMapa(_direcaoH);
        }
        if(_eixoV != 0)
            _areaDeslocamento.verticalNormalizedPosition += (_eixoV/4);
        if(Input.GetButtonDown("Submit") || TesteSerial.DigitalPremido("digitalA"))
            ClicarBotao("MenuSelFicha");
    }

    private void PassarMicroMapa(int valor) => StartCoroutine(AnimPassarMicroMapa(valor));
    /// <summary>
    /// Over 0.3 s each icon i moves and scales toward the spot and size that icon i+valor had at
    /// the start, read from copies taken before the loop. Index wrap example with 5 icons: for
    /// valor 1, icon 4 takes icon 0's place; for valor -1, icon 0 takes icon 4's place.
    /// </summary>
    private IEnumerator AnimPassarMicroMapa(int valor)
    {
        int tIndice = 0;
        float tempo = 0;
        float tempoTotal = 0.3f;

        Vector3[] posIniciais = new Vector3[_microMapas.Length], tamIniciais = new Vector3[_microMapas.Length];
        for(int i = 0; i < _microMapas.Length; i++)
        {
            posIniciais[i] = _microMapas[i].transform.position;
            tamIniciais[i] = _microMapas[i].transform.localScale;
        }
        
        _animPlanetaDecorre = true;

        while(tempo < tempoTotal)
        {
            for(int i = 0; i < _microMapas.Length; i++)
            {
                if(valor > 0)
                    tIndice = i + valor > _microMapas.Length-1 ? 0 : i + valor;
                else tIndice = i + valor < 0 ?  _microMapas.Length-1 : i + valor;            
                _microMapas[i].transform.localScale = Vector3.Lerp(tamIniciais[i], tamIniciais[tIndice], tempo / tempoTotal);
                _microMapas[i].transform.position = Vector3.Lerp(posIniciais[i], posIniciais[tIndice], tempo / tempoTotal);
            }
            tempo += Time.deltaTime;
            yield return null;
        }

        // The loop stops while its last lerp fraction is still below 1, so this pass snaps each
        // icon exactly onto its target.
        for(int i = 0; i < _microMapas.Length; i++)
        {
            if(valor > 0)
                tIndice = i + valor > _microMapas.Length-1 ? 0 : i + valor;
            else tIndice = i + valor < 0 ?  _microMapas.Length-1 : i + valor;      
            _microMapas[i].transform.position = posIniciais[tIndice];
            _microMapas[i].transform.localScale = tamIniciais[tIndice];
        }

        _animPlanetaDecorre = false;
    }

    
    private void PassarMapa(int valor)
    {
        if (_animPlanetaDecorre)
            return;
        
        // Wrap example with 3 maps: index 2 plus 1 gives 3, which becomes 0; index 0 minus 1
        // becomes 2.
        int nvIndMapa = _indiceMapaSel + valor;
        if (nvIndMapa > _mapas.Count-1)
            nvIndMapa -= _mapas.Count;
        else if (nvIndMapa < 0)
            nvIndMapa = _mapas.Count-1;
        _indiceMapaSel = nvIndMapa;
        
        InfoMapa mapa = _mapas[nvIndMapa];
        _iIImagemNivel.sprite = mapa.imagem;
        _tTTituloNivel.text = mapa.titulo;
        // "++" in the file text marks a line break.
        _tTDescricaoNivel.text = mapa.descricao.Replace("++", "\r\n");
        _tTLugar.text = mapa.lugar;
        // Uses "volta" for 1 lap and "voltas" for any other count.
        _tTNVoltas.text = mapa.nVoltas + (mapa.nVoltas == 1 ? " volta" : " voltas");
        PassarMicroMapa(valor);
    }
    
    public void ClicarBotao(string botao)
    {
        switch(botao)
        {
            case "Anterior":
                PassarMapa(-1);
                break;
            case "Seguinte":
                PassarMapa(1);
                break;
            case "MenuSelFicha":
                // Stored before the scene change so later scenes can read the chosen map.
                Sistema.instancia.jogo.mapa = _mapas[_indiceMapaSel];
                // "MenuSelFicha" has no '*', so MenuInicial loads it as a scene name.
                MenuInicial.instancia.IniciarAnimCarregarCena(botao);
                Sistema.instancia.audioJogo.Tocar("Prosseguir", 1);
                FindObjectOfType<Janela>().ClicarBotao("MemorizarPrefas");
                break;
        }
    }

    public void SomarVolta()
    {
        InfoMapa mapa = _mapas[_indiceMapaSel];
        int nVolta = mapa.nVoltas;
        nVolta++;
        // Example: 4 laps goes to 5, which is above 4, so it becomes 1.
        if(nVolta > LIMITE_VOLTAS)
            nVolta = 1;
        mapa.nVoltas = nVolta;
        _tTNVoltas.text = nVolta + (nVolta == 1 ? " volta" : " voltas");
    }

    private void LerNarrado(string fic)
    {
        char sl = Path.DirectorySeparatorChar;

        string locFicheiro = Application.dataPath + sl + LOC_BASE + sl + fic;
        if (!File.Exists(locFicheiro))
            return;

        _mapas = new List<InfoMapa>();
        using StreamReader sr = new StreamReader(locFicheiro);
        string linha;
        while ((linha = sr.ReadLine()) != null)
        {
            // Field 0 is ignored. Field 2 names a Sprite under Resources/Imagens/Mapas. Field 6
            // goes through int.Parse, which throws on text that isn't a number.
            string[] divInfo = linha.Split('|');
            _mapas.Add(new InfoMapa(divInfo[1],
                Resources.Load<Sprite>("Imagens/Mapas/"+divInfo[2]),
                divInfo[3], divInfo[4], divInfo[5], int.Parse(divInfo[6])));
        }
    }
}
