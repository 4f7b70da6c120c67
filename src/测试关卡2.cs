/*
 * Runs a zombie wave of 170 counted seconds. After a 15 s delay it makes five spawn rows and
 * spawns random prefabs on random rows, following a schedule with bursts and three trophy drops
 * along the way. It then checks once a second for colliders on the "zombie" layer near the origin
 * and spawns trophyPrefab1 when none remain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class 测试关卡2 : MonoBehaviour
{
    public GameObject[] zombiePrefabs; // 包含所有僵尸预制体
    private Transform[] spawnPoints; // 生成点数组
    public GameObject trophyPrefab1; // 奖杯预制体1
    public GameObject trophyPrefab2; // 奖杯预制体2
    public GameObject trophyPrefab3; // 奖杯预制体3
    /// <summary>
    /// Feeds sortingOrder as zombieCount + 1 and is never reset, so within one row each new zombie
    /// draws above the ones before it.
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
        // Five rows at x = 1000, spaced 180 apart on y; the index ties each row to one sorting
        // layer name.
        spawnPoints[0] = CreateSpawnPoint("SpawnPoint1", new Vector3(1000, 360, 0), zombieSortingLayers[0]);
        spawnPoints[1] = CreateSpawnPoint("SpawnPoint2", new Vector3(1000, 180, 0), zombieSortingLayers[1]);
        spawnPoints[2] = CreateSpawnPoint("SpawnPoint3", new Vector3(1000, 0, 0), zombieSortingLayers[2]);
        spawnPoints[3] = CreateSpawnPoint("SpawnPoint4", new Vector3(1000, -180, 0), zombieSortingLayers[3]);
        spawnPoints[4] = CreateSpawnPoint("SpawnPoint5", new Vector3(1000, -360, 0), zombieSortingLayers[4]);

        // 启动僵尸生成协程
        StartCoroutine(SpawnZombies());
    }

    /// <summary>
    /// Returns the transform of a new root-level object; the attached SpawnPoint is how
    /// SpawnZombies later learns the row's layer.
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
        // Sum of the waits only, excluding the start delay; since the spawn comes before the wait,
        // the first zombie appears immediately.
        float timeElapsed = 0;
        float spawnInterval = 10f; // 初始生成间隔为10秒

        while (timeElapsed < 170f)
        {
            // 随机选择生成点
            int spawnIndex = Random.Range(0, spawnPoints.Length);
            Transform spawnPoint = spawnPoints[spawnIndex];
            string currentSortingLayer = spawnPoint.GetComponent<SpawnPoint>().sortingLayerName;

            // 随机选择僵尸预制体
            int zombieIndex = Random.Range(0, zombiePrefabs.Length);
            // Uses the row position and no rotation; an empty zombiePrefabs makes index 0 throw.
            GameObject zombie = Instantiate(zombiePrefabs[zombieIndex], spawnPoint.position, Quaternion.identity);

            // 设置僵尸的Sorting Layer和Order in Layer
            SetSortingLayerAndOrderRecursively(zombie.transform, currentSortingLayer, zombieCount + 1);
            zombieCount++;

            // 生成奖杯
            if (timeElapsed >= 100f && timeElapsed < 100.1f)
            {
                // Checked before the wait, so it fires only when a pass starts in [100, 100.1): 75
                // + 10 × 2.5 reaches 100 exactly.
                Instantiate(trophyPrefab2, new Vector3(0, 0, 0), Quaternion.identity);
            }

            // trophyPrefab2 drops a second time here, because 110 + 20 × 2 gives exactly 150.
            if (timeElapsed >= 150f && timeElapsed < 150.1f)
            {
                Instantiate(trophyPrefab2, new Vector3(0, 0, 0), Quaternion.identity);
            }

            // 150 + 40 × 0.25 gives exactly 160, so trophyPrefab3 appears on that pass.
            if (timeElapsed >= 160f && timeElapsed < 160.1f)
            {
                Instantiate(trophyPrefab3, new Vector3(0, 0, 0), Quaternion.identity);
            }

            // Each new interval sets the gap after the next spawn: 10 s up to 50, then 5 to 75,
            // 2.5 to 100, a 0.25 burst to 110, 2 to 150, 0.25 to 160, and finally 0.1 until 170.
            yield return new WaitForSeconds(spawnInterval);
            timeElapsed += spawnInterval;

            // 根据时间调整生成间隔
            if (timeElapsed >= 50f && timeElapsed < 75f)
            {
                spawnInterval = 5f;
            }
            if (timeElapsed >= 75f && timeElapsed < 100f)
            {
                spawnInterval = 2.5f;
            }
            if (timeElapsed >= 100f && timeElapsed < 110f)
            {
                spawnInterval = 0.25f;
            }
            if (timeElapsed >= 110f && timeElapsed < 150f)
            {
                spawnInterval = 2f;
            }
            if (timeElapsed >= 150f && timeElapsed < 160f)
            {
                spawnInterval = 0.25f;
            }
            if (timeElapsed >= 160f && timeElapsed < 170f)
            {
                spawnInterval = 0.1f;
            }
        }

        // 检查是否所有僵尸都被消灭
        while (true)
        {
            // Polls every second and spawns trophyPrefab1 once before the coroutine ends.
            if (!CheckForZombies())
            {
                Instantiate(trophyPrefab1, new Vector3(0, 0, 0), Quaternion.identity);
                break;
            }
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Returns true if a 2D overlap circle of radius 1000 at the origin finds any collider on the
    /// "zombie" layer.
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

        // Recurses through every child, so all sprites of one zombie share its sorting layer and
        // order.
        foreach (Transform child in transform)
        {
            SetSortingLayerAndOrderRecursively(child, sortingLayerName, sortingOrder);
        }
    }
}
