using UnityEngine;

public class mousebox : MonoBehaviour
{
    private Camera mainCamera;
    /// <summary>
    /// ScreenToWorldPoint needs a distance from the camera. 10 units is used, and the object keeps
    /// its own z.
    /// </summary>
    private float zOffset = 10.0f;  // 鼠标盒子与相机的距离

    // Start is called before the first frame update
    void Start()
    {
        mainCamera = Camera.main;  // 获取主相机
        if (mainCamera == null)
        {
            Debug.LogError("Main Camera is not found in the scene!");
        }
    }

    // Update 会在每一帧运行时调用
    void Update()
    {
        if (mainCamera == null) return;

        // 获取鼠标在屏幕空间中的位置，并转换到世界空间
        Vector3 mousePosition = mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, zOffset));

        // 在 x 和 y 方向上设置 mousebox 的位置为鼠标位置
        transform.position = new Vector3(mousePosition.x, mousePosition.y, transform.position.z);
        // Any left or right click removes this object.
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
        {
            // 销毁喷气罐
            Destroy(gameObject);
        }
    }
}
