/*
 * Spawns a copy of prefab at this object's position on start and plays the car sound. It then
 * gives every SpriteRenderer in the copy's hierarchy one sorting layer and order. That value
 * starts as zombie with order 0. It is replaced by the prefab asset's own SpriteRenderer values
 * when that renderer exists, and finally by the first configured y range that contains the spawn
 * height.
 */
using UnityEngine;

public class death1 : MonoBehaviour
{
    [SerializeField] public GameObject prefab;
    [SerializeField]
    private SortingLayerByYRange[] sortingLayersByYRanges;

    [System.Serializable]
    public struct SortingLayerByYRange
    {
        public float minY;
        public float maxY;
        public string sortingLayerName;
        public int sortingOrder;
    }

    void Start()
    {
        
        Vector3 position = transform.position;
        AudioManager.Instance.PlaycarSound();
        GameObject instancePrefab = Instantiate(prefab, position, Quaternion.identity);
        // The values are read from the prefab asset rather than the new instance, so the fallback
        // is whatever the prefab was authored with.
        SpriteRenderer prefabRenderer = prefab.GetComponent<SpriteRenderer>();
        string layerName = "zombie"; // 默认值
        int sortingOrder = 0; // 默认值

        if (prefabRenderer != null)
        {
            layerName = prefabRenderer.sortingLayerName;
            sortingOrder = prefabRenderer.sortingOrder;
        }

        // 遍历所有 y 坐标范围，动态调整渲染层
        foreach (var range in sortingLayersByYRanges)
        {
            // Both bounds are inclusive and the first match wins. For y = 30 with ranges 0–50 then
            // 25–100, the 0–50 entry is used.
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

    /// <summary>
    /// Walks depth-first through every descendant, so nested sprites all end up with the same layer
    /// and order.
    /// </summary>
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
