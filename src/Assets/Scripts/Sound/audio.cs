/*
 * Plays clip at the animator's position each time the owning state is entered.
 */
using UnityEngine;
using UnityEngine.Profiling;

public class audio : StateMachineBehaviour
{
    public AudioClip clip;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        AudioSource.PlayClipAtPoint(clip, animator.transform.position);
    }
}
