/*
 * Turns this object into a pick-up-and-move tool for plants. For the first 4.5 s all input is
 * ignored; after that a left click on the tool selects it, enlarges it and makes it follow the
 * cursor. While selected, clicking a plantLayer object under the cursor picks it up, and the plant
 * then follows the cursor with an offset and its collider disabled. The next left click inside the
 * play area drops it on the nearest free point from GameManager.Points, while a click outside the
 * area resets the tool and sends the plant back where it was picked up. targetedPlant,
 * plantCollider and plantInitialPosition carry the plant across frames.
 */
using UnityEngine;

public class Van : MonoBehaviour
{
    private Camera mainCamera;
    

    private bool isShovelSelected = false;
    private Vector3 originalPosition;
    private Vector3 originalScale;  //原来在update上面的

    
    private GameObject targetedPlant;
    private SpriteRenderer plantSpriteRenderer;
    private Vector3 plantInitialPosition;

    /// <summary>
    /// Input stays blocked until timeSinceDisabled passes 4.5 s; the counter is never reset, so the
    /// block happens once per object.
    /// </summary>
    private float disableInputTime = 4.5f;
    private float timeSinceDisabled = 0.0f;
    

     public LayerMask plantLayer;  // 确保只选择正确的图层
    private Collider2D plantCollider;  // 植物碰撞体
    
    void Start()
    {
        mainCamera = Camera.main;  //这不是老朋友了吗，同上
        originalPosition = transform.position;
        originalScale = transform.localScale; // 保存原始大小
    }

    void Update()
    {
        if (timeSinceDisabled < disableInputTime)
        {
            timeSinceDisabled += Time.deltaTime;
            return; // 禁用输入一段时间
        }

        if (Input.GetMouseButtonDown(0))
        {
            Vector3 mousePosition = mainCamera.ScreenToWorldPoint(Input.mousePosition);
            // Inside the bounds a click drops a carried plant or tries to select the tool; outside
            // them it always resets, which also returns a carried plant.
            if (IsWithinBounds(mousePosition))
            {
                if (targetedPlant != null)
                {
                    PlantPlant();
                }
                else
                {
                    SelectShovel();
                }
            }
            else
            {
                ResetShovel();
            }
                
        }
        

        if (isShovelSelected)
        {
            
            FollowMouse();
            // This runs in the same frame as the click handled above, so the click that selects
            // the tool can also pick up a plant under the cursor; after a successful drop
            // isShovelSelected is false and this block is skipped.
            CheckIfNearPlant();
            if (targetedPlant != null) {
                FollowMouse2();
            }

            

        }
    }

    void SelectShovel()
    {
        Vector3 mousePosition = mainCamera.ScreenToWorldPoint(Input.mousePosition);  //和鼠标有关的效果按道理是不需要改的
        RaycastHit2D hit = Physics2D.Raycast(new Vector2(mousePosition.x, mousePosition.y), Vector2.zero);

        if (hit.collider != null && hit.collider.gameObject == this.gameObject)
        {
            // Clicking the tool while it is already selected does nothing here; deselecting
            // happens only through ResetShovel.
            if (isShovelSelected==false)
            {
                AudioManager.Instance.PlayShovelSound();
                isShovelSelected = true;
                transform.localScale = originalScale * 1.5f; // 增加50%大小
            }
        }
        
    }

    void FollowMouse()
    {
        if (isShovelSelected)
        {
            Vector3 mousePosition = mainCamera.ScreenToWorldPoint(Input.mousePosition);
            mousePosition.z = 0; // 在2D中，我们只需要X和Y坐标
            transform.position = mousePosition;
        }
        
    }

    void FollowMouse2() //这个函数是为了让植物跟随铲子移动
    {
        if (targetedPlant != null)
        {
            Vector3 mousePosition = mainCamera.ScreenToWorldPoint(Input.mousePosition);
            // The plant sits 30 units right of and 100 units above the cursor's world point, e.g.
            // a cursor at (0, 0) puts it at (30, 100), with z 10 beyond the camera's z.
            mousePosition += new Vector3(30,100,10);
            targetedPlant.transform.position = mousePosition;

            // 防止在拖动时触发其他碰撞体的碰撞事件
        if (plantCollider != null)
            {
                plantCollider.enabled = false; // 禁用碰撞体
            }
        }
    }

    void CheckIfNearPlant()
    {

        if (targetedPlant != null) {
            return;
        }
        
        Vector3 mousePosition = Input.mousePosition;
        // ScreenToWorldPoint takes z as distance in front of the camera, so negating the camera's
        // z puts the ray origin on the world z = 0 plane, e.g. a camera at z = -10 gives distance
        // 10.
        mousePosition.z = mainCamera.transform.position.z * -1; // 设置Z轴

        Vector3 rayOrigin = mainCamera.ScreenToWorldPoint(mousePosition);
        RaycastHit2D[] hits = Physics2D.RaycastAll(rayOrigin, Vector2.zero);

        float closestDistance = Mathf.Infinity;
        GameObject closestObject = null;

        // 使用你提供的判断条件
        foreach (RaycastHit2D hit in hits)
        {
            int layerMask = plantLayer;  // 这里的plantLayer只有plant
            // 1 << layer turns the hit's layer index into a bit, e.g. layer 8 gives 256, and the
            // hit is kept only if plantLayer has that bit.
            if ((1 << hit.collider.gameObject.layer & layerMask) != 0)
            {
                float distance = Vector3.Distance(hit.collider.transform.position, rayOrigin);
                if (distance < closestDistance)
                {
                    closestDistance = distance;
                    closestObject = hit.collider.gameObject;
                    if (closestObject != null)
                    {
                        // These two fields are updated on hover as well, not only on pickup, so
                        // they follow the closest plant under the cursor.
                        plantSpriteRenderer = closestObject.GetComponent<SpriteRenderer>();
                        plantCollider= closestObject.GetComponent<Collider2D>();
                    }
                    // A click during the scan picks up the closest object found so far, and a
                    // closer hit later in the array replaces it; plantInitialPosition is where
                    // ResetShovel will send it back.
                    if (Input.GetMouseButtonDown(0))
                        {   
                            AudioManager.Instance.PlayCardSound();
                            targetedPlant = closestObject;
                            plantInitialPosition = closestObject.transform.position;
                        }
                }
            }
        }
    }

