/*
 * Fires a projectile to the right that bounces between a top and a bottom height and changes
 * direction when HitZombie is called. Start sets the first rightward speed once. FixedUpdate then
 * redirects the bullet at the bounds, and HitZombie turns it onto a 45-degree diagonal based on
 * the angle of its current velocity.
 */
using UnityEngine;

public class PeaBullet2 : BulletBase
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
        if (transform.position.y >= 380)
        {
            // At y 380 or higher the bullet heads down; with the default speed of 400 the velocity
            // is about (346, -283).
            rb.velocity = new Vector2(bulletSpeed * Mathf.Cos(30 * Mathf.Deg2Rad), -bulletSpeed * Mathf.Sin(45 * Mathf.Deg2Rad));
        }
        else if (transform.position.y <= -440)
        {
            rb.velocity = new Vector2(bulletSpeed * Mathf.Cos(30 * Mathf.Deg2Rad), bulletSpeed * Mathf.Sin(45 * Mathf.Deg2Rad));
        }

        if (transform.position.x >= 1050)
        {
            Destroy(this.gameObject);
        }
    }

    public override void HitZombie()
    {
        AudioManager.Instance.PlaybowlingSound();
        isHit = true;

        float angle = Mathf.Atan2(rb.velocity.y, rb.velocity.x) * Mathf.Rad2Deg;
        float rotationAngle;
        // Check if the angle is -45 or 45 degrees
        if (angle == -45)
        {
            rotationAngle = 45;
        }
        else if (angle == 45)
        {
            rotationAngle = -45;
        }
        else
        {
            // Generate a random value between 0 and 2, then map it to -1 or 1
            int randomValue = Random.Range(0, 2) * 2 - 1;
            rotationAngle = randomValue * 45;
        }

        Vector2 newVelocity = Quaternion.Euler(0, 0, rotationAngle) * Vector2.right * bulletSpeed;
        rb.velocity = newVelocity;
    }
}
