/*
 * Stand-in for UnityEngine.Events: UnityEvent and UnityEvent<T> with runtime listeners and the calls
 * that the inspector wires by method name with one argument. Calls on destroyed objects are
 * skipped, as Unity does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>A call set in the inspector: a method of the target by name, with its one argument or none.</summary>
    [Serializable]
    public sealed class ChamadaPersistente
    {
        public Object alvo;
        public string metodo;
        public object argumento;
    }

    public abstract class UnityEventBase
    {
        private List<ChamadaPersistente> _persistentes = new List<ChamadaPersistente>();

        internal void AdPersistente(Object alvo, string metodo, object argumento = null) =>
            _persistentes.Add(new ChamadaPersistente { alvo = alvo, metodo = metodo, argumento = argumento });

        protected static bool Vivo(Delegate d) => !(d.Target is Object o) || o;

        protected void InvocarPersistentes(object[] dinamicos)
        {
            foreach (ChamadaPersistente c in _persistentes.ToList())
            {
                if (!c.alvo)
                    continue;
                object[] argumentos = c.argumento != null ? new[] { c.argumento } : dinamicos;
                MethodInfo metodo = Motor.Metodo(c.alvo.GetType(), c.metodo, argumentos.Length);
                if (metodo == null)
                    Registo.Erro("método " + c.metodo + " não existe em " + c.alvo.GetType().Name);
                else
                    Motor.Chamar(c.alvo, metodo, argumentos);
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] private List<UnityAction> _ouvintes = new List<UnityAction>();

        public void AddListener(UnityAction call) => _ouvintes.Add(call);
        public void RemoveListener(UnityAction call) => _ouvintes.Remove(call);

        public void Invoke()
        {
            InvocarPersistentes(new object[0]);
            foreach (UnityAction a in _ouvintes.ToList())
                if (Vivo(a))
                    a();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] private List<UnityAction<T0>> _ouvintes = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => _ouvintes.Add(call);

        public void Invoke(T0 arg0)
        {
            InvocarPersistentes(new object[] { arg0 });
            foreach (UnityAction<T0> a in _ouvintes.ToList())
                if (Vivo(a))
                    a(arg0);
        }
    }
}
