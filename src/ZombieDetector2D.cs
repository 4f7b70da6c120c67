/*
 * Finds the zombie-layer collider nearest this object and spawns spawnPrefab at its position.
 * Start confirms the zombie layer exists, builds the mask and starts the loop. Each pass picks the
 * closest collider within detectionRadius, then waits a million seconds before checking again.
 */
using System.Collections;
using UnityEngine;

public class ZombieDetector2D : MonoBehaviour
{
    public float detectionRadius = 800f; // 检测半径
    public GameObject spawnPrefab; // 要生成的物体预制体

    private LayerMask zombieLayerMask;

    private void Start()
    {
        // NameToLayer returns -1 for an undefined layer. In that case the loop never starts and
        // nothing is spawned.
        if (LayerMask.NameToLayer("zombie") == -1)
        {
            Debug.LogError("图层 'zombie' 未找到，请检查图层设置。");
            return;
        }

        zombieLayerMask = LayerMask.GetMask("zombie");
        StartCoroutine(CheckForZombies()); // 直接开始协程，无需间隔
    }

    private IEnumerator CheckForZombies()
    {
        while (true)
        {
            // --- 检测附近【所有】僵尸 ---
            Collider2D[] zombiesInRange = Physics2D.OverlapCircleAll(
                transform.position,
                detectionRadius,
                zombieLayerMask
            );

            if (zombiesInRange.Length > 0)
            {
                // --- 找到最近的那个僵尸 ---
                Collider2D nearestZombie = null;
                // Starting at infinity means the first collider always becomes the candidate. On a
                // tie the earlier collider stays, because the test is strictly less-than.
                float minDistance = Mathf.Infinity;

                foreach (var zombie in zombiesInRange)
                {
                    float distance = Vector2.Distance(transform.position, zombie.transform.position);
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        nearestZombie = zombie;
                    }
                }

                // --- 在【最近的僵尸】位置生成物体 ---
                if (nearestZombie != null)
                {
                    Instantiate(spawnPrefab, nearestZombie.transform.position, Quaternion.identity);
                }
            }
            yield return new WaitForSeconds(1000000f); // 等待极长时间后再检测
        }
    }
}
