/*
 * Stand-in for Unity's Resources and its asset types: prefabs that the host registers under their
 * Resources paths, and files under Application.dataPath/Resources (TextAsset from text, AudioClip
 * from WAV files with their samples, Sprite and Texture from images, RenderTexture from
 * .renderTexture files). Material and Shader only hold the values that the code sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Texture : Object { }
    public class RenderTexture : Texture { }
    public class Sprite : Object { }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader in this stub, whereas Unity returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public int renderQueue = 2000;

        public Material(Shader shader) => this.shader = shader;

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            color = source.color;
            renderQueue = source.renderQueue;
        }

        /// <summary>
        /// The property name is ignored here, so every name reads and writes the one color field,
        /// while Unity keeps a separate value for each property.
        /// </summary>
        public Color GetColor(string name) => color;
        public void SetColor(string name, Color value) => color = value;
    }

    public class AudioClip : Object
    {
        internal float[] amostras = new float[0];
        public int channels { get; internal set; } = 1;
        public int frequency { get; internal set; } = 44100;
        public int samples => amostras.Length / channels;
        public float length => (float)samples / frequency;

        /// <summary>Reads a 16-bit PCM WAV file.</summary>
        internal static AudioClip DeWav(string nome, byte[] dados)
        {
            var clip = new AudioClip { name = nome };
            for (int p = 12; p + 8 <= dados.Length;)
            {
                string id = Encoding.ASCII.GetString(dados, p, 4);
                int tamanho = BitConverter.ToInt32(dados, p + 4);
                if (id == "fmt ")
                {
                    // Only the channels and the frequency are read from the fmt chunk. The format
                    // and the bits per sample are not checked, so every data chunk is read as
                    // 16-bit samples, while Unity also imports other WAV encodings.
                    clip.channels = BitConverter.ToInt16(dados, p + 10);
                    clip.frequency = BitConverter.ToInt32(dados, p + 12);
                }
                else if (id == "data")
                {
                    tamanho = Math.Min(tamanho, dados.Length - p - 8);
                    clip.amostras = new float[tamanho / 2];
                    for (int i = 0; i < clip.amostras.Length; i++)
                        clip.amostras[i] = BitConverter.ToInt16(dados, p + 8 + i * 2) / 32768f;
                }
                p += 8 + tamanho + (tamanho & 1);
            }
            return clip;
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Func<GameObject>> _prefabs = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, GameObject> _prefabsFeitos = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, Object> _ficheiros = new Dictionary<string, Object>();

        internal static void RegistarPrefab(string caminho, Func<GameObject> construir) => _prefabs[caminho] = construir;

        private static GameObject Prefab(string caminho)
        {
            if (!_prefabsFeitos.TryGetValue(caminho, out GameObject g))
            {
                Motor.modelos++;
                try { _prefabsFeitos[caminho] = g = _prefabs[caminho](); }
                finally { Motor.modelos--; }
            }
            return g;
        }

        private static Object DePrefab(string caminho, Type tipo)
        {
            GameObject g = Prefab(caminho);
            return tipo.IsAssignableFrom(typeof(GameObject)) ? g : typeof(Component).IsAssignableFrom(tipo) ? g.GetComponent(tipo) : null;
        }

        private static Object DeFicheiro(string ficheiro, Type tipo)
        {
            string ext = Path.GetExtension(ficheiro).ToLowerInvariant(), nome = Path.GetFileNameWithoutExtension(ficheiro);
            Object asset = null;
            if (ext == ".wav" && tipo.IsAssignableFrom(typeof(AudioClip)))
                asset = AudioClip.DeWav(nome, File.ReadAllBytes(ficheiro));
            else if ((ext == ".png" || ext == ".jpg") && tipo.IsAssignableFrom(typeof(Sprite)))
                asset = new Sprite();
            else if ((ext == ".png" || ext == ".jpg") && tipo == typeof(Texture))
                asset = new Texture();
            else if (ext == ".rendertexture" && tipo.IsAssignableFrom(typeof(RenderTexture)))
                asset = new RenderTexture();
            else if ((ext == ".txt" || ext == ".nar" || ext == "") && tipo.IsAssignableFrom(typeof(TextAsset)))
                asset = new TextAsset { text = File.ReadAllText(ficheiro, Encoding.UTF8) };
            if (asset == null)
                return null;
            asset.name = nome;
            string chave = ficheiro + "|" + tipo.FullName;
            if (!_ficheiros.ContainsKey(chave))
                _ficheiros[chave] = asset;
            return _ficheiros[chave];
        }

        private static string PastaRecursos => Path.Combine(Application.dataPath, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            if (_prefabs.ContainsKey(path))
                return DePrefab(path, typeof(T)) as T;
            string pasta = Path.Combine(PastaRecursos, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(pasta))
                return null;
            return Directory.GetFiles(pasta).OrderBy(f => f, StringComparer.Ordinal)
                .Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path))
                .Select(f => DeFicheiro(f, typeof(T)) as T).FirstOrDefault(a => a != null);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var lista = _prefabs.Keys.Where(k => Path.GetDirectoryName(k) == path).OrderBy(k => k, StringComparer.Ordinal)
                .Select(k => DePrefab(k, typeof(T)) as T).Where(a => a != null).ToList();
            string pasta = Path.Combine(PastaRecursos, path);
            if (Directory.Exists(pasta))
                lista.AddRange(Directory.GetFiles(pasta).OrderBy(f => f, StringComparer.Ordinal).Select(f => DeFicheiro(f, typeof(T)) as T).Where(a => a != null));
            return lista.ToArray();
        }
    }
}
