/*
 * Drives an animator's Escala parameter from the spectrum reported by the AudioProcessor on the
 * same object.
 */
using UnityEngine;

public class LeitorRitmoAudio : MonoBehaviour
{
    [SerializeField]
    Animator _animador;

    AudioProcessor _processadorAudio;

    void Start()
    {
        _processadorAudio = GetComponent<AudioProcessor>();

        _processadorAudio.onBeat.AddListener(NaBatida);
        _processadorAudio.onSpectrum.AddListener(NoEspetro);
    }

    private void NoEspetro(float[] espetro)
    {
        for (int i = 1; i < espetro.Length - 1; i++)
        {
            // Each call overwrites the last, so Escala ends as bin Length-2 times 200.
            _animador.SetFloat("Escala", espetro[i] * 200);
        }
    }

    private void NaBatida()
    {
    }
}
