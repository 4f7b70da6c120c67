/*
 * A short-lived bomb plant. On Start it plays a sound, scans every collider in detectionRadius,
 * and schedules all effects for 0.5 s later: it removes existing dream plants, makes zombies walk
 * backward, and swaps plants tagged peashooter, sunflower or jianguo for dream versions at the
 * same spots. It destroys itself at 1.1 s, after those delayed coroutines have finished, since
 * coroutines started on it stop when it is destroyed.
 */
using System.Collections;
using UnityEngine;

public class cherryBomb : plantbase
{
    public float detectionRadius = 250f; // 检测半径
    public float reverseWalkSpeed = 35f; // 僵尸逆向行走速度
    private GameManager gameManager;

    void Awake()
    {
        // 4000 HP lets it outlast most hits during its 1.1 s life, though BeAttack can still
        // remove it early.
        totalHP = 4000f;
        gameManager = GameObject.FindFirstObjectByType<GameManager>();
        if (gameManager == null)
        {
            Debug.LogError("GameManager not found!");
        }
    }

    void Start()
    {
        AudioManager.Instance.PlayBombSound0();
        Destroy(gameObject, 1.1f);

        // No layer mask is given, so plants and zombies alike are returned and the tag checks
        // below sort them.
        Collider2D[] hitColliders = Physics2D.OverlapCircleAll(transform.position, detectionRadius);

        foreach (var hitCollider in hitColliders)
        {
            // Dream plants already in range are removed rather than converted again.
            if (hitCollider.CompareTag("dreampeashooter") || hitCollider.CompareTag("bluesunflower") || hitCollider.CompareTag("dreamjianguo"))
            {
                Destroy(hitCollider.gameObject, 0.5f);
            }
        }
        // The same array is reused after the delay; colliders destroyed meanwhile compare equal to
        // null under Unity's overloaded equality, which the coroutine checks.
        StartCoroutine(MakeZombiesReverseWalk(hitColliders, 0.5f));

        foreach (var hitCollider in hitColliders)
        {
            if (hitCollider.CompareTag("peashooter"))
            {
                Destroy(hitCollider.gameObject, 0.5f);
                // The position is read now, before the 0.5 s Destroy takes effect, so the
                // replacement lands where the original stood.
                StartCoroutine(SpawnDreampeashooter(hitCollider.transform.position, 0.5f));
            }
            else if (hitCollider.CompareTag("sunflower"))
            {
                Destroy(hitCollider.gameObject, 0.5f);
                StartCoroutine(SpawnBluesunflower(hitCollider.transform.position, 0.5f));
            }
            else if (hitCollider.CompareTag("jianguo"))
            {
                Destroy(hitCollider.gameObject, 0.5f);
                StartCoroutine(SpawnDreamjianguo(hitCollider.transform.position, 0.5f));
            }
        }
    }

    IEnumerator MakeZombiesReverseWalk(Collider2D[] hitColliders, float delay)
    {
        yield return new WaitForSeconds(delay);
        // This second sound marks the blast itself. Every surviving collider with a
        // zombiecontroller gets reverseWalkSpeed, 35 by default.
        AudioManager.Instance.PlayBombSound1();
        foreach (var hitCollider in hitColliders)
        {
            // 确保hitCollider以及其gameObject不为null
            if (hitCollider != null && hitCollider.gameObject != null)
            {
                zombiecontroller zombie = hitCollider.GetComponent<zombiecontroller>();
                if (zombie != null)
                {
                    zombie.SetReverseWalkSpeed(reverseWalkSpeed);
                }
            }
        }
    }

    IEnumerator SpawnDreampeashooter(Vector3 position, float delay)
    {
        yield return new WaitForSeconds(delay);
        // The prefab loads from Resources at spawn time, and if it is missing nothing spawns.
        GameObject dreampeashooterPrefab = Resources.Load<GameObject>("plants/dreampeashooter");
    
        if (dreampeashooterPrefab != null)
        {   
        GameObject dreampeashooterInstance = Instantiate(dreampeashooterPrefab, position, Quaternion.identity);
        // Tagging the new instance lets a later bomb in range treat it as a dream plant.
        dreampeashooterInstance.tag = "dreampeashooter";
        }
    }

    IEnumerator SpawnBluesunflower(Vector3 position, float delay)
    {
        yield return new WaitForSeconds(delay);
        GameObject bluesunflowerPrefab = Resources.Load<GameObject>("plants/bluesunflower");

        if (bluesunflowerPrefab != null)
        {
            GameObject bluesunflowerInstance = Instantiate(bluesunflowerPrefab, position, Quaternion.identity);
            bluesunflowerInstance.tag = "bluesunflower";
        }
    }

    IEnumerator SpawnDreamjianguo(Vector3 position, float delay)
    {
        yield return new WaitForSeconds(delay);
        GameObject dreamjianguoPrefab = Resources.Load<GameObject>("plants/dreamjianguo");

        if (dreamjianguoPrefab != null)
        {
            GameObject dreamjianguoInstance = Instantiate(dreamjianguoPrefab, position, Quaternion.identity);
            dreamjianguoInstance.tag = "dreamjianguo";
            // Only the dream jianguo gets its sorting order adjusted here.
            SetSortingOrder(dreamjianguoInstance, position);
        }
    }

    // 调整新实例化植物的渲染排序
    private void SetSortingOrder(GameObject plantInstance, Vector3 position)
    {
        SpriteRenderer spriteRenderer = plantInstance.GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            float multiplier = 0.01f;
            // The order rises toward the right and downward. At (300, -200) it is round(2 + 3) =
            // 5, so lower and further-right plants draw on top.
            int sortingOrder = Mathf.RoundToInt(0 - position.y * multiplier + position.x * multiplier);
            spriteRenderer.sortingOrder = sortingOrder;
        }
    }

    /// <summary>
    /// It has no hit flash: it only loses HP and is destroyed at zero or below.
    /// </summary>
    public override void BeAttack(float damage)
    {
        totalHP -= damage;

        if (totalHP <= 0)
        {
            Destroy(gameObject);
        }
    }
}
