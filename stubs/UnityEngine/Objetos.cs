/*
 * Stand-in for Unity's object model: Object (names, Instantiate, Destroy, FindObjectOfType, the
 * destroyed-equals-null comparison), GameObject with its components and active state, Component,
 * Behaviour and MonoBehaviour (coroutines, OnDestroy once awake). Instantiate deep-copies a
 * hierarchy with the serialized fields of its components and remaps references inside the copy, as
 * Unity does with prefabs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class Object
    {
        [NonSerialized] private string _nome = "";
        [NonSerialized] internal bool _destruido;

        public virtual string name { get => _nome; set => _nome = value; }

        public override string ToString() => name;
        public override bool Equals(object outro) => ReferenceEquals(this, outro);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        private static bool Nulo(Object o) => o is null || o._destruido;
        public static bool operator ==(Object a, Object b) => Nulo(a) ? Nulo(b) : !Nulo(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Nulo(o);

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // Anything that is not a GameObject is cast to Component, so a ScriptableObject throws
            // InvalidCastException and null throws NullReferenceException. Unity clones
            // ScriptableObjects and rejects null with an ArgumentException.
            GameObject raiz = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            var mapa = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copia;
            Motor.construcoes++;
            try
            {
                copia = CopiarHierarquia(raiz, mapa);
                copia.name = raiz.name + "(Clone)";
                foreach (var par in mapa.ToList())
                    if (par.Key is Component c)
                        CopiarCampos(c, (Component)par.Value, mapa);
                copia.transform.SetParent(parent, false);
            }
            finally { Motor.construcoes--; }
            Motor.Acordar(copia);
            return (T)mapa[original];
        }

        private static GameObject CopiarHierarquia(GameObject origem, Dictionary<Object, Object> mapa)
        {
            var copia = new GameObject(origem.name, origem.transform.GetType()) { layer = origem.layer, tag = origem.tag };
            copia._ativo = origem._ativo;
            mapa[origem] = copia;
            mapa[origem.transform] = copia.transform;
            foreach (Component c in origem._componentes)
                if (!(c is Transform))
                    mapa[c] = copia.AddComponent(c.GetType());
            foreach (Transform filho in origem.transform._filhos)
                CopiarHierarquia(filho.gameObject, mapa).transform.SetParent(copia.transform, false);
            return copia;
        }

        private static readonly object Ignorar = new object();

        private static void CopiarCampos(object origem, object destino, Dictionary<Object, Object> mapa)
        {
            for (Type t = origem.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool doMotor = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly && !doMotor)
                        continue;
                    if (!doMotor && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                        continue;
                    object valor = Copiar(f.GetValue(origem), mapa, doMotor);
                    if (valor != Ignorar)
                        f.SetValue(destino, valor);
                }
            }
        }

        /// <summary>
        /// Copies one serialized value: references to objects inside the copied hierarchy point at
        /// their copies, others stay; lists, arrays and serializable classes are copied deeply.
        /// </summary>
        private static object Copiar(object valor, Dictionary<Object, Object> mapa, bool doMotor)
        {
            if (valor == null || valor is string || valor.GetType().IsPrimitive || valor.GetType().IsEnum)
                return valor;
            if (valor is Object o)
                return mapa.TryGetValue(o, out Object copia) ? copia : o;
            if (valor is Delegate)
                return Ignorar;
            Type t = valor.GetType();
            if (valor is Array a)
            {
                Array nova = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    nova.SetValue(Copiar(a.GetValue(i), mapa, doMotor) is var e && e == Ignorar ? null : e, i);
                return nova;
            }
            // Dictionaries are copied entry by entry here. Unity does not serialize Dictionary
            // fields, so in Unity a clone keeps whatever its own field initializer or constructor
            // set.
            if (valor is IDictionary dic && t.IsGenericType)
            {
                IDictionary nova = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dic)
                    nova[e.Key] = Copiar(e.Value, mapa, doMotor);
                return nova;
            }
            if (valor is IList lista && t.IsGenericType)
            {
                IList nova = (IList)Activator.CreateInstance(t);
                foreach (object e in lista)
                    nova.Add(Copiar(e, mapa, doMotor) is var c && c == Ignorar ? null : c);
                return nova;
            }
            bool serializavel = t.IsValueType || t.IsSerializable || t.Assembly == typeof(Object).Assembly;
            if (!serializavel || t.Namespace != null && t.Namespace.StartsWith("System"))
                return doMotor ? valor : Ignorar;
            object novo = t.IsValueType ? valor : RuntimeHelpers.GetUninitializedObject(t);
            CopiarTodos(valor, novo, mapa);
            return novo;
        }

        private static void CopiarTodos(object origem, object destino, Dictionary<Object, Object> mapa)
        {
            for (Type t = origem.GetType(); t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object valor = f.IsNotSerialized ? null : Copiar(f.GetValue(origem), mapa, true);
                    if (valor == null && f.IsNotSerialized && f.FieldType.GetConstructor(Type.EmptyTypes) != null)
                        valor = Activator.CreateInstance(f.FieldType);
                    if (valor != Ignorar)
                        f.SetValue(destino, valor);
                }
        }

        /// <summary>
        /// Destruction takes effect at once, so the object already equals null on the next line;
        /// Unity delays it until after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!obj)
                return;
            // A Transform, or any Object that is neither a GameObject nor another component, falls
            // to the last branch and is only marked destroyed. Unity refuses to destroy a
            // Transform and logs an error.
            if (obj is GameObject g)
                g.Destruir();
            else if (obj is Component c && !(c is Transform))
            {
                c.gameObject._componentes.Remove(c);
                c.Destruir();
            }
            else
                obj._destruido = true;
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject g = obj as GameObject ?? (obj as Component)?.gameObject;
            if (g)
                g.transform.root.gameObject._permanente = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject g in Motor.vivos.ToList())
                if (g.activeInHierarchy)
                    foreach (Component c in g._componentes)
                        if (c is T t)
                            return t;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> _componentes = new List<Component>();
        [NonSerialized] internal bool _ativo = true;
        [NonSerialized] internal bool _permanente;
        [NonSerialized] private Transform _transform;
        public int layer;
        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when the tag is not defined in the
        /// project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Type tipoTransform = components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            _transform = (Transform)AdicionarComponente(tipoTransform, false);
            if (Motor.modelos == 0)
                Motor.vivos.Add(this);
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t))
                    AddComponent(t);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public bool activeSelf => _ativo;
        public bool activeInHierarchy => _ativo && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_ativo == value)
                return;
            _ativo = value;
            if (Motor.modelos > 0 || _destruido)
                return;
            if (Motor.construcoes == 0)
                Registo.Escrever((value ? "mostrar: " : "ocultar: ") + name);
            if (value)
                Motor.Acordar(this);
            else
                foreach (MonoBehaviour m in GetComponentsInChildren<MonoBehaviour>(true))
                    Motor.PararCorrotinas(m);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type tipo) => AdicionarComponente(tipo, true);

        private Component AdicionarComponente(Type tipo, bool acordar)
        {
            var c = (Component)Activator.CreateInstance(tipo, true);
            c._objeto = this;
            _componentes.Add(c);
            if (acordar && c is MonoBehaviour m && activeInHierarchy)
                Motor.Acordar(m);
            return c;
        }

        public T GetComponent<T>() => _componentes.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type tipo) => _componentes.FirstOrDefault(tipo.IsInstanceOfType);
        public T[] GetComponents<T>() => _componentes.OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var lista = new List<T>();
            Recolher(this, lista, includeInactive);
            return lista.ToArray();
        }

        private static void Recolher<T>(GameObject g, List<T> lista, bool inativos)
        {
            if (!inativos && !g.activeInHierarchy)
                return;
            lista.AddRange(g._componentes.OfType<T>());
            foreach (Transform filho in g._transform._filhos)
                Recolher(filho.gameObject, lista, inativos);
        }

        /// <summary>
        /// Calls the named method, of any visibility, on every MonoBehaviour of this object.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool recebido = false;
            foreach (MonoBehaviour m in GetComponents<MonoBehaviour>())
            {
                // Only a method with exactly the argument count is found, so with a value a
                // zero-parameter receiver is skipped. Unity also calls a receiver that declares no
                // parameters.
                MethodInfo metodo = Motor.Metodo(m.GetType(), methodName, value == null ? 0 : 1);
                if (metodo == null)
                    continue;
                recebido = true;
                Motor.Chamar(m, metodo, value == null ? null : new[] { value });
            }
            if (!recebido)
                Registo.Erro("SendMessage " + methodName + " has no receiver!");
        }

        internal void Destruir()
        {
            foreach (Transform filho in _transform._filhos.ToList())
                filho.gameObject.Destruir();
            _transform.parent?._filhos.Remove(_transform);
            _destruido = true;
            foreach (Component c in _componentes)
                c.Destruir();
            Motor.vivos.Remove(this);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject _objeto;

        public GameObject gameObject => _objeto;
        public Transform transform => _objeto.transform;

        /// <summary>Marks it destroyed, stops its coroutines and tells a script that has woken OnDestroy.</summary>
        internal void Destruir()
        {
            _destruido = true;
            Motor.PararCorrotinas(this);
            if (this is MonoBehaviour m && m._acordado)
                Motor.Mensagem(m, "OnDestroy");
        }
        public override string name { get => _objeto.name; set => _objeto.name = value; }
        public string tag { get => _objeto.tag; set => _objeto.tag = value; }

        public T GetComponent<T>() => _objeto.GetComponent<T>();
        public T[] GetComponents<T>() => _objeto.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => _objeto.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _objeto.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null) => _objeto.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field here, so changing it sends no OnEnable or OnDisable, unlike
        /// Unity's enabled property.
        /// </summary>
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public sealed class Coroutine
    {
        internal IEnumerator rotina;
        internal MonoBehaviour dono;
        internal object espera;
        internal float ate;
        internal int quadro;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool _acordado, _iniciado;

        public Coroutine StartCoroutine(IEnumerator routine) => Motor.IniciarCorrotina(this, routine);
        public void StopCoroutine(IEnumerator routine) => Motor.corrotinas.RemoveAll(c => c.rotina == routine);
        public void StopCoroutine(Coroutine routine) => Motor.corrotinas.Remove(routine);
        public void StopAllCoroutines() => Motor.PararCorrotinas(this);
    }

    public class ScriptableObject : Object { }
}
