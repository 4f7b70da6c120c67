/*
 * Fires one ring of PeaBulletPrefab projectiles from the BulletFire child as soon as it starts,
 * and logs an error if that child is missing.
 */
using UnityEngine;

public class 豌豆炸弹 : MonoBehaviour
{
    [SerializeField] private GameObject PeaBulletPrefab;
    private Transform bulletFirePoint;

    void Start()
    {
        bulletFirePoint = transform.Find("BulletFire");
        if (bulletFirePoint != null)
        {
            FireBulletsInCircle(30, 360f);
        }
        else
        {
            Debug.LogError("BulletFirePoint not found!");
        }
    }

    private void FireBulletsInCircle(int numberOfBullets, float angleRange)
    {
        // Start passes 30 bullets over 360 degrees, giving 12 degree steps from 0 to 348, so no
        // bullet doubles the one at 0.
        float angleStep = angleRange / numberOfBullets;
        float speed = 400f;

        for (int i = 0; i < numberOfBullets; i++)
        {
            float currentAngle = i * angleStep;
            Vector3 fireDirection = Quaternion.Euler(0, 0, currentAngle) * Vector3.right;

            // Each bullet starts one unit out along its heading, faces that heading, and moves at
            // 400 units per second when it has a Rigidbody2D.
            Vector3 spawnPosition = bulletFirePoint.position + fireDirection * 1f;

            GameObject bulletObject = Instantiate(PeaBulletPrefab, spawnPosition, Quaternion.Euler(0, 0, currentAngle));
            Rigidbody2D bulletRigidbody = bulletObject.GetComponent<Rigidbody2D>();
            if (bulletRigidbody != null)
            {
                bulletRigidbody.velocity = fireDirection * speed;
            }
        }
    }
}
