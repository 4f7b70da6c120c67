/*
 * When created, finds every collider within detectionRadius and swaps nearby plants for alternate
 * versions. Start schedules destruction half a second out for objects tagged as alternate versions
 * or "plant". Then, for each "peashooter", "sunflower" or "jianguo" collider, it schedules that
 * object's destruction and starts a coroutine that loads the matching prefab from Resources and
 * instantiates it at the same position. New instances are tagged, and only the jianguo replacement
 * gets a sorting order derived from its position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class shemeng : MonoBehaviour
{
    public float detectionRadius = 10f;
    private GameManager gameManager;

    void Awake()
    {
        // When no GameManager exists this only logs an error, and the object carries on.
        gameManager = FindFirstObjectByType<GameManager>();
        if (gameManager == null)
        {
            Debug.LogError("GameManager not found!");
        }
    }
    void Start()
    {
        // get plant
        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, detectionRadius);
        // destroy the same itself
        foreach (Collider2D collider in colliders)
        {
            if (collider.CompareTag("dreampeashooter") || collider.CompareTag("bluesunflower") || collider.CompareTag("dreamjianguo") || collider.CompareTag("plant"))
            {
                // The 0.5-second delay still applies. Replacements spawned below are not in this
                // array, so this pass never removes them.
                Destroy(collider.gameObject, 0.5f);
            }
        }
        // instantiate peashooter
        foreach (Collider2D collider in colliders)
        {
            if (collider.CompareTag("peashooter"))
            {
                Destroy(collider.gameObject, 0.5f);
                // The position is read now, before the delayed destroy, so the replacement
                // overlaps the old plant for up to half a second.
                StartCoroutine(SpawnDreampeashooter(collider.transform.position, 0f));
            }
            else if (collider.CompareTag("sunflower"))
            {
                Destroy(collider.gameObject, 0.5f);
                StartCoroutine(SpawnBluesunflower(collider.transform.position, 0f));
            }
            else if (collider.CompareTag("jianguo"))
            {
                Destroy(collider.gameObject, 0.5f);
                StartCoroutine(SpawnDreamjianguo(collider.transform.position, 0f));
            }
        }
    }
    IEnumerator SpawnDreampeashooter(Vector3 position, float delay)
    {
        yield return new WaitForSeconds(delay);
        // instantiate dreampeashooter
        GameObject dreampeashooterPrefab = Resources.Load<GameObject>("plants/dreampeashooter");
        if (dreampeashooterPrefab != null)
        {
            GameObject plantInstance = Instantiate(dreampeashooterPrefab, position, Quaternion.identity);
            plantInstance.tag = "dreampeashooter";
        }
    }

    IEnumerator SpawnBluesunflower(Vector3 position, float delay)
    {
        yield return new WaitForSeconds(delay);
        // instantiate Bluesunflower
        GameObject BluesunflowerPrefab = Resources.Load<GameObject>("plants/bluesunflower");
        if (BluesunflowerPrefab != null)
        {
            GameObject plantInstance = Instantiate(BluesunflowerPrefab, position, Quaternion.identity);
            plantInstance.tag = "bluesunflower";
        }
    }

    IEnumerator SpawnDreamjianguo(Vector3 position, float delay)
    {
        yield return new WaitForSeconds(delay);
        // instantiate Dreamjianguo
        GameObject DreamjianguoPrefab = Resources.Load<GameObject>("plants/dreamjianguo");
        if (DreamjianguoPrefab != null)
        {
            GameObject plantInstance = Instantiate(DreamjianguoPrefab, position, Quaternion.identity);
            plantInstance.tag = "dreamjianguo";
            SetSortingOrder(plantInstance, position);
        }
    }
    void SetSortingOrder(GameObject plantInstance, Vector3 position)
    {
        SpriteRenderer spriteRenderer = plantInstance.GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            float scaleMultiplier = 0.01f;
            // Lower and further-right positions get a higher order. For example, at (300, 100) the
            // value is round(-1 + 3) = 2. With the 0.01 scale, positions differing by under 50
            // units can share an order.
            int sortingOrder = Mathf.RoundToInt(0 - (position.y * scaleMultiplier) + (position.x * scaleMultiplier));
            spriteRenderer.sortingOrder = sortingOrder;
        }
    }
}
