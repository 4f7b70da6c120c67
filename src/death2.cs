/*
 * After a 3.3 second delay, spawns a copy of prefab at this object's position and plays the grow
 * sound. It then gives one sorting layer and order to every SpriteRenderer in the copy's
 * hierarchy. That value comes from the first configured y range containing the spawn height, or
 * falls back to zombie with order 0.
 */
using UnityEngine;

public class death2 : MonoBehaviour
{
    [SerializeField] public GameObject prefab; // 需要实例化的预制体
    [SerializeField]
    private SortingLayerByYRange[] sortingLayersByYRanges; // y 坐标范围与渲染层的配置数组

    [System.Serializable]
    public struct SortingLayerByYRange
    {
        public float minY;          // 最小 y 坐标
        public float maxY;          // 最大 y 坐标
        public string sortingLayerName; // 渲染层名字
        public int sortingOrder;    // 渲染顺序
    }

    /// <summary>
    /// Invoke finds SpawnPrefab by its name string, so renaming that method stops the spawn without
    /// any compile error.
    /// </summary>
    void Start()
    {
        // 延时3.3秒后执行实例化操作
        Invoke("SpawnPrefab", 3.3f);
    }

    void SpawnPrefab()
    {
        // The position is read when the delay ends. Any movement during the 3.3 seconds changes
        // both where the copy appears and which range is chosen.
        Vector3 position = transform.position;

        AudioManager.Instance.PlayGrowSound();
        GameObject instancePrefab = Instantiate(prefab, position, Quaternion.identity);
        string layerName = "zombie"; // 默认值
        int sortingOrder = 0; // 默认值

        // 遍历所有 y 坐标范围，动态调整渲染层
        foreach (var range in sortingLayersByYRanges)
        {
            // Both bounds are inclusive and the break makes array order decide between overlapping
            // ranges.
            if (position.y >= range.minY && position.y <= range.maxY)
            {
                layerName = range.sortingLayerName;
                sortingOrder = range.sortingOrder;
                break;
            }
        }

        // 设置实例化对象及其子物体的渲染层
        SetSortingLayerRecursively(instancePrefab, layerName, sortingOrder);
    }

    void SetSortingLayerRecursively(GameObject obj, string sortingLayerName, int sortingOrder)
    {
        SpriteRenderer spriteRenderer = obj.GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            // 设置渲染层
            spriteRenderer.sortingLayerName = sortingLayerName;
            spriteRenderer.sortingOrder = sortingOrder;
        }

        // 递归设置子物体
        foreach (Transform child in obj.transform)
        {
            SetSortingLayerRecursively(child.gameObject, sortingLayerName, sortingOrder);
        }
    }
}
