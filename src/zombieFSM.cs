/*
 * Drives one zombie through walk, attack, skill and die states. Awake builds the state table from
 * the Animator, zombiecontroller and Collider2D on the same object, then starts in walk.
 * SwitchState wraps the base switch with two side effects: entering die turns the collider off,
 * and entering skill destroys every collider on the "子弹" layer within 70 units of the zombie.
 */
using UnityEngine;

public class zombieFSM : StateMachine
{
    Animator animator;
    zombiecontroller zombie;
    private bool attackwalk;
    private bool attackdie;
    private Collider2D zombieCollider;
    private IState currentState; // 引用状态机中的当前状态

    void Awake()
    {
        animator = GetComponent<Animator>();
        zombie = GetComponent<zombiecontroller>();
        zombieCollider = GetComponent<Collider2D>();

        // Every state keeps the components fetched just above, so the zombiecontroller must
        // already be on this object when Awake runs.
        stateTable.Add(ZombieStateType.walk, new zombiewalkstate(animator, this, zombie, "walk"));
        stateTable.Add(ZombieStateType.attack, new zombieattackstate(animator, this, zombie, "attack", Vector2.left));
        stateTable.Add(ZombieStateType.skill, new zombieskillstate(animator, this, zombie, "skill", Vector2.left));
        stateTable.Add(ZombieStateType.die, new zombiediestate(animator, this, zombie, "die"));
        SwitchState(ZombieStateType.walk);
    }

    public void SwitchState(ZombieStateType state, float time = 0)
    {
        base.SwitchState(state);

        // 如果进入 die 状态，禁用碰撞器
        if (state == ZombieStateType.die)
        {
            zombieCollider.enabled = false; // 禁用碰撞体
        }

        if (state == ZombieStateType.skill)
        {
            CheckAndDestroyBullets();
        }
    }
    private void CheckAndDestroyBullets()
    {
        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, 70f, LayerMask.GetMask("子弹"));
        foreach (Collider2D collider in colliders)
        {
            Destroy(collider.gameObject);
        }
    }
}
