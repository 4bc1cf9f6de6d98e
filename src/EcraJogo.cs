/*
 * Drives the in-race HUD: a speedometer animation and its tint, a timed notice text, a particle
 * effect switched through an Animator integer, the height of the inner screens and the minimap
 * image.
 */
using TMPro;
using System.Collections;
using UnityEngine;

public class EcraJogo : MonoBehaviour
{
    [SerializeField] private Animator _animVelocimetro;
    [SerializeField] private UnityEngine.UI.Image _iIVelocimetro;
    [SerializeField] private TextMeshProUGUI _tTAvisos;
    [SerializeField] private RectTransform[] _ecrasInternos;
    [SerializeField] private Animator _animParticulas;
    [SerializeField] private EcraPergunta _eEPergunta;
    private Coroutine _particulas;

    /// <summary>
    /// Scales each inner screen's height from its current value, so calls stack: two calls with 0.5
    /// leave a quarter of the height.
    /// </summary>
    public void DefTamanhoEcrasInternos(float valor)
    {
        Vector3 tamanho;

        foreach (RectTransform ecraInt in _ecrasInternos)
        {
            tamanho = ecraInt.localScale;
            tamanho.y *= valor;

            ecraInt.localScale = tamanho;
        }
    }

    public void MostrarAviso(string texto, float tempo)
    {
        StartCoroutine(AnimMostrarAviso(texto, tempo));
    }

    public void AlterarCorVelocimetro(Color32 cor, float intervalo, float atraso)
    {
        StartCoroutine(AnimAlterarCorVelocimetro(cor, intervalo, atraso));
        
    }

    public void MostrarParticulas(int particulas, float tempo)
    {
        // The running effect is stopped, so its end does not cut the new one short.
        if (_particulas != null)
            StopCoroutine(_particulas);
        _particulas = StartCoroutine(AnimMostrarParticulas(particulas, tempo));
    }

    IEnumerator AnimMostrarParticulas(int particulas, float tempo)
    {
        _animParticulas.SetInteger("Particulas", particulas);
        yield return new WaitForSeconds(tempo);
        // Setting the integer back to 0 after tempo seconds ends the effect.
        _animParticulas.SetInteger("Particulas", 0);
    }

    IEnumerator AnimAlterarCorVelocimetro(Color32 cor, float intervalo, float atraso)
    {
        // Fades to the colour over atraso seconds and waits intervalo seconds from the start of
        // that fade, then fades back to white over one second.
        _iIVelocimetro.CrossFadeColor(cor, atraso, true, false);

        yield return new WaitForSeconds(intervalo);

        _iIVelocimetro.CrossFadeColor(Color.white, 1, true, false);
    }

    IEnumerator AnimMostrarAviso(string texto, float tempo)
    {
        _tTAvisos.text = texto;
        yield return new WaitForSeconds(tempo);
        _tTAvisos.text = "";
    }

    public void DefValorVelocimetro(float valor)
    {
        // Values above 1 switch to the second speedometer state; otherwise the value is the
        // normalized start time in Corisco, so 0.5 starts it halfway.
        if(valor > 1)
        {
            _animVelocimetro.Play("Corisco_pt2");
            return;
        }

        _animVelocimetro.Play("Corisco", 0, valor);
    }

    public void AlterarImagemMinimapa(Texture imagem)
    {
        // Takes the first RawImage under the second inner screen, so _ecrasInternos needs at least
        // two entries.
        _ecrasInternos[1].GetComponentInChildren<UnityEngine.UI.RawImage>().texture = imagem;
    }

    public EcraPergunta eEPergunta
    {
        get { return _eEPergunta; }
    }
}
