/*
 * Stand-in for the Unity player loop: Awake when an object is made or first activated, Start before
 * the first Update, FixedUpdate on 0.02 s steps, Update, LateUpdate and the coroutine waits, in
 * Unity's order. Registo writes one line for each thing a player would see or hear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Registo
    {
        public static void Escrever(string linha) => Console.Out.WriteLine(linha);
        public static void Erro(string linha) => Console.Error.WriteLine("erro: " + linha);
    }

    internal static class Motor
    {
        /// <summary>
        /// 50 frames a second, one FixedUpdate each: TesteSerial steps its axes in FixedUpdate and
        /// reads them in Update, so a frame without a FixedUpdate would see a one-step press twice.
        /// </summary>
        public const float DURACAO_QUADRO = 0.02f;

        /// <summary>Objects of the loaded scenes and DontDestroyOnLoad ones, in creation order.</summary>
        public static readonly List<GameObject> vivos = new List<GameObject>();
        public static readonly List<Coroutine> corrotinas = new List<Coroutine>();
        /// <summary>Above 0 while a scene or a copy is being put together: Awake and the log wait.</summary>
        public static int construcoes;
        /// <summary>Above 0 while a prefab asset is built: its objects never live.</summary>
        public static int modelos;
        public static int quadro;
        private static float _acumulado;
        private static readonly Dictionary<(Type, string, int), MethodInfo> _metodos = new Dictionary<(Type, string, int), MethodInfo>();

        public static MethodInfo Metodo(Type tipo, string nome, int nParametros)
        {
            if (_metodos.TryGetValue((tipo, nome, nParametros), out MethodInfo m))
                return m;
            for (Type t = tipo; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == nome && x.GetParameters().Length == nParametros);
            return _metodos[(tipo, nome, nParametros)] = m;
        }

        /// <summary>Runs a script method; an exception is reported and the game goes on, as in Unity.</summary>
        public static object Chamar(object alvo, MethodInfo metodo, object[] argumentos)
        {
            try { return metodo.Invoke(alvo, argumentos); }
            catch (TargetInvocationException e) { Registo.Erro(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + metodo.DeclaringType.Name + "." + metodo.Name + ")" + Environment.NewLine + e.InnerException.StackTrace); }
            return null;
        }

        internal static void Mensagem(MonoBehaviour m, string nome, params object[] argumentos)
        {
            MethodInfo metodo = Metodo(m.GetType(), nome, argumentos.Length);
            if (metodo != null)
                Chamar(m, metodo, argumentos);
        }

        public static void Acordar(GameObject g)
        {
            if (construcoes > 0 || modelos > 0 || g._destruido || !g.activeInHierarchy)
                return;
            foreach (MonoBehaviour m in g.GetComponents<MonoBehaviour>())
                Acordar(m);
            foreach (AudioSource fonte in g.GetComponents<AudioSource>())
                if (fonte.playOnAwake && !fonte.isPlaying)
                    fonte.Play();
            foreach (Transform filho in g.transform._filhos.ToList())
                Acordar(filho.gameObject);
        }

        public static void Acordar(MonoBehaviour m)
        {
            if (construcoes > 0 || modelos > 0 || m._acordado || m._destruido)
                return;
            m._acordado = true;
            // Only Awake is sent. Unity also calls OnEnable right after Awake and on each later
            // activation or enabling, and OnDisable when a script is disabled or deactivated; this
            // stub sends none of these.
            Mensagem(m, "Awake");
        }

        private static IEnumerable<MonoBehaviour> Ativos()
        {
            foreach (GameObject g in vivos.ToList())
                if (!g._destruido && g.activeInHierarchy)
                    foreach (MonoBehaviour m in g.GetComponents<MonoBehaviour>())
                        if (m.enabled && !m._destruido)
                            yield return m;
        }

        private static void Todos(string mensagem)
        {
            foreach (MonoBehaviour m in Ativos())
                if (m._iniciado && m.isActiveAndEnabled)
                    Mensagem(m, mensagem);
        }

        /// <summary>One frame of the player loop.</summary>
        public static void Quadro()
        {
            quadro++;
            Time.deltaTime = DURACAO_QUADRO;
            Time.time += DURACAO_QUADRO;
            List<MonoBehaviour> porIniciar;
            while ((porIniciar = Ativos().Where(m => !m._iniciado).ToList()).Count > 0)
                foreach (MonoBehaviour m in porIniciar)
                    if (!m._iniciado && m.isActiveAndEnabled)
                    {
                        m._iniciado = true;
                        Mensagem(m, "Start");
                    }
            for (_acumulado += DURACAO_QUADRO; _acumulado >= Time.fixedDeltaTime - 1e-6f; _acumulado -= Time.fixedDeltaTime)
            {
                Todos("FixedUpdate");
                Physics.VerificarGatilhos();
                Retomar(c => c.espera is WaitForFixedUpdate);
            }
            Todos("Update");
            Retomar(c => c.espera == null && c.quadro < quadro || (c.espera is WaitForSeconds || c.espera is WaitForSecondsRealtime) && Time.time >= c.ate - 1e-5f);
            Todos("LateUpdate");
            Retomar(c => c.espera is WaitForEndOfFrame);
            Input.FimDoQuadro();
            SceneManagement.SceneManager.CarregarPendentes();
        }

        public static Coroutine IniciarCorrotina(MonoBehaviour dono, IEnumerator rotina)
        {
            var c = new Coroutine { rotina = rotina, dono = dono };
            if (!dono.gameObject.activeInHierarchy)
            {
                Registo.Erro("Coroutine couldn't be started because the game object '" + dono.name + "' is inactive!");
                return c;
            }
            corrotinas.Add(c);
            Avancar(c);
            return c;
        }

        private static void Avancar(Coroutine c)
        {
            bool continua;
            try { continua = c.rotina.MoveNext(); }
            catch (Exception e)
            {
                Registo.Erro(e.GetType().Name + ": " + e.Message + " (corrotina de " + c.dono.GetType().Name + ")" + Environment.NewLine + e.StackTrace);
                continua = false;
            }
            if (!continua)
            {
                corrotinas.Remove(c);
                return;
            }
            c.espera = c.rotina.Current;
            c.quadro = quadro;
            c.ate = Time.time + (c.espera is WaitForSeconds s ? s.segundos : c.espera is WaitForSecondsRealtime r ? r.segundos : 0);
        }

        private static void Retomar(Func<Coroutine, bool> pronta)
        {
            foreach (Coroutine c in corrotinas.ToList())
                if (corrotinas.Contains(c) && !c.dono._destruido && pronta(c))
                    Avancar(c);
        }

        public static void PararCorrotinas(Component dono) => corrotinas.RemoveAll(c => c.dono == (object)dono);
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float segundos;
        public WaitForSeconds(float seconds) => segundos = seconds;
    }
    /// <summary>
    /// This stub times the realtime wait on Time.time, just like WaitForSeconds, whereas Unity
    /// counts it in unscaled real time.
    /// </summary>
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float segundos;
        public WaitForSecondsRealtime(float time) => segundos = time;
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
}

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Unity records this as a warning and logs "Null" for a null message. Here it goes to
        /// standard error with the "erro: " prefix, and a null message throws
        /// NullReferenceException from ToString.
        /// </summary>
        public static void LogWarning(object message) => Registo.Erro(message.ToString());
    }
}
