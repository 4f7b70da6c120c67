/*
 * Counts energy in one persistent manager and, each time the count reaches maxEnergy, drops both
 * MeteorPrefab objects from above for a fixed span. Other code reaches it through Instance, which
 * reuses, finds or creates the one object, and feeds it one point per AccumulateEnergy call.
 */
using UnityEngine;

public class EnergyManager : MonoBehaviour
{
    private static EnergyManager instance;
    public int maxEnergy = 120;
    private int energyAccumulated;
    private GameObject MeteorPrefab1;
    private GameObject MeteorPrefab2;

    void Awake()
    {
        // 实现单例逻辑
        if (instance == null)
        {
            // The first instance claims the static slot and survives scene loads, and any later
            // copy destroys itself so only one keeps counting.
            instance = this;
            DontDestroyOnLoad(gameObject); // 在整个游戏生命周期中保持这个管理器
        }
        else
        {
            Destroy(gameObject);
        }

 
        // Both prefabs load from Resources paths, and a missing one is only logged here.
        MeteorPrefab1 = Resources.Load<GameObject>("植物/子弹/小流星");
        if (MeteorPrefab1 == null)
        {
            Debug.LogError("未能加载MeteorPrefab1");
        }
        MeteorPrefab2 = Resources.Load<GameObject>("植物/子弹/大流星");
        if (MeteorPrefab2 == null)
        {
            Debug.LogError("未能加载MeteorPrefab2");
        }
    }

    public void AccumulateEnergy()
    {
        energyAccumulated++;
        // With maxEnergy at 120, the 120th call starts the shower and drops the count back to 0,
        // so the next shower needs another 120 calls.
        if (energyAccumulated >= maxEnergy)
        {
            // 触发流星雨
            StartCoroutine(FireMeteors());
            energyAccumulated = 0; // 重置能量积累
        }
    }

    private System.Collections.IEnumerator FireMeteors()
    {
        // The loop advances t by the interval rather than by real time, so it runs about 7 / 0.02
        // = 350 rounds with one meteor of each kind per round, roughly 700 in all. Each wait lasts
        // at least 0.02 seconds, so the real span can be longer than 7 seconds.
        float duration = 7f;
        float interval = 0.02f; // 减小间隔以密集发射
        float t = 0f;

        while (t < duration)
        {
            SpawnMeteor(MeteorPrefab1);
            SpawnMeteor(MeteorPrefab2);
            t += interval;
            yield return new WaitForSeconds(interval);
        }
    }

    // 在指定范围内随机生成流星
    private void SpawnMeteor(GameObject meteorPrefab)
    {
        // Meteors start at y 650 with x drawn from -300 to 800 and no rotation.
        float randomX = Random.Range(-300f, 800f); // 流星X轴的随机范围
        Vector3 spawnPosition = new Vector3(randomX, 650, 0);
        Instantiate(meteorPrefab, spawnPosition, Quaternion.identity);
    }
    public static EnergyManager Instance
    {
        get
        {
            // The lookup reuses the cached instance, else takes the first one in the scene, else
            // builds a new object with this component, whose Awake also marks it to persist across
            // scene loads.
            if (instance == null)
            {
                instance = FindFirstObjectByType<EnergyManager>();
                if (instance == null)
                {
                    GameObject obj = new GameObject("EnergyManager");
                    instance = obj.AddComponent<EnergyManager>();
                }
            }
            return instance;
        }
    }
}
