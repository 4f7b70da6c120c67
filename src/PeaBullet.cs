/*
 * Moves a projectile straight right and turns contact with a zombie-tagged collider into a
 * short-lived impact effect. Awake caches the Rigidbody2D that FixedUpdate and HitZombie both use,
 * so it has to run before either of them. The trigger handler calls HitZombie, which sets the
 * inherited isHit flag and freezes the body.
 */
using UnityEngine;

public class PeaBullet : BulletBase
{
    private Rigidbody2D rb;
    [SerializeField] private float yOffset = 10f;
    [SerializeField] private float bulletSpeed;
    [SerializeField] private float overallScale = 150f;
    [SerializeField] private GameObject afterHitPrefab;
    [SerializeField] private float destroyTime = 0.46f;
    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        if(!isHit)
        {
            // Velocity is set again on every physics step until isHit is set, so the speed stays
            // constant whatever other forces act on the body.
            rb.velocity = new Vector2(bulletSpeed, 0);
        }

        if(transform.position.x >= 1050)
        {
            Destroy(this.gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag("zombie"))
        {  
            HitZombie();
            Destroy(this.gameObject);
        }    
    }

    public override void HitZombie()
    {
        AudioManager.Instance.PlayfireSound();
        isHit = true;
        rb.bodyType = RigidbodyType2D.Static;
        // Instantiate afterHitPrefab at the same position as the hit object
        Vector3 spawnPosition = transform.position;
        GameObject afterHitInstance = Instantiate(afterHitPrefab, spawnPosition, Quaternion.identity);
        // With the default yOffset of 10 and a bullet at (500, 0), the effect lands at (515, 10).
        Vector3 positionWithOffset = new Vector3(transform.position.x + 15, transform.position.y + yOffset, transform.position.z);
        afterHitInstance.transform.position = positionWithOffset;
        afterHitInstance.transform.localScale = Vector3.one * overallScale;
        Destroy(afterHitInstance, destroyTime);
        Destroy(this.gameObject);
    }
}
