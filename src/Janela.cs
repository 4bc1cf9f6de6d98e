/*
 * Runs one menu window whose behaviour is chosen by _nomeJanela: the options dialog (Opcoes) with
 * serial-controller navigation and toggles saved in PlayerPrefs, the section-preferences window
 * (SelecaoMapa) and the map preview (ClicarJogar). On Start it subscribes VerifTeclas to serial
 * input and loads saved state. Button handlers then route through ClicarBotao, which writes
 * PlayerPrefs, forwards deletions to question editors, or opens and closes panels. Section flags
 * are kept as a char array on the shared game info, so AlterarPreferencia edits the same flags
 * that MemorizarPrefas later saves.
 */
using System.Collections.Generic;
using System.Diagnostics;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Janela : MonoBehaviour
{
    [SerializeField]
    private string _nomeJanela;

    [SerializeField]
    private Color32 _corAtivado, _corDesativado;

    [SerializeField]
    private Image[] _imBotoes;

    [SerializeField]
    private GameObject[] _objetosInteracao;

    [SerializeField]
    private TMP_Dropdown[] _pendentes;

    [SerializeField]
    private GameObject[] _subPaineis;
    /// <summary>
    /// 0 while the description panel shows, 1 while the two preference panels show.
    /// </summary>
    private int _indiceSubPainelSel;

    /// <summary>
    /// Panel whose hide was requested while the mouse was held; it is hidden on release.
    /// </summary>
    private Animator _ultimaAnimDeslocamento;

    private Sistema _sistema;
    private int _direcao;
    /// <summary>
    /// Navigation is a struct, so each assignment to a button copies it, and this one can be
    /// rewired freely between assignments.
    /// </summary>
    private Navigation _navegacao;
    private List<Narrado> _lNarrados;

    private void Start()
    {
        _sistema = Sistema.instancia;

        TesteSerial.aoReceberDados.AddListener(VerifTeclas);

        _navegacao = new Navigation();
        _navegacao.mode = Navigation.Mode.Explicit;

        InicPropriedades();

        if (_nomeJanela == "ClicarJogar")
        {
            // The preview image is the sprite named after the current map.
            _imBotoes[0].sprite = Resources.Load<Sprite>("Imagens/Mapas/" + _sistema.jogo.mapa.mapa);
        }
    }

    private void OnDestroy()
    {
        TesteSerial.aoReceberDados.RemoveListener(VerifTeclas);
    }

    private void Update()
    {
        // Completes a hide that AnimarOcultar deferred, once the mouse button is released.
        if (Input.GetMouseButtonUp(0))
        {
            if (_ultimaAnimDeslocamento)
                AnimarOcultar(_ultimaAnimDeslocamento);
        }
    }


    private void VerifTeclas()
    {
        switch (_nomeJanela)
        {
            case "Opcoes":
                if (gameObject.activeSelf)
                {
                    // Vertical1 links the button in sub-panel 1 down to sub-panel 2 and sub-panel
                    // 4 up to it; Vertical2 does the same with sub-panel 3.
                    if (TesteSerial.DevEixo("Vertical1").Premido(out _direcao))
                    {
                        if (_direcao != 0)
                        {
                            _navegacao.selectOnDown = _subPaineis[2].GetComponent<Button>();
                            _subPaineis[1].GetComponent<Button>().navigation = _navegacao;
                            // This runs after sub-panel 1 has its copy, so only sub-panel 4 gets
                            // the up link; it is cleared again afterwards.
                            _navegacao.selectOnUp = _navegacao.selectOnDown;
                            _navegacao.selectOnDown = null;

                            _subPaineis[4].GetComponent<Button>().navigation = _navegacao;
                            _navegacao.selectOnUp = null;
                        }
                    }
                    else if (TesteSerial.DevEixo("Vertical2").Premido(out _direcao))
                    {
                        if (_direcao != 0)
                        {
                            _navegacao.selectOnDown = _subPaineis[3].GetComponent<Button>();
                            _subPaineis[1].GetComponent<Button>().navigation = _navegacao;
                            _navegacao.selectOnUp = _navegacao.selectOnDown;
                            _navegacao.selectOnDown = null;

                            _subPaineis[4].GetComponent<Button>().navigation = _navegacao;
                            _navegacao.selectOnUp = null;
                        }
                    }

                    AxisEventData eventData = new AxisEventData(EventSystem.current);

                    // The general Vertical axis moves the UI selection: positive is Up, negative
                    // is Down.
                    if (TesteSerial.DevEixo("Vertical").Premido(out _direcao))
                    {
                        if (_direcao > 0)
                            eventData.moveDir = MoveDirection.Up;
                        else if (_direcao < 0)
                            eventData.moveDir = MoveDirection.Down;

                        ExecuteEvents.Execute(EventSystem.current.currentSelectedGameObject, eventData, ExecuteEvents.moveHandler);
                    }
                }
                break;
        }
    }

    public void RatoEntra()
    {
    }

    public void RatoMove()
    {
    }

    public void AnimarMostrar(Animator animDeslocamento)
    {
        animDeslocamento.SetBool("Mostrar", true);
    }

    public void AnimarOcultar(Animator animDeslocamento)
    {
        // Hiding waits while the mouse is down, so a panel under a drag stays open until Update
        // sees the release.
        if (Input.GetMouseButton(0))
        {
            _ultimaAnimDeslocamento = animDeslocamento;
        }
        else
        {
            animDeslocamento.SetBool("Mostrar", false);
            _ultimaAnimDeslocamento = null;
        }
    }

    public void Mostrar(bool mostrar)
    {
        gameObject.SetActive(mostrar);

        if (_nomeJanela == "Opcoes")
            if (mostrar)
            {
                // While the dialog is open, the buttons behind it are disabled and selection
                // starts on sub-panel 1. Closing re-enables them and selects the fifth one, so
                // _objetosInteracao needs at least five entries.
                EventSystem.current.SetSelectedGameObject(_subPaineis[1]);

                foreach (GameObject objeto in _objetosInteracao)
                {
                    objeto.GetComponent<Button>().enabled = false;
                }
            }
            else
            {
                foreach (GameObject objeto in _objetosInteracao)
                {
                    objeto.GetComponent<Button>().enabled = true;
                }

                EventSystem.current.SetSelectedGameObject(_objetosInteracao[4]);
            }
    }

    private void InicPropriedades()
    {
        switch (_nomeJanela)
        {
            case "SelecaoMapa":
                InfoJogo jogo = _sistema.jogo;
                // The saved format is flags;section name, with one 0 or 1 per preference button.
                // The default leaves button 0 off and button 1 on, with section Matemática Base 1.
                // A flags string longer than _imBotoes throws.
                string[] prefasComp = PlayerPrefs.GetString("PREFAS_JOGO", "01;Matemática Base 1").Split(';');
                char[] prefas0 = prefasComp[0].ToCharArray();
                for (int i = 0; i < prefasComp[0].Length; i++)
                {
                    _imBotoes[i].color = prefas0[i] == '1' ? _corAtivado : _corDesativado;
                }
                // The array itself is stored, so AlterarPreferencia edits the game's flags
                // directly.
                jogo.prefas0 = prefas0;

                _sistema.LerSeccoes(out _lNarrados);
                foreach (Narrado narrado in _lNarrados)
                {
                    _pendentes[0].options.Add(new TMP_Dropdown.OptionData(narrado.nome));
                }

                TMP_Dropdown pendente = _pendentes[0];
                // Falls back to option 1 when no option text matches the saved name; with
                // duplicates the last match wins.
                pendente.value = 1;
                for (int i = 0; i < pendente.options.Count; i++)
                {
                    if(pendente.options[i].text == prefasComp[1])
                    {
                        pendente.value = i;
                    }
                }
                break;
        }
    }

    public void DefObjetoInteracao(GameObject objeto, int indice)
    {
        _objetosInteracao[indice] = objeto;
    }

    public void ClicarBotao(string botao)
    {
        if (botao.StartsWith("Opc_"))
        {
            botao = botao.Substring(4);

            int valor = 0;

            switch (botao)
            {
                case "MODO_SURDO":
                case "MODO_CANHOTO1":
                case "MODO_CANHOTO2":
                    // Toggles the stored 0/1 and shows the icon named by the key plus the new
                    // value, such as MODO_SURDO1.
                    valor = PlayerPrefs.GetInt(botao, 0) == 0 ? 1 : 0;
                    PlayerPrefs.SetInt(botao, valor);

                    SistemaJogo.instancia.MostrarIconeAviso(botao+valor);
                    break;
                case "MODO_SURDO0":
                    valor = 0;
                    PlayerPrefs.SetInt("MODO_SURDO", valor);

                    SistemaJogo.instancia.MostrarIconeAviso(botao);
                    break;
                case "MODO_SURDO1":
                    valor = 1;
                    PlayerPrefs.SetInt("MODO_SURDO", valor);

                    SistemaJogo.instancia.MostrarIconeAviso(botao);
                    break;
                case "REPOR_JOGO":
                    PlayerPrefs.DeleteAll();

                    SistemaJogo.instancia.MostrarIconeAviso(botao);

                    // Turns the data folder path into the executable path, so …/Jogo_Data becomes
                    // …/Jogo.exe. It then starts that executable and quits, so the game restarts
                    // with empty prefs.
                    Process.Start(Application.dataPath.Replace("_Data", ".exe"));
                    Application.Quit();
                    break;

                case "APAGAR_SECCAO":
                    _objetosInteracao[0].GetComponent<MPerguntas>().ClicarBotao("ApagarSeccaoAtual");
                    break;

                case "APAGAR_PERGUNTA":
                    _objetosInteracao[1].GetComponent<ObResposta>().RemPergunta();
                    Mostrar(false);
                    break;

                case "CANCELAR":
                    Mostrar(false);
                    break;
            }

            // Audio is muted when the resulting value is 0, and the menu music restarts when it is
            // 1; the explicit choices also close the dialog.
            if (botao == "MODO_SURDO0" || botao == "MODO_SURDO1")
            {
                Sistema.instancia.audioJogo.Silenciar(valor == 0);
                if (valor == 1)
                    Sistema.instancia.audioJogo.Tocar("MenuInicial", 0, true, 1);

                Mostrar(false);
            }
            else if (botao == "MODO_SURDO")
            {
                Sistema.instancia.audioJogo.Silenciar(valor == 0);
                if (valor == 1)
                    Sistema.instancia.audioJogo.Tocar("MenuInicial", 0, true, 1);
            }
            else if(botao == "MODO_CANHOTO1")
            {
                // A stored 1 sends -1 and a stored 0 sends 1, here for player 1 and below for
                // player 2.
                TesteSerial.instancia.AtModoCanhoto(valor == 0 ? 1 : -1, 1);
            }
            else if (botao == "MODO_CANHOTO2")
            {
                TesteSerial.instancia.AtModoCanhoto(valor == 0 ? 1 : -1, 2);
            }
        }
        else
        {
            switch (botao)
            {
                case "Descricao/Prefas":
                // Swaps the description panel for the two preference panels and back.
                if (_indiceSubPainelSel == 0)
                {
                    _subPaineis[0].SetActive(false);
                    _subPaineis[1].SetActive(true);
                    _subPaineis[2].SetActive(true);
                    _indiceSubPainelSel = 1;
                    
                }
                else
                {
                    _subPaineis[0].SetActive(true);
                    _subPaineis[1].SetActive(false);
                    _subPaineis[2].SetActive(false);
                    _indiceSubPainelSel = 0;
                }
                    break;

                case "MemorizarPrefas":
                    string prefas0 = "";
                    foreach (Image imPref0 in _imBotoes)
                    {
                        // Colour is the record of each flag, so a button is saved as 1 exactly
                        // when it shows _corAtivado. Two buttons with the first active and section
                        // Geometria save as 10;Geometria.
                        prefas0 += imPref0.color == _corAtivado ? "1" : "0";
                    }
                    PlayerPrefs.SetString("PREFAS_JOGO", prefas0 + ";" + _pendentes[0].options[_pendentes[0].value].text);
                    break;

                case "Fechar":
                    Mostrar(false);
                    break;
            }
        }
    }

    public void AlterarPreferencia(int indice)
    {
        InfoJogo jogo = _sistema.jogo;

        // Flips one flag in the shared array, for example '0' to '1', and recolours its button to
        // match.
        jogo.prefas0[indice] = jogo.prefas0[indice] == '1' ? '0' : '1';

        _imBotoes[indice].color = jogo.prefas0[indice] == '1' ? _corAtivado : _corDesativado;
    }

    public void DefNarrado(int indicePendente)
    {
        InfoJogo jogo = _sistema.jogo;

        TMP_Dropdown pendente = _pendentes[indicePendente];
        string pendenteAtual = pendente.options[pendente.value].text;
        
        // The dropdown index is used directly on _lNarrados, which relies on the options being in
        // list order, as InicPropriedades appends them.
        jogo.narrado = _lNarrados[pendente.value];

        // The caption shows at most eight characters, so Matemática Base 1 becomes Matemáti...
        if (pendenteAtual.Length > 8)
        {
            pendente.captionText.text = pendenteAtual.Substring(0, 8) + "...";
        }
        else
        {
            pendente.captionText.text = pendenteAtual;
        }
    }
}
