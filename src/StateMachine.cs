/*
 * Runs the current state's LogicUpdate every frame and its PhysicsUpdate every physics step.
 * SwitchState calls OnExit on the old state, then OnEnter on the state registered in stateTable.
 */
using System.Collections.Generic;
using UnityEngine;

public class StateMachine : MonoBehaviour
{
    protected Dictionary<ZombieStateType, IState> stateTable = new();
    IState currState;

    private void Update()
    {
        if (currState != null)
        {
            currState.LogicUpdate();
        }
    }

    private void FixedUpdate()
    {
        if (currState != null)
        {
            currState.PhysicsUpdate();
        }
    }

    public void SwitchState(ZombieStateType type)
    {
        if (currState != null)
        {
            currState.OnExit();
        }
        currState = stateTable[type];
        currState.OnEnter();
    }
}
