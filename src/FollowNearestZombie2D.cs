/*
 * Grows an object from zero to 15 times unit scale, then pins it onto the nearest collider on
 * zombieLayer within checkDistance. It searches again whenever its target is gone or inactive. It
 * destroys itself when the search leaves it with no usable target.
 */
using UnityEngine;

public class FollowNearestZombie2D : MonoBehaviour
{
    public LayerMask zombieLayer;
    public float checkDistance = 50f;
    public float scaleUpDuration = 0.5f;
    private bool isScalingUp = true;
    private float elapsedTime = 0f;
    private Vector3 targetScale;
    private bool isScalingDown = false;

    private Transform targetZombie;

    void Start()
    {
        // Starting at zero scale lets Update grow it toward a target of 15 on every axis.
        transform.localScale = Vector3.zero;
        targetScale = Vector3.one * 15f;
    }

    void Update()
    {
        if (isScalingUp)
        {
            elapsedTime += Time.deltaTime;
            // t is the elapsed fraction of scaleUpDuration, so 0.25 s into 0.5 s gives half size.
            // Once t reaches 1, growth stops and later frames skip this block.
            float t = elapsedTime / scaleUpDuration;
            transform.localScale = Vector3.Lerp(Vector3.zero, targetScale, t);
            if (t >= 1)
            {
                isScalingUp = false;
                elapsedTime = 0f;
            }
        }

        // A search runs only when there is no target or it is inactive, so the object stays on one
        // zombie instead of switching every frame.
        if (targetZombie == null || !targetZombie.gameObject.activeInHierarchy)
        {
            Collider2D[] zombies = Physics2D.OverlapCircleAll(transform.position, checkDistance, zombieLayer);
            // Starting from infinity means the first collider found always becomes the candidate,
            // and each closer one replaces it.
            float nearestDistance = Mathf.Infinity;

            foreach (var zombie in zombies)
            {
                float distance = Vector2.Distance(transform.position, zombie.transform.position);
                if (distance < nearestDistance)
                {
                    nearestDistance = distance;
                    targetZombie = zombie.transform;
                }
            }
            if (targetZombie == null)
            {
                Destroy(gameObject);
            }
        }

        if (targetZombie != null && !isScalingDown)
        {
            // Snapping to the target position every frame makes the object ride along on the
            // zombie.
            transform.position = targetZombie.position;
            Vector2 direction = targetZombie.position - transform.position;
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.Euler(0, 0, angle);
        }

        // 检查目标是否仍然可用（未被销毁）
        if (targetZombie != null && !targetZombie.gameObject.activeInHierarchy)
        {
            // 目标僵尸已被销毁
            Destroy(gameObject); // 销毁追踪者自身
        }
    }
}
