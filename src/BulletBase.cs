/*
 * Base for projectiles: it holds the hitDamage that hit handlers such as BOSSHP read, requires
 * HitZombie, and in Awake copies sortingOrder onto any SpriteRenderer.
 */
using UnityEngine;

public abstract class BulletBase : MonoBehaviour
{
    protected bool isHit;
    public float hitDamage;
    public int sortingOrder;

    public abstract void HitZombie();

    protected virtual void Awake()
    {
        SetSortingOrder(sortingOrder);
    }

    private void SetSortingOrder(int order)
    {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            spriteRenderer.sortingOrder = order;
        }
    }
}
