/*
 * Base for plants with attack settings and HP; it reports death at HP of 0 or less. On destruction
 * it hands its grid position and plantName back to GameManager.ReleasePoint, so SetPosition must
 * be called after placement.
 */
using UnityEngine;

public abstract class plantbase : MonoBehaviour
{
    [SerializeField]
    protected float AttackArea;
    [SerializeField]
    protected LayerMask zombieLayer;
    [SerializeField]
    protected LayerMask umbrellaLayer;
    protected float totalHP;
    protected float attackCD;
    protected bool canAttack;
    protected string plantName;

    Vector2 gridPosition;


    public abstract void BeAttack(float damage);
    public bool IsDead()
    {
        return totalHP <= 0;
    }

    public void SetPosition(Vector2 position)
    {
        gridPosition = position;
    }

    private void OnDestroy()
    {
        GameManager.Instance.ReleasePoint(gridPosition, plantName);
    }
}
