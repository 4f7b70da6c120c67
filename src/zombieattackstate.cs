/*
 * Attack state of the zombie state machine. It plays its animation on entry, and each tick it
 * casts a ray on the plant layer from the zombie along attackDirection for zombieAttackArea.
 */
using UnityEngine;


public class zombieattackstate : zombiestates
{
    int animationHash;
    Animator anim;
    private Vector2 attackDirection;

    public zombieattackstate(Animator animator, zombieFSM stateMachine, zombiecontroller zombie, string animationName, Vector2 direction)
        : base(animator, stateMachine, zombie)
    {
        // Hashed once, so OnEnter needs no string lookup.
        animationHash = Animator.StringToHash(animationName);
        attackDirection = direction;
    }

    public override void OnEnter()
    {
        animator.Play(animationHash);
    }
    public override void LogicUpdate()
    {
        base.LogicUpdate();

        RaycastHit2D hit = GameManager.Instance.GetRay(zombie.zombiePos, attackDirection, zombie.zombieAttackArea, zombie.plantLayer);

        // Checked before the ray result, so a dead zombie goes to die even with a plant in front
        // of it.
        if (zombie.totalHP <= zombie.deadLimit)
        {
            stateMachine.SwitchState(ZombieStateType.die);
            return;
        }
        if (!hit)
        {
            stateMachine.SwitchState(ZombieStateType.walk);
        }
    }

}
