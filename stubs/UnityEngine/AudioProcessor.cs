/*
 * Stand-in for the third-party AudioProcessor beat detector that LeitorRitmoAudio uses. Each frame it
 * takes the samples that the AudioSource on its object is playing, reports their spectrum in bands
 * through onSpectrum and calls onBeat when the energy jumps well above its recent average.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class AudioProcessor : MonoBehaviour
{
    private const int AMOSTRAS = 1024;
    private const int BANDAS = 12;
    private const float LIMIAR_BATIDA = 1.5f;

    public UnityEvent onBeat = new UnityEvent();
    public UnityEvent<float[]> onSpectrum = new UnityEvent<float[]>();

    private AudioSource _fonte;
    private float _energiaMedia;

    private void Start() => _fonte = GetComponent<AudioSource>();

    private void Update()
    {
        if (_fonte == null || !_fonte.isPlaying)
            return;
        float[] amostras = _fonte.Amostras(AMOSTRAS);
        var espetro = new float[BANDAS];
        double energia = 0;
        foreach (float a in amostras)
            energia += a * a;
        for (int b = 0; b < BANDAS; b++)
        {
            // One Goertzel bin a band, at frequencies doubling from 60 Hz.
            double w = 2 * Math.PI * Math.Min(60 * Math.Pow(2, b * 0.75), _fonte.clip.frequency / 2.0) / _fonte.clip.frequency;
            double s1 = 0, s2 = 0;
            foreach (float a in amostras)
            {
                double s0 = a + 2 * Math.Cos(w) * s1 - s2;
                s2 = s1;
                s1 = s0;
            }
            espetro[b] = (float)(Math.Sqrt(Math.Max(0, s1 * s1 + s2 * s2 - 2 * Math.Cos(w) * s1 * s2)) / AMOSTRAS);
        }
        onSpectrum.Invoke(espetro);
        if (energia > 1e-6 && energia > LIMIAR_BATIDA * _energiaMedia)
            onBeat.Invoke();
        _energiaMedia = 0.9f * _energiaMedia + 0.1f * (float)energia;
    }
}
