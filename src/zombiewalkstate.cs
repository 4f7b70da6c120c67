/*
 * Walk state. If HP is at or below deadLimit it switches to die. Otherwise it casts left each
 * frame for plants and bullets within zombieAttackArea. It picks attack when a plant is in range,
 * skill when only a bullet is, and walk again when neither is.
 */
using UnityEngine;

public class zombiewalkstate : zombiestates
{
    int animationHash;

    public zombiewalkstate(Animator animator, zombieFSM stateMachine, zombiecontroller zombie, string animationName) : base(animator, stateMachine, zombie)
    {
        this.stateMachine = stateMachine;
        animationHash = Animator.StringToHash(animationName);
    }

    public override void OnEnter()
    {
        animator.Play(animationHash);
    }

    public override void LogicUpdate()
    {
        base.LogicUpdate();


        if (zombie.totalHP <= zombie.deadLimit)
        {
            stateMachine.SwitchState(ZombieStateType.die);
        }
        else
        {
            RaycastHit2D plantPoint = GameManager.Instance.GetRay(zombie.zombiePos, Vector2.left, zombie.zombieAttackArea, zombie.plantLayer);
            RaycastHit2D bulletpoint = GameManager.Instance.GetRay(zombie.zombiePos, Vector2.left, zombie.zombieAttackArea, zombie.bulletLayer);

            // A plant takes priority: the bullet branch needs no plant in range, so a plant and a
            // bullet together lead only to attack.
            if (plantPoint)
            {
                stateMachine.SwitchState(ZombieStateType.attack);
            }
            if (bulletpoint&!plantPoint)
            {
                stateMachine.SwitchState(ZombieStateType.skill);
            }
            else if (!bulletpoint & !plantPoint)
            {
                stateMachine.SwitchState(ZombieStateType.walk);
            }
        }
    }
}
