/*
 * Sends a projectile right at a fixed speed that Start sets once, and removes it once it passes x
 * 1050.
 */
using UnityEngine;

public class PeaBullet7 : BulletBase
{
    private Rigidbody2D rb;
    [SerializeField] private float yOffset = 10f;
    [SerializeField] private float bulletSpeed = 400f;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    void Start()
    {
        rb.velocity = Vector2.right * bulletSpeed;
    }

    void FixedUpdate()
    {
        if (transform.position.x >= 1050)
        {
            Destroy(this.gameObject);
        }
    }

    public override void HitZombie()
    {
        AudioManager.Instance.PlaybowlingSound();
        // The bullet is neither stopped nor destroyed here, so it keeps its current velocity.
        isHit = true;
    }
}
