/*
 * Video lesson menu. It cycles through the serialized clips with wraparound. For each clip it
 * highlights the matching indicator image, sets the title from the clip name, shows the top title
 * for one second and starts CaixaTexto's narration under the clip's name. Horizontal serial input
 * steps between clips. MostrarBarraBotoes shows or hides the button bar and title together and
 * slides the captions. _mostradores needs one image per clip, in the same order.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using TMPro;
using System.Collections;

public class MenuVideotutoriais : MonoBehaviour
{
    [SerializeField] private VideoClip[] _videos; 
    [SerializeField] private Image[] _mostradores;
    [SerializeField] private VideoPlayer _leitor;
    [SerializeField] private TextMeshProUGUI _tTTitulo, _tTLegendas;
    
    [SerializeField] private Animator _animBarraBotoes, _animTituloTopo;
    [SerializeField] private Color32 _corMostradorSel, _corMostradorNSel;
    
    private int _indiceSel;
    private int _direcaoH;
    private bool _barraBotoesVisivel;
    private Coroutine _animTitulo;

    private void Start()
    {
        PassarVideo(0);
        TesteSerial.aoReceberDados.AddListener(VerifTeclas);
    }
    private void OnDestroy()
    {
        TesteSerial.aoReceberDados.RemoveListener(VerifTeclas);
    }
    private void VerifTeclas()
    {
        if (TesteSerial.DevEixo("Horizontal").Premido(out _direcaoH))
        {
            if(_direcaoH != 0)
                PassarVideo(_direcaoH);
        }
    }
    private void ClicarBotao(string botao)
    {
        switch(botao)
        {
            case "Anterior":
                PassarVideo(-1);
                break;
            case "Seguinte":
                PassarVideo(1);
                break;
            case "Rever":
                PassarVideo(0);
                break;
        }
    }

    public void MostrarBarraBotoes(bool mostrar)
    {
        _animBarraBotoes.SetBool("Visivel", mostrar);
        _barraBotoesVisivel = mostrar;
        _animTituloTopo.SetBool("Visivel", mostrar);
        // Captions slide to x 0 and y 91 when the bar is shown, and to y 65 when it is hidden.
        StartCoroutine(AnimLegendas(mostrar ? 91 : 65));
    }

    private IEnumerator AnimLegendas(int posY)
    {
        float tempo = 0;
        float tempoTotal = 0.2f;
        Vector2 posOriginal = _tTLegendas.transform.localPosition;
        while(tempo < tempoTotal)
        {
            _tTLegendas.transform.localPosition = Vector2.Lerp(posOriginal, new  Vector2(0, posY), tempo / tempoTotal);
            tempo += Time.deltaTime;
            yield return null;
        }
        _tTLegendas.transform.localPosition = new Vector2(0, posY);
    }

    /// <summary>
    /// Uses real time, so it ignores Time.timeScale; the title stays up if the button bar opened in
    /// the meantime.
    /// </summary>
    private IEnumerator AnimTituloTemporizada(float tempo)
    {
        _animTituloTopo.SetBool("Visivel", true);
        yield return new WaitForSecondsRealtime(tempo);
        if(!_barraBotoesVisivel)
            _animTituloTopo.SetBool("Visivel", false);
    }

    private void PassarMostradorVideo(int nvIndice)
    {
        // The old indicator is cleared before the new one is set, so with a step of 0 the same
        // indicator ends up selected.
        _mostradores[_indiceSel].color = _corMostradorNSel;
        _mostradores[nvIndice].color =_corMostradorSel;
    }

    private void PassarVideo(int valor)
    {
        int nvIndVideo = _indiceSel + valor;
        if(nvIndVideo > _videos.Length-1)
            nvIndVideo -= _videos.Length;
        else if(nvIndVideo < 0)
            nvIndVideo = _videos.Length-1;

        PassarMostradorVideo(nvIndVideo);
        _indiceSel = nvIndVideo;

        // With "Rever" (step 0) the same clip is cleared and then assigned again.
        _leitor.clip = null;
        _leitor.clip = _videos[_indiceSel];
        ColocarTextoVideo(_videos[_indiceSel]);
        // A new clip restarts the title's second, so an earlier clip's timer doesn't hide it early.
        if (_animTitulo != null)
            StopCoroutine(_animTitulo);
        _animTitulo = StartCoroutine(AnimTituloTemporizada(1));
        CaixaTexto.instancia.IniciarNarrado(_videos[_indiceSel].name);

    }

    /// <summary>
    /// A clip name not listed leaves the title empty.
    /// </summary>
    private void ColocarTextoVideo(VideoClip video)
    {
        string titulo = "";
        switch(video.name)
        {
            case "358_0165": titulo = "Tutorial - Como Jogar"; break;
            case "358_0158": titulo = "Sinais matemáticos"; break;
            case "358_0159": titulo = "Somas entre positivos"; break;
            case "358_0160": titulo = "Somas entre negativos"; break;
            case "358_0161": titulo = "Somas entre negativo e positivo"; break;
            case "358_0162": titulo = "Somas entre positivo e negativo"; break;
        } 
        _tTTitulo.text = titulo;
    } 
    
}
