/*
 * A bullet that sits still with its collider off until 移动 and 启动预制体 are called. Those calls set it
 * moving right at bulletSpeed and let it hit. On a trigger contact with any of five zombie tags,
 * it plays a sound, calls 击退 on the zombiebase if one is present, and then explodes through
 * HitZombie. A bullet that passes x = 1050 is destroyed.
 */
using UnityEngine;

public class 星星果 : BulletBase
{
    private Rigidbody2D rb;
    [SerializeField] private GameObject afterHitPrefab;
    [SerializeField] private float yOffset = 10f;
    [SerializeField] private float bulletSpeed = 400f;
    [SerializeField] private float overallScale = 1f;
    [SerializeField] private float destroyTime = 0.5f;

    /// <summary>
    /// Set by 移动 and never cleared. FixedUpdate applies velocity only while this is true and no hit
    /// has happened.
    /// </summary>
    private bool isMoving;
    private CircleCollider2D circleCollider;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        circleCollider = GetComponent<CircleCollider2D>(); // 获取CircleCollider2D组件

        // 在初始状态下子弹不动
        rb.velocity = Vector2.zero;
        circleCollider.enabled = false;
    }



    // 公有方法，通过Animation调用或外部调用以开始移动
    public void 移动()
    {
        isMoving = true;
    }
    // 公有方法，通过Animation调用或外部调用以启动碰撞体
    public void 启动预制体()
    {
        circleCollider.enabled = true;
    }



    void FixedUpdate()
    {
        if (isMoving && !isHit)
        {
            rb.velocity = new Vector2(bulletSpeed, 0f);
        }

        if (transform.position.x >= 1050)
        {
            Destroy(gameObject);
        }
    }


    public override void HitZombie()
    {
        isHit = true;
        rb.bodyType = RigidbodyType2D.Static;
        GameObject breakEffect = Instantiate(afterHitPrefab, transform.position, Quaternion.identity);
        // The effect is offset 100 units right and yOffset up from the bullet, and with the
        // default overallScale of 1 it keeps its prefab size.
        Vector3 bulletPosition = new Vector3(transform.position.x + 100, transform.position.y + yOffset, transform.position.z);
        breakEffect.transform.position = bulletPosition;
        breakEffect.transform.localScale = Vector3.one * overallScale;
        Destroy(breakEffect, destroyTime);

        Destroy(gameObject);
    }

        void OnTriggerEnter2D(Collider2D collision)
    {
        // Stops a second contact before destruction from knocking back or exploding again.
        if (isHit) return;
        if (collision.CompareTag("zombie") || collision.CompareTag("zombie1") || collision.CompareTag("zombie2") || collision.CompareTag("冰车") || collision.CompareTag("树人"))
        {
            AudioManager2.Instance.Play豌豆Sound();
            // 击退
            zombiebase zombieBase = collision.GetComponent<zombiebase>();
            if (zombieBase != null)
            {
                zombieBase.击退();
            }

            HitZombie();
        }
    }
}
