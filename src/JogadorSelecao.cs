/*
 * Runs one player's piece-and-colour picker. It spawns a carousel of piece models, moves the
 * highlighted piece with left/right serial input and the colour with up/down, and reports the
 * result as an InfoJogador. Colours come from a list shared through MenuSelecaoFicha; the list
 * rotates under a fixed slot, and usada flags mark colours that are held. PassarCor fires an
 * animator trigger, while SelCor applies the rotation. Input is ignored unless ativo is set, which
 * Mostrar does.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class JogadorSelecao : MonoBehaviour
{
    [SerializeField]
    int _nJogador;

    [SerializeField]
    string _nomeJogador;

    [SerializeField]
    private TextMeshProUGUI _tTDescricao, _tTNome;

    [SerializeField]
    Button _bBAdjogador;

    [SerializeField]
    Transform _paiFichas;

    [SerializeField]
    GameObject _paiObjetosCores;

    [SerializeField]
    Animator _animCores;

    private InfoFicha _ficha;

    private MeshRenderer _objetoColorido;

    private int _indiceSel;

    private int _indiceCor;

    public bool ativo;

    private int _direcaoH, _direcaoV;

    private List<Ficha> _lFicha;

    private CorFicha _corSel;

    private Image[] _objetosCores;

    MenuSelecaoFicha _menuSelecaoFicha;


    void Start()
    {
        _menuSelecaoFicha = MenuSelecaoFicha.instancia;
        // The player's colour is read from slot 2 of the shared list, and SelCor rotates the list
        // under it.
        _indiceCor = 2;

        _corSel = _menuSelecaoFicha.cores[_indiceCor];
        // A colour that the other player holds stays theirs, and this player holds none yet.
        if (_corSel.usada)
            _corSel = null;
        else
            _corSel.usada = true;

        _objetosCores = _paiObjetosCores.GetComponentsInChildren<Image>();

        TesteSerial.aoReceberDados.AddListener(VerifTeclas);

        InstanciarFichas(MenuSelecaoFicha._fichas);

        PassarFicha(0);

        PassarCor(-1);
    }

    private void OnDestroy()
    {
        TesteSerial.aoReceberDados.RemoveListener(VerifTeclas);
    }

    private void VerifTeclas()
    {
        if (!ativo)
            return;

        // Left steps to the previous piece, right to the next.
        if (TesteSerial.DevEixo($"Horizontal{_nJogador}").Premido(out _direcaoH))
        {
            if (_direcaoH != 0)
            {
                if (_direcaoH < 0)
                {
                    ClicarBotao("FichaAnterior");
                }
                else
                {
                    ClicarBotao("FichaSeguinte");
                }
            }
        }

        if (TesteSerial.DevEixo($"Vertical{_nJogador}").Premido(out _direcaoV))
        {
            if (_direcaoV != 0)
            {
                // The sign is inverted, so up fires the Esq colour trigger and down fires Dir.
                PassarCor(-_direcaoV);
            }
        }
    }

    private void InstanciarFichas(List<InfoFicha> infoFichas)
    {
        int indiceFicha = 0;

        _lFicha = new List<Ficha>();

        foreach (InfoFicha infoFicha in infoFichas)
        {
            Animator nvFicha = Instantiate(Resources.Load<Animator>("Fichas/" + infoFicha.ficha));

            nvFicha.transform.parent = _paiFichas;

            // Each Ficha keeps its spawn position, so Mostrar can restore the starting layout.
            _lFicha.Add(new Ficha(infoFicha, nvFicha, _lFicha.Count));

            InicAnimFicha(nvFicha, indiceFicha);

            indiceFicha++;
        }
    }

    private void InicAnimFicha(Animator nvFicha, int indice)
    {
        // Layout by spawn position: 0 in the centre, 1 on the left, 3 on the right, and every
        // other index, including 2, off screen.
        switch (indice)
        {
            case 0:
                nvFicha.Play("Centro", 0);
                break;
            case 1:
                nvFicha.Play("Esq", 0);
                break;
            case 3:
                nvFicha.Play("Dir", 0);
                break;
            default:
                nvFicha.Play("Fora", 0);
                break;
        }
    }

    public void ClicarBotao(string botao)
    {
        switch (botao)
        {
            case "FichaAnterior":
                PassarFicha(-1);
                break;
            case "FichaSeguinte":
                PassarFicha(1);
                break;
            case "CorAnterior":
                PassarCor(-1);
                break;
            case "CorSeguinte":
                PassarCor(1);
                break;
        }
    }

    private void PassarFicha(int valor)
    {
        // A zero step uses Esq, so PassarFicha(0) refreshes the highlight and text without moving
        // anything.
        string estado = valor > 0 ? "Dir" : "Esq";

        int nvIndice = _indiceSel + valor;
        // Wraps around: with 4 pieces, 3 + 1 gives 0 and 0 - 1 gives 3.
        if (nvIndice > _lFicha.Count - 1)
        {
            nvIndice -= _lFicha.Count;
        }
        else if (nvIndice < 0)
        {
            nvIndice = _lFicha.Count - 1;
        }

        bool avisado = false;

        // A piece whose bool for this direction is still set is mid-slide. AnimFicha clears the
        // bool on state exit, and until then the move is refused here, before anything changes.
        foreach (Ficha fichaSel in _lFicha)
            if (fichaSel.ficha.GetBool(estado))
                return;

        foreach (Ficha fichaSel in _lFicha)
        {
            Animator animFicha = fichaSel.ficha;

            _indiceSel = nvIndice;
            MeshRenderer corpoFicha = DevMalhaPorNome("Corpo", fichaSel);
            Color32 novaCor = corpoFicha.material.color;

            // The selected piece is opaque; the rest are drawn at alpha 50.
            if (_indiceSel == _lFicha.IndexOf(fichaSel))
                novaCor.a = 255;
            else
                novaCor.a = 50;

            corpoFicha.material.SetColor("_Color", novaCor);

            if (valor != 0)
            {
                // Of the off-screen pieces, only the first one met gets the bool; the rest stay
                // put.
                if (animFicha.GetCurrentAnimatorStateInfo(0).IsName("Fora"))
                {
                    if (avisado)
                        continue;
                    else
                        avisado = true;
                }

                animFicha.SetBool(estado, true);
            }
        }

        InfoFicha infoFicha = _lFicha[nvIndice].infoFicha;
        // The description is the bold piece name, a new line, then its text with ++ turned into
        // new lines.
        _tTDescricao.text = "<b>" + infoFicha.nome + "</b>" + System.Environment.NewLine + infoFicha.descricao.Replace("++", System.Environment.NewLine);
    }

    private IEnumerator EsperarPorFimEstado(Animator ficha, string direcao)
    {
        while (ficha.GetBool(direcao))
        {
            yield return null;
        }
    }

    private void PassarCor(int valor)
    {
        // Fires the colour carousel trigger and steps to the next colour no player holds; a zero
        // step fires none and keeps the colour.
        if (valor != 0)
            _animCores.SetTrigger(valor < 0 ? "Esq" : "Dir");
        StartCoroutine(VerifCorEscolhida(valor));
    }

    public void SelCor(string direcao)
    {
        List<CorFicha> nvLCores = _menuSelecaoFicha.cores;
        // Frees the current colour before rotating, so another player can take it.
        if (_corSel != null)
            _corSel.usada = false;

        // Esq moves the last colour to the front and Dir moves the first to the end, again while
        // the colour in the slot is held by another player. With A,B,C,D,E and C in slot 2, Esq
        // leaves B there and Dir leaves D.
        do
        {
            if (direcao == "Esq")
            {
                _menuSelecaoFicha.cores.Insert(0, nvLCores[nvLCores.Count - 1]);
                _menuSelecaoFicha.cores.RemoveAt(nvLCores.Count - 1);
            }
            else if (direcao == "Dir")
            {
                _menuSelecaoFicha.cores.Add(nvLCores[0]);
                _menuSelecaoFicha.cores.RemoveAt(0);
            }
            else
                break;
        } while (nvLCores[_indiceCor].usada);

        _corSel = nvLCores[_indiceCor];
        // Marks the new slot-2 colour as held and passes the list back through AtCores.
        _menuSelecaoFicha.cores[_indiceCor].usada = true;
        _menuSelecaoFicha.AtCores(nvLCores);

        AtObjetosCores();
    }

    private void AtObjetosCores()
    {
        for (int i = 0; i < _objetosCores.Length; i++)
        {
            // Free colours are drawn faded at alpha 50 and this player's own at full alpha.
            // Swatches of colours held by others keep whatever they last showed. There must be at
            // least as many colours as swatch images.
            if (!_menuSelecaoFicha.cores[i].usada || i == _indiceCor)
            {
                Color32 corFinal = _menuSelecaoFicha.cores[i].cor;

                if (!_menuSelecaoFicha.cores[i].usada)
                    corFinal.a = 50;

                _objetosCores[i].color = corFinal;
            }
        }

        AtCorFicha();
    }

    private void AtCorFicha()
    {
        Color32 nvCor = _menuSelecaoFicha.cores[_indiceCor].cor;
        // TextMeshPro colour tag: red gives <#FF0000>Jogador 1.
        _tTNome.text = "<#" + ColorUtility.ToHtmlStringRGB(nvCor) + ">Jogador " + _nJogador;

        foreach (Ficha ficha in _lFicha)
        {
            Material materialCorpoFicha = DevMalhaPorNome("Corpo", ficha).material;

            // Keeps each piece's alpha, so the selection highlight survives the recolour.
            nvCor.a = ((Color32)materialCorpoFicha.color).a;

            materialCorpoFicha.SetColor("_Color", nvCor);
        }
    }

    private IEnumerator VerifCorEscolhida(int direcao)
    {
        int nvIndice = _indiceCor;

        if (direcao != 0)
            do
            {
                nvIndice += direcao;
                if (nvIndice > _menuSelecaoFicha.cores.Count - 1)
                {
                    nvIndice -= _menuSelecaoFicha.cores.Count;
                }
                else if (nvIndice < 0)
                {
                    nvIndice = _menuSelecaoFicha.cores.Count - 1;
                }

                yield return null;
            } while (_menuSelecaoFicha.cores[nvIndice].usada);

        if (_corSel != null)
            _corSel.usada = false;
        _menuSelecaoFicha.cores[nvIndice].usada = true;

        _indiceCor = nvIndice;
        _corSel = _menuSelecaoFicha.cores[nvIndice];
        Color32 nvCor = _menuSelecaoFicha.cores[nvIndice].cor;
        _tTNome.text = "<#" + ColorUtility.ToHtmlStringRGB(nvCor) + ">Jogador " + _nJogador;

        foreach (Ficha ficha in _lFicha)
        {
            Material materialCorpoFicha = DevMalhaPorNome("Corpo", ficha).material;

            nvCor.a = ((Color32)materialCorpoFicha.color).a;

            materialCorpoFicha.SetColor("_Color", nvCor);
        }
    }

    private MeshRenderer DevMalhaPorNome(string nomeObjeto, Ficha ficha)
    {
        // Returns the first renderer named exactly nomeObjeto, or null if none matches. Callers
        // use the result directly, so each piece prefab needs a child named Corpo.
        foreach (MeshRenderer meshRenderer in ficha.ficha.GetComponentsInChildren<MeshRenderer>())
        {
            if (meshRenderer.name == nomeObjeto)
                return meshRenderer;
        }

        return null;
    }

    public void Mostrar(bool mostrar)
    {
        // ativo gates VerifTeclas, and the add-player button shows only while the picker is
        // hidden.
        ativo = mostrar;

        gameObject.SetActive(mostrar);
        _bBAdjogador.gameObject.SetActive(!mostrar);

        if (mostrar)
        {
            // Pieces exist only after Start, so a show before Start skips the reset.
            if (_lFicha != null)
            {
                foreach (Ficha ficha in _lFicha)
                {
                    InicAnimFicha(ficha.ficha, ficha.indice);
                }

                _indiceSel = 0;

                PassarFicha(0);

                PassarCor(0);
            }
        }
    }

    public InfoJogador jogador
    {
        get
        {
            // Builds a new InfoJogador on each read, from the highlighted piece and the current
            // colour.
            return new InfoJogador(_lFicha[_indiceSel].infoFicha, _nomeJogador, _corSel.cor);
        }
    }

    /// <summary>
    /// Pairs a spawned piece's animator with its data and spawn position.
    /// </summary>
    private class Ficha
    {
        public Animator ficha { get; }

        public InfoFicha infoFicha { get; }

        public int indice { get; }

        public Ficha(InfoFicha infoFicha, Animator ficha, int indice)
        {
            this.ficha = ficha;
            this.infoFicha = infoFicha;
            this.indice = indice;
        }
    }
}
