/*
 * Four states with implicit integer values in declared order: walk 0, die 1, attack 2, skill 3.
 */
using UnityEngine;
public enum ZombieStateType
{
    walk,
    die,
    attack,
    skill
}
