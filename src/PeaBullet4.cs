/*
 * Drives a pea shot that flies straight right: each physics step sets its speed until it is hit or
 * passes x 1050. HitZombie swaps the shot for a short-lived hit effect that is offset and scaled.
 * Entering a trigger with any of four enemy tags plays the pea sound.
 */
using UnityEngine;

public class PeaBullet4 : BulletBase
{
    Rigidbody2D rb;
    [SerializeField] private float bulletSpeed;
    [SerializeField] private float yOffset = 10f; // 可根据需要调整这个偏移量以获得合适的位置
    [SerializeField] private GameObject afterHitPrefab;

    [SerializeField] private float overallScale = 150f; // 统一比例参数
    [SerializeField] private float destroyTime = 0.5f; // 销毁 afterHit 预制体的时间

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate()
    {
        if (!isHit)
        {
            // Velocity is reassigned every step, so the shot keeps a constant horizontal speed
            // with no vertical drift; once isHit is set, it is no longer driven.
            rb.velocity = new Vector2(bulletSpeed, 0);
        }
        // Shots past x 1050 are removed whether or not they hit anything.
        if (transform.position.x >= 1050)
        {
            Destroy(gameObject);
        }
    }

    public override void HitZombie()
    {
       isHit = true;
        // A static body stops moving at once, before the deferred Destroy below takes effect.
        rb.bodyType=RigidbodyType2D.Static;

        GameObject afterHit = Instantiate(afterHitPrefab, transform.position, Quaternion.identity);
        // The effect sits 15 units right and yOffset above the shot: a shot at (400, 200) with
        // yOffset 10 puts it at (415, 210).
        Vector3 positionWithOffset = new Vector3(transform.position.x + 15, transform.position.y + this.yOffset, transform.position.z); // 这里将 yOffset 添加到 y 坐标
        afterHit.transform.position = positionWithOffset;
        // 设置 afterHit 预制体的缩放大小
        afterHit.transform.localScale = Vector3.one * overallScale;

        Destroy(afterHit, destroyTime);
        Destroy(gameObject);
    }
    
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("zombie"))
        {
            AudioManager2.Instance.Play豌豆Sound();
        }
        if (collision.CompareTag("zombie1"))
        {
            AudioManager2.Instance.Play豌豆Sound();
        }
        if (collision.CompareTag("zombie2"))
        {
            AudioManager2.Instance.Play豌豆Sound();
        }
        if (collision.CompareTag("冰车"))
        {
            AudioManager2.Instance.Play豌豆Sound();
        }
    }
}
