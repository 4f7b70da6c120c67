/*
 * Destroys its own object 14.5 seconds after Start and, if prefabToSpawn is assigned, spawns it at
 * the world origin.
 */
using UnityEngine;

public class ZombieStatic : MonoBehaviour
{
    public GameObject prefabToSpawn;

    void Start()
    {
        Invoke("DestroyRoutine", 14.5f);
    }

    void DestroyRoutine()
    {
        // 销毁小丑僵尸
        Destroy(gameObject);

        // 生成新的预制体
        if (prefabToSpawn != null)
        {
            Instantiate(prefabToSpawn, Vector3.zero, Quaternion.identity);
        }
    }
}
