/*
 * Wraps the character's Animator. A running flag mirrors the IsRunning parameter so that idle and
 * run calls made every frame only touch the Animator on a change. Punches fire a trigger.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class CharacterAnimatorController : MonoBehaviour
{
    public const string k_Idle = "Idle";
    public const string k_Run = "Drunk Run Forward";
    public const string k_Punch = "Right Hook";
    private const string k_IsRunningBool = "IsRunning";

    private bool isRunning;
    
    [SerializeField] private Animator animator;

    public void PlayIdle()
    {
        // Returns early when the character is already idle, so the bool is written only when the
        // state flips.
        if(!isRunning)
            return;
        
        isRunning = false;
        animator.SetBool(k_IsRunningBool, isRunning);
    }

    public void PlayRun()
    {
        if(isRunning)
            return;

        isRunning = true;
        animator.SetBool(k_IsRunningBool, isRunning);
    }

    public void PlayPunch()
    {
        animator.SetTrigger("Punch");
    }
}
