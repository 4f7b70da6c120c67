/*
 * A bullet that flies right at bulletSpeed with its circle collider off. It turns the collider on
 * once any object tagged zombie, 冰车 or 树人 comes within detectionRadius. A trigger contact with a
 * zombie-tagged object then calls HitZombie. That coroutine plays a sound, waits 0.05 seconds and
 * spawns a scaled explosion effect before destroying the bullet, and isHit stops the sequence from
 * running twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PeaBullet6 : BulletBase
{
    private Rigidbody2D rb;
    [SerializeField] private float bulletSpeed; 
    [SerializeField] private GameObject afterHitPrefab;
    [SerializeField] private float yOffset = 10f;
    [SerializeField] private float overallScale = 20f;
    [SerializeField] private float destroyTime = 0.8f;
    [SerializeField] private float detectionRadius = 50f; // 范围检测的半径
    private CircleCollider2D circleCollider; 

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        circleCollider = GetComponent<CircleCollider2D>(); // 获取CircleCollider2D组件

        if (circleCollider != null)
        {
            circleCollider.enabled = false; // 初始化时禁用碰撞体
        }
    }

    void FixedUpdate()
    {
        if (!isHit)
        {
            // Velocity is reapplied every physics step until a hit, so other forces never bend the
            // path.
            rb.velocity = new Vector2(bulletSpeed, 0f);
        }

        // 检查CircleCollider2D的启用状态
        if (circleCollider != null && !circleCollider.enabled)
        {
            // 检测范围内是否有僵尸
            Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, detectionRadius);
            // The scan only runs while the collider is off, and nothing here turns it off again
            // once it is on.
            foreach (Collider2D collider in colliders)
            {
                if (collider.CompareTag("zombie") || collider.CompareTag("冰车") || collider.CompareTag("树人"))
                {
                    circleCollider.enabled = true; // 一旦检测到僵尸，立刻启用CircleCollider2D
                    break;
                }
            }
        }

        if (transform.position.x >= 1050)
        {
            Destroy(gameObject);
        }
    }

        private void OnTriggerEnter2D(Collider2D other)
    {
        // Only the zombie tag causes a hit here, although the proximity scan also reacts to 冰车 and
        // 树人.
        if (other.CompareTag("zombie"))
        {
            HitZombie();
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
        AudioManager.Instance.PlayBombSound1();
        yield return new WaitForSeconds(0.05f);

        if (rb != null)
        {
            rb.bodyType = RigidbodyType2D.Static;
        }

        GameObject explosionEffect = Instantiate(afterHitPrefab, new Vector3(transform.position.x, transform.position.y + yOffset, transform.position.z), Quaternion.identity);
        // With the default overallScale of 20, the effect scale is about 3.33.
        explosionEffect.transform.localScale = Vector3.one * (overallScale/6);
        Destroy(explosionEffect, destroyTime);
        Destroy(gameObject);
    }
}
