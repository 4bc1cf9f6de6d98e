/*
 * Stand-in for Unity's AudioSource, VideoPlayer and VideoClip. There is no sound device: a source
 * logs the clip that it starts or stops and its volume, and plays for the clip's length; the video
 * player logs the clip that it starts.
 */
using System;
using System.Globalization;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private AudioClip _clip;
        private float _volume = 1;
        [NonSerialized] private bool _aTocar;
        [NonSerialized] private float _inicio;
        public bool loop, playOnAwake = true;

        public AudioClip clip { get => _clip; set => _clip = value; }

        public float volume
        {
            get => _volume;
            set
            {
                float novo = Mathf.Clamp01(value);
                if (novo != _volume && isPlaying)
                    Registo.Escrever("som: volume " + novo.ToString(CultureInfo.InvariantCulture) + " na fonte " + Indice);
                _volume = novo;
            }
        }

        public bool isPlaying => _aTocar && _clip != null && (loop || Time.time - _inicio < _clip.length);

        /// <summary>Seconds into the clip.</summary>
        public float time => isPlaying ? (Time.time - _inicio) % Math.Max(_clip.length, 1e-6f) : 0;

        private int Indice => Array.IndexOf(GetComponents<AudioSource>(), this);

        public void Play()
        {
            _aTocar = _clip != null;
            _inicio = Time.time;
            if (_aTocar)
                Registo.Escrever("som: toca \"" + _clip.name + "\" na fonte " + Indice + " (volume " + _volume.ToString(CultureInfo.InvariantCulture) + (loop ? ", em ciclo" : "") + ")");
        }

        public void Stop()
        {
            if (isPlaying)
                Registo.Escrever("som: para \"" + _clip.name + "\" na fonte " + Indice);
            _aTocar = false;
        }

        /// <summary>The mono samples from the playing position on, for the beat detector.</summary>
        internal float[] Amostras(int quantidade)
        {
            var saida = new float[quantidade];
            if (!isPlaying || _clip.samples == 0)
                return saida;
            int inicio = (int)(time * _clip.frequency);
            for (int i = 0; i < quantidade; i++)
            {
                int s = (inicio + i) % _clip.samples;
                for (int c = 0; c < _clip.channels; c++)
                    saida[i] += _clip.amostras[s * _clip.channels + c] * _volume / _clip.channels;
            }
            return saida;
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object { }

    public class VideoPlayer : Behaviour
    {
        private VideoClip _clip;

        /// <summary>Setting a clip starts it, as the player plays on awake; the log names it.</summary>
        public VideoClip clip
        {
            get => _clip;
            set
            {
                _clip = value;
                if (value != null)
                    Registo.Escrever("vídeo: toca \"" + value.name + "\"");
            }
        }
    }
}
