/*
 * Drops sky suns on a timer: the first instance becomes Instance, Start takes the sun prefab from
 * GameManager, and CreateSun runs after SunTime1 seconds and then every 8 seconds, placing a copy
 * at a random x from -600 to 600 at height 400 under this object and giving its sun2 a random stop
 * height.
 */
using UnityEngine;

public class SkySunManager : MonoBehaviour
{
    public static SkySunManager Instance { get; private set; }

    [SerializeField]
    private float SunTime1;//天上掉落阳光的开局首轮等待时间

    private float creatsunPosY = 400;//天空阳光的y轴
    private float creatsunMaxPosX = 600;//阳光可能性最大的xz轴距离
    private float creatsunMinPosX = -600;//阳光可能性最小的xz轴距离

    void Awake()
    {
        // 初始化单例
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Only "SunTime1" is recognised; any other name logs an error and returns 0.
    /// </summary>
    public float GetProperty(string propertyName)
    {
        if (propertyName == nameof(SunTime1))
        {
            return SunTime1;
        }
        Debug.LogError("Property not found: " + propertyName);
        return 0f;
    }

    private GameObject prefabs_sun2;//阳光的预制体
    
    void Start()
    {
        prefabs_sun2 = GameManager.Instance.prefabs_sun2;

        InvokeRepeating("CreateSun", SunTime1, 8f);
    }
    private void CreateSun()
    {
        if (prefabs_sun2 != null)
        {
            float creatsunPosX = Random.Range(creatsunMinPosX, creatsunMaxPosX);
            Vector3 creatsunPos = new Vector3(creatsunPosX, creatsunPosY, 0);

            GameObject sunObj = Instantiate(prefabs_sun2, creatsunPos, Quaternion.identity, transform);
            sun2 sun = sunObj.GetComponent<sun2>();

            if (sun != null)
            {
                // Integer overload of Random.Range, so the stop height is a whole number from -200
                // to 99.
                float downTargetPosY = Random.Range(-200, 100);
                sun.InitForSky(downTargetPosY, creatsunPosX, creatsunPosY);
            }
        }
    }
}
