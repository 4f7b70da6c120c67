/*
 * A bullet that Awake sends right at bulletSpeed, with its collider off for the first 0.5 seconds.
 * After that, a trigger contact with a zombie, zombie1, zombie2 or 冰车 tag plays a sound and calls
 * HitZombie, which spawns a break effect and destroys the bullet. FixedUpdate removes the bullet
 * once it leaves the box from x −1150 to 1050 and y −600 to 600.
 */
using UnityEngine;

public class 喷泉豌豆 : BulletBase
{
    private Rigidbody2D rb;
    private Collider2D col;
    [SerializeField] private float bulletSpeed;
    [SerializeField] private GameObject afterHitPrefab;
    [SerializeField] private float yOffset = 10f;
    [SerializeField] private float overallScale=150f;
    [SerializeField] private float destroyTime=0.5f;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        col = GetComponent<Collider2D>();
        col.enabled = false; // 初始化时禁用碰撞器
        StartCoroutine(EnableColliderAfterDelay(0.5f)); // 启动协程以延迟碰撞器启动

        Vector2 fireDirection = Vector2.right; // 默认向右
        // The velocity is set only once here, and nothing in this class reapplies it later.
        rb.velocity = fireDirection * bulletSpeed;

    }

    private System.Collections.IEnumerator EnableColliderAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        col.enabled = true; // 延迟后启用碰撞器
    }


    void FixedUpdate()
    {
        if (transform.position.x >= 1050 || transform.position.x <= -1150 || transform.position.y >= 600 || transform.position.y <= -600)
        {
            Destroy(gameObject);
        }
    }

    public override void HitZombie()
    {
        isHit = true;
        rb.bodyType = RigidbodyType2D.Static;
        GameObject breakEffect = Instantiate(afterHitPrefab, transform.position, Quaternion.identity);
        // The effect is moved 15 units right of the bullet and yOffset above it. It is then scaled
        // by the full overallScale, 150 by default, with no division.
        Vector3 bulletPosition = new Vector3(transform.position.x + 15, transform.position.y + yOffset, transform.position.z);
        breakEffect.transform.position = bulletPosition;
        breakEffect.transform.localScale = Vector3.one * overallScale;
        Destroy(breakEffect, destroyTime);

        Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Each tag has its own branch, but an object carries a single tag, so at most one branch
        // runs per contact.
        if (collision.CompareTag("zombie"))
        {
            AudioManager2.Instance.Play豌豆Sound();
            HitZombie();
        }
        if (collision.CompareTag("zombie1"))
        {
            AudioManager2.Instance.Play豌豆Sound();
            HitZombie();
        }
        if (collision.CompareTag("zombie2"))
        {
            AudioManager2.Instance.Play豌豆Sound();
            HitZombie();
        }
        if (collision.CompareTag("冰车"))
        {
            AudioManager2.Instance.Play豌豆Sound();
            HitZombie();
        }

    }
}
