/*
 * Stand-in for Unity's Animator: it holds its parameters and the state that Play sets; nothing is
 * drawn. StateMachineBehaviour is the base of the game's state scripts; a bool or trigger set
 * true moves the Animator on, so its behaviours are told OnStateExit.
 */
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string nome;
        public bool IsName(string name) => nome == name;
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        internal Dictionary<string, object> parametros = new Dictionary<string, object>();
        private string _estado = "";
        internal StateMachineBehaviour[] comportamentos = new StateMachineBehaviour[0];

        public void SetBool(string name, bool value)
        {
            parametros[name] = value;
            if (value)
                foreach (StateMachineBehaviour c in comportamentos)
                    c.OnStateExit(this, GetCurrentAnimatorStateInfo(0), 0);
        }
        public bool GetBool(string name) => parametros.TryGetValue(name, out object v) && v is bool b && b;
        public void SetTrigger(string name) => SetBool(name, true);
        public void SetInteger(string name, int value) => parametros[name] = value;
        public void SetFloat(string name, float value) => parametros[name] = value;
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) => _estado = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { nome = _estado };
    }
}
