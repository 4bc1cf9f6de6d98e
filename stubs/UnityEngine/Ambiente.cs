/*
 * Stand-in for Unity's Input (set by the host's commands), Time, Application and PlayerPrefs (kept in
 * a file inside Application.dataPath so that they last between runs).
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { None, Alpha1, Alpha2, Alpha3, Keypad1, Keypad2, Keypad3 }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer }

    public static class Input
    {
        private static readonly HashSet<string> _botoes = new HashSet<string>();
        private static readonly HashSet<KeyCode> _teclas = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> _eixos = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetButtonDown(string buttonName) => _botoes.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => _teclas.Contains(key);
        public static float GetAxis(string axisName) => _eixos.TryGetValue(axisName, out float v) ? v : 0f;
        /// <summary>The host types no mouse buttons, so none is ever held or released.</summary>
        public static bool GetMouseButton(int button) => false;
        public static bool GetMouseButtonUp(int button) => false;

        internal static void PremirBotao(string nome) => _botoes.Add(nome);
        internal static void PremirTecla(KeyCode tecla) => _teclas.Add(tecla);
        internal static void DefinirEixo(string nome, float valor) => _eixos[nome] = valor;

        internal static void FimDoQuadro()
        {
            _botoes.Clear();
            _teclas.Clear();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; internal set; }
    }

    public static class Application
    {
        public static string dataPath { get; internal set; }
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        internal static bool aSair;

        public static void Quit()
        {
            Registo.Escrever("Application.Quit");
            aSair = true;
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, string> _valores;
        private static string Ficheiro => Path.Combine(Application.dataPath, "PlayerPrefs.txt");

        private static Dictionary<string, string> Valores()
        {
            if (_valores == null)
                _valores = File.Exists(Ficheiro)
                    ? File.ReadAllLines(Ficheiro).Where(l => l.Contains('=')).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1))
                    : new Dictionary<string, string>();
            return _valores;
        }

        private static void Gravar() => File.WriteAllLines(Ficheiro, _valores.Select(p => p.Key + "=" + p.Value));

        public static int GetInt(string key, int defaultValue = 0) => Valores().TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Valores().TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) { Valores()[key] = value.ToString(); Gravar(); }
        public static void SetString(string key, string value) { Valores()[key] = value; Gravar(); }
        public static void DeleteAll() { Valores().Clear(); Gravar(); }
    }
}
