/*
 * Runs navigation for the menu scenes. Awake stores a singleton that the other menus use to change
 * scene. Start reads the level name from SistemaJogo and subscribes VerifTeclas to TesteSerial's
 * data event. VerifTeclas turns back, submit and vertical input from the serial controller or the
 * keyboard into scene loads or UI events. CarregarCena treats a name that starts with '*' as a
 * command (quit, options, start match, back, forward) and loads any other non-empty name as a
 * scene, asynchronously.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class MenuInicial : MonoBehaviour
{
/// <summary>
/// Awake sets this, so it points at the most recent menu; MenuSelecaoMapa and MenuSelecaoFicha
/// reach CarregarCena through it.
/// </summary>
private static MenuInicial _instancia;
public static MenuInicial instancia => _instancia;
public Animator anim => _animBarraMenu;

/// <summary>
/// Scene names for the "*Voltar" and "*Avancar" commands; an empty string turns that move off, and
/// _menuSeguinte may hold the command "*Jogar" instead of a scene.
/// </summary>
[SerializeField] private string _menuAnterior, _menuSeguinte;
[SerializeField] private Janela[] _janelas;

private Animator _animBarraMenu;
private string _nomeNivel;
private string _nomeDigitalVoltar;

private void Awake()
{
    _instancia = this;
    _animBarraMenu = GetComponent<Animator>();   
}

private void Start()
{
    GetComponent<Canvas>().worldCamera = Camera.main;
    TesteSerial.aoReceberDados.AddListener(VerifTeclas);
    // The level name picks both the back button and which input branch VerifTeclas runs, so
    // SistemaJogo.instancia must exist before Start.
    _nomeNivel = SistemaJogo.instancia.nomeNivel;
    if(_nomeNivel == "menuSelecaoFicha")
        _nomeDigitalVoltar = "digitalB1";
    else _nomeDigitalVoltar = "digitalB";
    
    // GetInt defaults to 1, so a missing key counts as a first visit; saving 0 at once shows
    // window 1 only on the first visit.
    if(_nomeNivel == "menuInicial" && PlayerPrefs.GetInt("PRIMEIRA_VEZ", 1) == 1)
    { 
        _janelas[1].Mostrar(true);
        PlayerPrefs.SetInt("PRIMEIRA_VEZ", 0);
    }
    
}

private void OnDestroy()
{
    TesteSerial.aoReceberDados.RemoveListener(VerifTeclas);
}

private void VerifTeclas()
{
    // Back always tries the previous scene; in the main menu it also closes the options window if
    // it is open.
    if(TesteSerial.DigitalPremido(_nomeDigitalVoltar) ||  Input.GetButtonDown("Cancel"))
    {
        CarregarCena("*Voltar");
        if (_nomeNivel == "menuInicial" && _janelas[0] && _janelas[0].gameObject.activeSelf)
        {
            Sistema.instancia.audioJogo.Tocar("Retroceder", 1);
            _janelas[0].ClicarBotao("Fechar");
        }
    }
    
    if(_nomeNivel == "menuInicial")
    {
        AxisEventData eventData = new AxisEventData(EventSystem.current);
        int eixo;
        // Vertical moves are sent only while the options window is hidden; Premido gives the
        // direction in eixo, where positive means Up and negative means Down.
        if(!_janelas[0].gameObject.activeSelf && TesteSerial.DevEixo("Vertical").Premido(out eixo))
        {
            
            if (eixo > 0) {
                eventData.moveDir = MoveDirection.Up; 
            } else if (eixo < 0) {
                eventData.moveDir = MoveDirection.Down; 
            }
            // The move goes to whatever the EventSystem has selected, so the buttons' UI
            // navigation decides which item becomes selected next.
            ExecuteEvents.Execute(EventSystem.current.currentSelectedGameObject, eventData, ExecuteEvents.moveHandler);
        }
        
        if(TesteSerial.DigitalPremido("digitalA") || Input.GetButtonDown("Submit"))
            ExecuteEvents.Execute(EventSystem.current.currentSelectedGameObject, eventData, ExecuteEvents.submitHandler);
    }
    else if(_nomeNivel == "menuVerifPartida") 
    {
        if(Input.GetButtonDown("Submit") || TesteSerial.DigitalPremido("digitalA"))
            CarregarCena("*IniciarPartida");
    }

    else if(_nomeNivel == "menuControlosComando") 
    {
        if(Input.GetButtonDown("Submit") || TesteSerial.DigitalPremido("digitalA"))
            CarregarCena("*Avancar");
    }
    }  
       public void AlterarBotaoSelecionado(BotaoMenu nvBotao)
    {   
    }



public void IniciarAnimCarregarCena(string cena) 
{
    CarregarCena(cena);
}

private IEnumerator AnimCarregarCena(string cena)
{
    DesvanecerBarra();
    while (!anim.GetCurrentAnimatorStateInfo(0).IsName("OpcaoSelecionada"))
        yield return null; 
    CarregarCena(cena);
}

/// <summary>
/// The empty string does nothing, and an unknown '*' command does nothing; for example "*Voltar"
/// gives Substring(1) "Voltar", which loads _menuAnterior.
/// </summary>
public void CarregarCena(string cena)
{
    if(cena != "")
    {
        if(cena[0] == '*')
        {
            switch(cena.Substring(1))
            {
                case "SairJogo":
                    Application.Quit();
                    break;
                case "Opcoes":
                    _janelas[0].Mostrar(true);
                    break;
                case "IniciarPartida":
                    Sistema.instancia.audioJogo.Tocar("Prosseguir", 1);
                    // Loads the scene named by the map that MenuSelecaoMapa stored in
                    // Sistema.instancia.jogo.
                    IniciarAnimCarregarCena(Sistema.instancia.jogo.mapa.mapa);
                    break;
                case "Voltar":
                    if(_menuAnterior != "") 
                    {
                        SceneManager.LoadSceneAsync(_menuAnterior);
                        Sistema.instancia.audioJogo.Tocar("Retroceder", 1);
                    }
                    break;
                case "Avancar":
                    if(_menuSeguinte != "")
                    {
                        // A next menu of "*Jogar" starts the match instead of loading a scene with
                        // that name.
                        if(_menuSeguinte == "*Jogar")
                            CarregarCena("*IniciarPartida");
                        else
                        {
                            SceneManager.LoadSceneAsync(_menuSeguinte);
                            Sistema.instancia.audioJogo.Tocar("Prosseguir", 1);
                        }
                    }
                    break;
            }
        }
        else SceneManager.LoadSceneAsync(cena);
    }
}

public Janela DevJanela(int indice) => _janelas[indice];


/// <summary>
/// Sets the "Fechar" trigger on this object's Animator.
/// </summary>
public void DesvanecerBarra() => _animBarraMenu.SetTrigger("Fechar");

}
