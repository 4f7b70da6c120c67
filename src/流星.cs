/*
 * A falling bullet that moves down and to the right every physics step and explodes in one of five
 * height bands, picked at random in Awake. The explosion sets isHit, freezes the body, spawns a
 * scaled effect 15 units right and yOffset above the bullet, and destroys it. HitZombie runs the
 * same explosion. Trigger contacts with zombie tags only play a sound and do not call HitZombie.
 */
using UnityEngine;

public class 流星 : BulletBase
{
    private Rigidbody2D rb;
    [SerializeField] private float bulletSpeed; // 添加一个速度变量
    [SerializeField] private GameObject afterHitPrefab;
    [SerializeField] private float yOffset = 10f;
    [SerializeField] private float overallScale = 150f; // 添加缩放比例变量
    [SerializeField] private float destroyTime = 0.5f; // 添加销毁时间
    /// <summary>
    /// A value from 0 to 4, taken from random.Next(5), that chooses which y band ends the flight.
    /// </summary>
    private int conditionIndex;


    void Awake()
    {
        rb = GetComponent<Rigidbody2D>(); // 获取刚体组件
        
        // 在Awake中随机选择一个条件索引
        System.Random random = new System.Random();
        conditionIndex = random.Next(5); // 假设有五种条件
    }

    void FixedUpdate()
    {
        if (!isHit)
        {
            // The bullet falls at bulletSpeed while drifting right at 0.3 times that. For example,
            // a bulletSpeed of 500 gives the velocity (150, −500).
            rb.velocity = new Vector2(bulletSpeed * 0.3f, -bulletSpeed * 1f);
        }

        if (transform.position.x >= 1050)
        {
            Destroy(gameObject);
        }

        // Each band includes both of its ends. The check stops once isHit is set, so the effect is
        // spawned a single time.
        if (!isHit && ((conditionIndex == 0 && transform.position.y >= 300 && transform.position.y <= 310) ||
            (conditionIndex == 1 && transform.position.y >= 120 && transform.position.y <= 130) ||
            (conditionIndex == 2 && transform.position.y >= -80 && transform.position.y <= -20) ||
            (conditionIndex == 3 && transform.position.y >= -280 && transform.position.y <= -200) ||
            (conditionIndex == 4 && transform.position.y >= -460 && transform.position.y <= -400)))
        {
            isHit = true;
            rb.bodyType = RigidbodyType2D.Static;
            GameObject breakEffect = Instantiate(afterHitPrefab, transform.position, Quaternion.identity);
            Vector3 bulletPosition = new Vector3(transform.position.x + 15, transform.position.y + yOffset, transform.position.z);
            breakEffect.transform.position = bulletPosition;
            breakEffect.transform.localScale = Vector3.one * overallScale;
            Destroy(breakEffect, destroyTime);
            Destroy(gameObject);

        }
    }

        public override void HitZombie()
    {
        isHit = true;
            rb.bodyType = RigidbodyType2D.Static;
            GameObject breakEffect = Instantiate(afterHitPrefab, transform.position, Quaternion.identity);
            Vector3 bulletPosition = new Vector3(transform.position.x + 15, transform.position.y + yOffset, transform.position.z);
            breakEffect.transform.position = bulletPosition;
            breakEffect.transform.localScale = Vector3.one * overallScale; // 设置缩放比例
            Destroy(breakEffect, destroyTime);
            Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("zombie") || collision.CompareTag("zombie1") || collision.CompareTag("zombie2") || collision.CompareTag("冰车") || collision.CompareTag("树人"))
        {
            AudioManager2.Instance.Play豌豆Sound();
        }
    }
}
