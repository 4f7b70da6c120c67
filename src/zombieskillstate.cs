/*
 * Skill state, entered from walk when a bullet is in range. Each frame it casts left over
 * zombieAttackArea for plants and bullets. A plant switches it to attack, and HP at or below
 * deadLimit switches it to die. It returns to walk only after 0.75 s with neither a plant nor a
 * bullet in range; every bullet it sees resets that wait.
 */
using UnityEngine;

public class zombieskillstate : zombiestates
{
    int animationHash;

    Animator anim;

    private Vector2 attackDirection; // 用于存储攻击方向

    private float delayTimer = 0;

    public zombieskillstate(Animator animator, zombieFSM stateMachine, zombiecontroller zombie, string animationName, Vector2 direction) : base(animator, stateMachine, zombie)
    {
        animationHash = Animator.StringToHash(animationName);
        attackDirection = direction; // 初始化方向
    }
    public override void OnEnter()
    {
        animator.Play(animationHash);
        delayTimer = 0.75f;
    }

    public override void LogicUpdate()
    {
        base.LogicUpdate();
        RaycastHit2D plantPoint = GameManager.Instance.GetRay(zombie.zombiePos, Vector2.left, zombie.zombieAttackArea, zombie.plantLayer);
        RaycastHit2D bulletpoint = GameManager.Instance.GetRay(zombie.zombiePos, Vector2.left, zombie.zombieAttackArea, zombie.bulletLayer);
        // The switch to attack does not return, so the die check below can still override it in
        // the same frame.
        if (plantPoint)
        {
            stateMachine.SwitchState(ZombieStateType.attack);
        }
        if (zombie.totalHP <= zombie.deadLimit)
        {
            stateMachine.SwitchState(ZombieStateType.die);
        }
        else if (bulletpoint)
        {
            delayTimer = 0.75f;
        }
        else if (!bulletpoint & !plantPoint)
        {
            delayTimer -= Time.deltaTime;
            if (delayTimer <= 0)
            {
                stateMachine.SwitchState(ZombieStateType.walk);
            }
        }
    }
}
