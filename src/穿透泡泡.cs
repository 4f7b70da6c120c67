/*
 * Moves a bubble shot right at a fixed speed each physics step and removes it past x 1050.
 * Touching any of four enemy tags plays Play大喷菇Sound.
 */
using UnityEngine;

public class 穿透泡泡 : BulletBase
{
    Rigidbody2D rb;
    [SerializeField] private float bulletSpeed;
    [SerializeField] private float yOffset = 10f;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate()
    {
        if (!isHit)
        {
            rb.velocity = new Vector2(bulletSpeed, 0);
        }
        if (transform.position.x >= 1050)
        {
            Destroy(gameObject);
        }
    }

    public override void HitZombie()
    {
        // Only the flag is set. The body is neither stopped nor destroyed here, so the object
        // stays in the scene. After this, FixedUpdate no longer reassigns its velocity.
        isHit = true;  
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("zombie"))
        {
            AudioManager2.Instance.Play大喷菇Sound();
        }
        if (collision.CompareTag("zombie1"))
        {
            AudioManager2.Instance.Play大喷菇Sound();
        }
        if (collision.CompareTag("zombie2"))
        {
            AudioManager2.Instance.Play大喷菇Sound();
        }
        if (collision.CompareTag("冰车"))
        {
            AudioManager2.Instance.Play大喷菇Sound();
        }

    }
}
