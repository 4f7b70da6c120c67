/*
 * Shoots peas: Start finds the child "BulletFire" as the only fire point, and Attack plays the
 * throw sound, then spawns PeaBulletPrefab there unless that child was missing.
 */
using UnityEngine;

public class 植物僵尸 : MonoBehaviour
{
    [SerializeField] private GameObject PeaBulletPrefab;

    private Transform[] bulletFirePoints;

    void Start()
    {
        bulletFirePoints = new Transform[] { transform.Find("BulletFire") };
    }

    void Attack()
    {
        AudioManager.Instance.Playthrow1Sound();

        foreach (Transform firePoint in bulletFirePoints)
        {
            if (firePoint != null)
            {
                Instantiate(PeaBulletPrefab, firePoint.position, Quaternion.identity);
            }
        }
    }
}
