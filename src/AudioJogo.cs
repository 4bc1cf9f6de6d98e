/*
 * Plays named clips on a fixed set of AudioSources picked by index, with every clip loaded once
 * from a Resources folder, and keeps a mute flag that every later Tocar call respects.
 */
using UnityEngine;

public class AudioJogo : MonoBehaviour
{
    [SerializeField] private AudioSource[] _fontesAudio;
    private const float VOLUME_PADRAO = 0.5f;

    private AudioClip[] _audios;
    private bool _silenciado;

    private void Awake()
    {
        _audios = Resources.LoadAll<AudioClip>("Audio");
    }

    public void Silenciar(bool silenciar)
    {
        _silenciado = silenciar;

        foreach(AudioSource audioSource in _fontesAudio)
        {
            // Unmuting sets each source's volume to 1, not to the volume given to the last Tocar
            // call.
            audioSource.volume = silenciar ? 0 : 1;
        }
    }

    public void Tocar(string audio, int indiceFonte, bool ciclo, float volume)
    {
        // Only the upper bound is checked, so an index past the end makes the call do nothing.
        if(indiceFonte > _fontesAudio.Length - 1) { return; }

        AudioSource audioSource = _fontesAudio[indiceFonte];

        // A name with no matching clip leaves the source with a null clip.
        audioSource.clip = AudioPorNome(audio);
        audioSource.loop = ciclo;
        audioSource.volume = _silenciado ? 0 : volume;

        audioSource.Play();
    }

    public void Tocar(string audio, int indiceFonte, bool ciclo = false)
    {
        Tocar(audio, indiceFonte, ciclo, VOLUME_PADRAO);
    }

    public void Parar(int indiceFonte)
    {
        if (indiceFonte > _fontesAudio.Length - 1) { return; }

        AudioSource audioSource = _fontesAudio[indiceFonte];

        audioSource.loop = false;
        audioSource.Stop();
    }

    public bool FonteTocandoSN(int indiceFonte)
    {
        return _fontesAudio[indiceFonte].isPlaying;
    }

    private AudioClip AudioPorNome(string nome)
    {
        // This is a linear search in which the first clip with the exact name wins.
        foreach(AudioClip audio in _audios)
        {
            if(audio.name == nome) { return audio; }
        }

        return null;
    }

    public AudioSource DevFonteAudio(int indiceFonte)
    {
        return _fontesAudio[indiceFonte];
    }
}
