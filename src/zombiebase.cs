/*
 * Base for zombies, holding movement, attack and HP values that other scripts change directly or
 * through these helpers: fixed HP gains and losses, speed scaling and a 10-unit push along world
 * +X.
 */
using UnityEngine;

public abstract class zombiebase : MonoBehaviour
{
    [SerializeField]
    public float stepSpeed;
    [SerializeField]
    protected float stepTime;
    [SerializeField]
    public float stepSpeed1;
    [SerializeField]
    protected float stepTime1;
    [SerializeField]
    protected float AttackArea;
    [SerializeField]
    protected float AttackDamage;
    public float totalHP;
    public float deadLimit;

    public void IncreaseSpeed(float multiplier)
    {
        stepSpeed *= multiplier;
    }

    public void IncreaseHP()
    {
        totalHP += 50;
    }
    public void fire()
    {
        totalHP -= 40;
    }
    public void fire1()
    {
        totalHP -= 10;
    }
    public void IncreaseHP1()
    {
        totalHP += 300;
    }

    public void ResetSpeed()
    {
        // Halves stepSpeed, which undoes IncreaseSpeed only when its multiplier was 2.
        stepSpeed /= 2;
    }
    public void 击退()
    {
        transform.Translate(10f, 0, 0, Space.World);

    }
}
