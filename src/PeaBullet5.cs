/*
 * A bullet that Fire launches with a given velocity. Physics then carries it, and it explodes once
 * it falls 70 units below the height it had in Awake, or when HitZombie is called. While the
 * bullet is at or above that starting height, Update keeps its collider off. Both explosion paths
 * meet in DelayedHitZombie, and the shared isHit flag lets that coroutine run only once before the
 * bullet and its effect are destroyed.
 */
using System.Collections;
using UnityEngine;


public class PeaBullet5 : BulletBase
{
    [SerializeField] private float bulletSpeed;
    [SerializeField] private float bulletArcHeight;
    [SerializeField] private GameObject afterHitPrefab;
    [SerializeField] private float yOffset = 10f;
    [SerializeField] private float overallScale = 150f;
    [SerializeField] private float destroyTime = 0.8f;

    /// <summary>
    /// Recorded in Awake before any movement. Both the collider rule in Update and the 70-unit
    /// explosion threshold in FixedUpdate are measured from this value.
    /// </summary>
    private float initialYPosition;
    private Rigidbody2D rb;
    private Collider2D bulletCollider; 
    private float collisionDisableTime = 0.2f; 
    private float collisionDisableTimer; // 碰撞禁用计时器

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        bulletCollider = GetComponent<Collider2D>(); 

        initialYPosition = transform.position.y;
    }

    /// <summary>
    /// Sets the velocity directly and does not use bulletSpeed. It also switches the collider off
    /// at once, so the bullet cannot touch anything before the next Update decides the collider
    /// state.
    /// </summary>
    public void Fire(Vector3 targetPosition, Vector2 initialVelocity)
    {
        
        if (rb != null)
        {
            rb.velocity = initialVelocity;

            // 设置碰撞禁用计时器
            {
                collisionDisableTimer = collisionDisableTime;
                bulletCollider.enabled = false; // 立即禁用碰撞
            }
        }
    }

    private Vector2 CalculateBulletVelocity(Vector3 start, Vector3 target, float height)
    {
        float displacementX = target.x - start.x;
        float displacementY = target.y - start.y;

        float initialVelocityX = displacementX / Mathf.Sqrt(2 * displacementX * Mathf.Abs(height) / Physics.gravity.y);
        // Vertical speed is sqrt(2·|height|·gravity.y), and it is negated when the target is
        // higher than the start.
        float initialVelocityY = Mathf.Sqrt(2 * Mathf.Abs(height) * Physics.gravity.y);
        if (displacementY > 0) 
        {
            initialVelocityY = -initialVelocityY;
        }

        return new Vector2(initialVelocityX, initialVelocityY);
    }

    private void Update()
    {
        // 更新碰撞禁用计时器
        if (collisionDisableTimer > 0)
        {
            collisionDisableTimer -= Time.deltaTime;
            bulletCollider.enabled = false;
        }
        else
        {
            bulletCollider.enabled = true;
        }

        // This check runs after the timer branch, so the height comparison sets the final collider
        // state each frame: off at or above the spawn height, on below it.
        if (transform.position.y < initialYPosition)
        {
            bulletCollider.enabled = true;
        }
        else
        {
            bulletCollider.enabled = false;
        }
    }


    private void FixedUpdate()
    {
        // A bullet that passes x = 1050 is removed without exploding.
        if (transform.position.x >= 1050)
        {
            Destroy(gameObject);
        }

        // Once 70 units below the spawn height the explosion starts; isHit lets it run only once
        // in the steps before the object is destroyed.
        if (transform.position.y <= initialYPosition - 70)
        {
            StartCoroutine(DelayedHitZombie());
        }
    }

    public override void HitZombie()
    {
        StartCoroutine(DelayedHitZombie());
    }

    IEnumerator DelayedHitZombie()
    {
        if (isHit) yield break;
        isHit = true;
        AudioManager.Instance.PlayBombSound();
        // The explosion follows the sound by 0.01 seconds.
        yield return new WaitForSeconds(0.01f);

        if (rb != null)
        {
            rb.bodyType = RigidbodyType2D.Static;
        }

        GameObject explosionEffect = Instantiate(afterHitPrefab, new Vector3(transform.position.x, transform.position.y + yOffset, transform.position.z), Quaternion.identity);
        // With the default overallScale of 150, the effect gets a uniform scale of 25.
        explosionEffect.transform.localScale = Vector3.one * (overallScale/6);
        Destroy(explosionEffect, destroyTime);
        Destroy(gameObject);
    }
}
