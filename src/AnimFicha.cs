/*
 * Clears the Esq and Dir bools on leaving a state, so each slide plays once.
 */
using UnityEngine;

public class AnimFicha : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        animator.SetBool("Esq", false);
        animator.SetBool("Dir", false);
    }
}
