/*
 * Stand-in for UnityEngine.SceneManagement: scenes in build order, each put together by the host,
 * LoadSceneAsync by name or build index (done at the end of the frame), GetActiveScene and
 * sceneLoaded. A load drops the objects of the old scene except DontDestroyOnLoad ones, wakes the
 * new ones, then tells the sceneLoaded handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        private static readonly List<(string nome, Action construir)> _cenas = new List<(string, Action)>();
        private static readonly List<(int indice, AsyncOperation operacao)> _pendentes = new List<(int, AsyncOperation)>();
        private static Scene _ativa = new Scene { name = "", buildIndex = -1 };

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => _ativa;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            int indice = _cenas.FindIndex(c => c.nome == sceneName);
            if (indice < 0)
            {
                Registo.Erro("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            return LoadSceneAsync(indice);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= _cenas.Count)
            {
                Registo.Erro("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var operacao = new AsyncOperation();
            _pendentes.Add((sceneBuildIndex, operacao));
            return operacao;
        }

        internal static void RegistarCena(string nome, Action construir) => _cenas.Add((nome, construir));

        internal static void CarregarPendentes()
        {
            while (_pendentes.Count > 0)
            {
                var (indice, operacao) = _pendentes[0];
                _pendentes.RemoveAt(0);
                Carregar(indice);
                operacao.isDone = true;
            }
        }

        internal static void Carregar(int indice)
        {
            foreach (GameObject g in Motor.vivos.ToList())
                if (!g._destruido && !g.transform.root.gameObject._permanente)
                    g.Destruir();
            _ativa = new Scene { name = _cenas[indice].nome, buildIndex = indice };
            var antes = new HashSet<GameObject>(Motor.vivos);
            Motor.construcoes++;
            try { _cenas[indice].construir(); }
            finally { Motor.construcoes--; }
            Registo.Escrever("cena carregada: " + _ativa.name);
            foreach (GameObject g in Motor.vivos.Where(g => !antes.Contains(g) && g.transform.parent == null).ToList())
                Motor.Acordar(g);
            sceneLoaded?.Invoke(_ativa, LoadSceneMode.Single);
        }
    }
}
