/*
 * Base for the zombie states. It holds the Animator, the owning zombieFSM and the
 * zombiecontroller, and LogicUpdate adds frame time to timer. timer is not reset on entry, so it
 * totals every visit to that state object.
 */
using UnityEngine;

public class zombiestates : IState
{
    protected Animator animator;
    protected zombieFSM stateMachine;
    protected zombiecontroller zombie;
    protected float timer; // 计时器


    public zombiestates(Animator animator, zombieFSM stateMachine, zombiecontroller zombie)
    {
        this.animator = animator;
        this.stateMachine = stateMachine;
        this.zombie = zombie;
    }

    public virtual void LogicUpdate()
    {
        timer += Time.deltaTime; // 累加计时器
    }

    public virtual void OnEnter()
    {

    }

    public virtual void OnExit()
    {

    }

    public virtual void PhysicsUpdate()
    {

    }

}