    private void PlantPlant()
    {
        if (targetedPlant != null)
        {
            // 获取鼠标的世界坐标
            Vector3 mousePosition = mainCamera.ScreenToWorldPoint(Input.mousePosition);

            // 找到最近的地图控制点
            Vector2 closestMapPoint = FindClosestMapPoint(mousePosition);

            // FindClosestMapPoint returns Vector2.zero when GameManager.Points is empty, and that
            // value is taken here as no point found; a point outside the bounds is refused too,
            // and in both cases the plant stays on the cursor.
            if (closestMapPoint != Vector2.zero && IsWithinBounds(closestMapPoint))  // 确保找到了地图点
            {
                // 检查地图控制点是否已经有植物
                if (!IsPointOccupied(closestMapPoint, targetedPlant))
                {
                    // 放置植物
                    AudioManager.Instance.PlayGrowSound();
                    // The parent is cleared keeping the world position, then the plant is set on
                    // the map point at z = 0.
                    targetedPlant.transform.SetParent(null, true);  // 解除父对象关系
                    targetedPlant.transform.position = new Vector3(closestMapPoint.x, closestMapPoint.y, 0);
                    // 重新启用碰撞体
                    if (plantCollider != null)
                    {
                        plantCollider.enabled = true; 
                    }
                    // 重置targetedPlant
                    targetedPlant = null;
                    ResetShovel();  // 放置后重置铲子
                }
                else
                {
                    // An occupied point leaves the plant carried, so the player can click another
                    // spot.
                    Debug.Log("该位置已被占用，无法放置植物。");
                }
            }
        }
    }

    

    private Vector2 FindClosestMapPoint(Vector3 position)
    {
        Vector2 closestPoint = Vector2.zero;
        float minDistance = Mathf.Infinity;

        // 从 GameManager 的 Points 中查找最近的点
        foreach (Vector2 point in GameManager.Points)
        {
            float distance = Vector2.Distance(position, point);
            if (distance < minDistance)
            {
                minDistance = distance;
                closestPoint = point;
            }
        }

        return closestPoint;
    }

    private bool IsPointOccupied(Vector2 point, GameObject excludePlant = null)
    {
        // Any plantLayer collider within 1 unit of the point, other than the excluded plant,
        // counts as occupied.
        Collider2D[] colliders = Physics2D.OverlapCircleAll(point, 1f, plantLayer); // 半径1米内的碰撞体
        foreach (Collider2D collider in colliders)
        {
            if (collider.gameObject != excludePlant)
            {
                return true;  // 如果找到了除 targetedPlant 之外的其他物体，则认为该点被占用
            }
        }
        return false;
    }


    void ResetShovel()
    {
        isShovelSelected = false;
        Vector3 pos = originalPosition;
        // The reset position is 950 units below the position saved in Start, not that position
        // itself.
        pos.y = pos.y - 950f;
        transform.position = pos;
        transform.localScale = originalScale;
        if (targetedPlant != null)
        {
            // 解绑植物
            targetedPlant.transform.SetParent(null, true);
            // A plant still carried at reset goes back to its pickup position, gets its collider
            // back and has every child sprite set to the "plants" sorting layer.
            targetedPlant.transform.position = plantInitialPosition; // 返回最初位置
            // 重新启用碰撞体
            if (plantCollider != null)
            {
                plantCollider.enabled = true; 
            }

            ResetPlantChildSortingLayer(targetedPlant);
            targetedPlant = null;
        }
    }

    void ResetPlantColor()
    {
        if (targetedPlant != null)
        {
            plantSpriteRenderer.color = Color.white;  // 将植物颜色重置为白色
        }
    }

    private bool IsWithinBounds(Vector2 point)
    {
        // The play area is x from -885 to 775 and y from -500 to 550 in world units, edges
        // included; e.g. (800, 0) is outside.
        return point.x >= -885 && point.x <= 775 && point.y <= 550 && point.y >= -500;
    }
    
    private void ChangePlantChildSortingLayer(GameObject plant, string sortingLayerName)
    {
        if (plant != null)
        {
            foreach (SpriteRenderer renderer in plant.GetComponentsInChildren<SpriteRenderer>())
            {
                renderer.sortingLayerName = sortingLayerName;
            }
        }
    }

    // 将植物及其所有子元素的Sorting Layer设置成"plants"
    private void ResetPlantChildSortingLayer(GameObject plant)
    {
        if (plant != null)
        {
            foreach (SpriteRenderer renderer in plant.GetComponentsInChildren<SpriteRenderer>())
            {
                renderer.sortingLayerName = "plants";
            }
        }
    }
}
