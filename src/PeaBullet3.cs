/*
 * Drives a bouncing rightward projectile. On a zombie hit it shows a brief, enlarged impact effect
 * and deflects diagonally, and when it leaves the right edge it spawns another object and triggers
 * that object's click action. Awake caches the Rigidbody2D before Start gives the initial speed.
 * FixedUpdate keeps the bullet between y -440 and 380 and watches for x 1050, and HitZombie reads
 * the current velocity angle to pick the next heading.
 */
using UnityEngine;

public class PeaBullet3 : BulletBase
{
    [SerializeField] private GameObject prefabToSpawn;
    private Rigidbody2D rb;
    [SerializeField] private float yOffset = 10f;
    [SerializeField] private float bulletSpeed = 400f;
    [SerializeField] private GameObject afterHitPrefab;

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
            rb.velocity = new Vector2(bulletSpeed * Mathf.Cos(30 * Mathf.Deg2Rad), -bulletSpeed * Mathf.Sin(45 * Mathf.Deg2Rad));
        }
        else if (transform.position.y <= -440)
        {
            // At y -440 or lower the y component turns positive, about (346, 283) at speed 400,
            // which sends the bullet back up.
            rb.velocity = new Vector2(bulletSpeed * Mathf.Cos(30 * Mathf.Deg2Rad), bulletSpeed * Mathf.Sin(45 * Mathf.Deg2Rad));
        }

        if (transform.position.x >= 1050)
        {
            // The spawn runs before Destroy so that it can still read this bullet's position.
            SpawnPrefabAndClick();
            Destroy(this.gameObject);
        }
    }
    private void SpawnPrefabAndClick()
    {
        if (prefabToSpawn != null)
        {
            // Instantiate the prefab at the same position as PeaBullet3
            GameObject spawnedInstance = Instantiate(prefabToSpawn, transform.position, Quaternion.identity);

            // Simulate a click on the spawned prefab
            sun spawnedScript = spawnedInstance.GetComponent<sun>();
            // If the new object has no sun component, nothing happens beyond the spawn.
            if (spawnedScript != null)
            {
                spawnedScript.PerformClickAction();
            }
        }
    }
    public override void HitZombie()
    {
        AudioManager.Instance.PlaybowlingSound();
        isHit = true;
        // Instantiate afterHitPrefab at the same position as the hit object
        Vector3 spawnPosition = transform.position;
        GameObject afterHitInstance = Instantiate(afterHitPrefab, spawnPosition, Quaternion.identity);
        afterHitInstance.transform.localScale *= 2;
        afterHitInstance.transform.position += new Vector3(0, -10, 0);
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

        // A 45 degree turn rotates (1, 0) to about (0.707, 0.707), which gives (283, 283) at speed
        // 400.
        Vector2 newVelocity = Quaternion.Euler(0, 0, rotationAngle) * Vector2.right * bulletSpeed;
        rb.velocity = newVelocity;
        Destroy(afterHitInstance, 0.6f);
    }
}
