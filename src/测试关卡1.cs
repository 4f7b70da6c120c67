/*
 * Runs a timed zombie wave. Fifteen seconds after Start it builds five spawn rows. SpawnZombies
 * then places a random prefab on a random row, shortening the wait as counted time grows and
 * dropping bonus trophies at set marks. Once 100 counted seconds pass, it polls until no collider
 * on the "zombie" layer is near the origin, then spawns trophyPrefab1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class 测试关卡1 : MonoBehaviour
{
    public GameObject[] zombiePrefabs; // 包含所有僵尸预制体
    private Transform[] spawnPoints; // 生成点数组
    public GameObject trophyPrefab1; // 奖杯预制体1
    public GameObject trophyPrefab2; // 奖杯预制体2
    public GameObject trophyPrefab3; // 奖杯预制体3
    /// <summary>
    /// Never reset, so sorting orders rise by one per spawn: the first zombie gets 1 and the next
    /// gets 2, so later zombies in a row draw above earlier ones.
    /// </summary>
    private int zombieCount = 0; // 僵尸计数器

    // 僵尸的Order in Layer图层列表
    private string[] zombieSortingLayers = { "zombie1", "zombie2", "zombie3", "zombie4", "zombie5" };

    void Start()
    {
        // 启动延迟协程
        StartCoroutine(InitializeWithDelay());
    }

    IEnumerator InitializeWithDelay()
    {
        // 延迟15秒
        yield return new WaitForSeconds(15);

        // 创建生成点
        spawnPoints = new Transform[5];
        // Rows sit at x = 1000, 180 apart from y = 360 down to -360, and row i carries
        // zombieSortingLayers[i].
        spawnPoints[0] = CreateSpawnPoint("SpawnPoint1", new Vector3(1000, 360, 0), zombieSortingLayers[0]);
        spawnPoints[1] = CreateSpawnPoint("SpawnPoint2", new Vector3(1000, 180, 0), zombieSortingLayers[1]);
        spawnPoints[2] = CreateSpawnPoint("SpawnPoint3", new Vector3(1000, 0, 0), zombieSortingLayers[2]);
        spawnPoints[3] = CreateSpawnPoint("SpawnPoint4", new Vector3(1000, -180, 0), zombieSortingLayers[3]);
        spawnPoints[4] = CreateSpawnPoint("SpawnPoint5", new Vector3(1000, -360, 0), zombieSortingLayers[4]);

        // 启动僵尸生成协程
        StartCoroutine(SpawnZombies());
    }

    /// <summary>
    /// Builds an unparented empty object at position whose SpawnPoint component keeps the layer
    /// name that SpawnZombies reads back for the chosen row.
    /// </summary>
    Transform CreateSpawnPoint(string name, Vector3 position, string sortingLayerName)
    {
        GameObject spawnPoint = new GameObject(name);
        spawnPoint.transform.position = position;

        // 添加SpawnPoint组件并设置Sorting Layer
        SpawnPoint sp = spawnPoint.AddComponent<SpawnPoint>();
        sp.sortingLayerName = sortingLayerName;

        return spawnPoint.transform;
    }

    IEnumerator SpawnZombies()
    {
        // Counts only the summed waits, so the 15 s start delay is excluded and the first zombie
        // spawns at once.
        float timeElapsed = 0;
        float spawnInterval = 10f; // 初始生成间隔为10秒

        while (timeElapsed < 100f)
        {
            // 随机选择生成点
            int spawnIndex = Random.Range(0, spawnPoints.Length);
            Transform spawnPoint = spawnPoints[spawnIndex];
            string currentSortingLayer = spawnPoint.GetComponent<SpawnPoint>().sortingLayerName;

            // 随机选择僵尸预制体
            int zombieIndex = Random.Range(0, zombiePrefabs.Length);
            // Needs a non-empty zombiePrefabs; with none, Random.Range(0, 0) gives 0 and the index
            // throws.
            GameObject zombie = Instantiate(zombiePrefabs[zombieIndex], spawnPoint.position, Quaternion.identity);

            // 设置僵尸的Sorting Layer和Order in Layer
            SetSortingLayerAndOrderRecursively(zombie.transform, currentSortingLayer, zombieCount + 1);
            zombieCount++;

            // 生成奖杯
            if (timeElapsed >= 80f && timeElapsed < 80.1f)
            {
                // Fires only if a loop pass starts inside the 0.1 window; here 70 + 8 × 1.25 lands
                // exactly on 80, and 80 + 20 × 0.5 lands on 90 for the next check.
                Instantiate(trophyPrefab2, new Vector3(0, 0, 0), Quaternion.identity);
            }
            if (timeElapsed >= 90f && timeElapsed < 90.1f)
            {
                Instantiate(trophyPrefab3, new Vector3(0, 0, 0), Quaternion.identity);
            }

            // The order is spawn, wait, add, then adjust: the gap is 10 s up to 50, then 2.5, 1.25
            // from 70, 0.5 from 80 and 0.2 from 90.
            yield return new WaitForSeconds(spawnInterval);
            timeElapsed += spawnInterval;

            // 根据时间调整生成间隔


            if (timeElapsed >= 50f && timeElapsed < 70f)
            {
                spawnInterval = 2.5f;
            }
            if (timeElapsed >= 70f && timeElapsed < 80f)
            {
                spawnInterval = 1.25f;
            }
            if (timeElapsed >= 80f && timeElapsed < 90f)
            {
                spawnInterval = 0.5f;
            }
            if (timeElapsed >= 90f && timeElapsed < 100f)
            {
                spawnInterval = 0.2f;
            }
        }

        // 检查是否所有僵尸都被消灭
        while (true)
        {
            // Polls once per second; trophyPrefab1 is spawned a single time and the coroutine
            // ends.
            if (!CheckForZombies())
            {
                Instantiate(trophyPrefab1, new Vector3(0, 0, 0), Quaternion.identity);
                break;
            }
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// True when any collider on the "zombie" physics layer lies within radius 1000 of the world
    /// origin.
    /// </summary>
    bool CheckForZombies()
    {
        foreach (string layer in zombieSortingLayers)
        {
            LayerMask mask = LayerMask.GetMask("zombie");
            if (Physics2D.OverlapCircleAll(new Vector2(0, 0), 1000, mask).Length > 0)
            {
                return true;
            }
        }
        return false;
    }

    // 递归设置对象及其子对象的Sorting Layer和Order in Layer
    void SetSortingLayerAndOrderRecursively(Transform transform, string sortingLayerName, int sortingOrder)
    {
        SpriteRenderer spriteRenderer = transform.GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            spriteRenderer.sortingLayerName = sortingLayerName;
            spriteRenderer.sortingOrder = sortingOrder;
        }

        // Depth-first, so every child sprite of a multi-part zombie shares one layer and order.
        foreach (Transform child in transform)
        {
            SetSortingLayerAndOrderRecursively(child, sortingLayerName, sortingOrder);
        }
    }
}

/// <summary>
/// Holds one row's sorting layer name; the other level classes read it the same way.
/// </summary>
[System.Serializable]
public class SpawnPoint : MonoBehaviour
{
    public string sortingLayerName;
}
