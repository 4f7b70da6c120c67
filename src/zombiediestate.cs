/*
 * Die state. On entry it plays the die animation, shows the Head child, detaches that child's own
 * children and starts the head fade. Once the inherited timer passes one second, it starts the
 * body fade, which destroys the zombie.
 */
using UnityEngine;

public class zombiediestate : zombiestates
{
    int animationHash;
    private bool hasStartedBodyFade;

    public zombiediestate(Animator animator, zombieFSM stateMachine, zombiecontroller zombie, string animationName) : base(animator, stateMachine, zombie)
    {
        animationHash = Animator.StringToHash(animationName);
    }

    public override void OnEnter()
    {
        animator.Play(animationHash);
        var head = zombie.transform.Find("Head").gameObject;
        head.SetActive(true);
        head.transform.DetachChildren();
        zombie.DestroyHead();
    }

    public override void LogicUpdate()
    {
        base.LogicUpdate();
        // hasStartedBodyFade makes the body fade start once, about a second into the state.
        if (timer > 1f && !hasStartedBodyFade)
        {
            zombie.DestroyBody();
            hasStartedBodyFade = true;
        }


    }
}
