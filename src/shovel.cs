/*
 * Turns this object into a removal tool. After 4.5 s of ignored input, a left click on the tool
 * selects it, enlarges it and makes it follow the cursor; while selected, the closest plant,
 * umbrella or wallet object under the cursor is tinted light gray each frame and becomes the
 * target. A left click destroys the current target before the selection is toggled or reset, and a
 * right click clears the target and resets the tool. plantSpriteRenderer remembers the tinted
 * sprite so the tint can be set back to white.
 */
using UnityEngine;

public class shovel : MonoBehaviour
{
    private Camera mainCamera;

    private bool isShovelSelected = false;
    private Vector3 originalPosition;
    private Vector3 originalScale;  //原来在update上面的

    private GameObject targetedPlant;  //这个我把原来的_PlantToBeRemoved改了，加了换色效果
    private SpriteRenderer plantSpriteRenderer;

    private float disableInputTime = 4.5f;
    private float timeSinceDisabled = 0.0f;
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
            // DestroyPlant runs first, using the target set by the previous frame's
            // CheckIfNearPlant; SelectShovel then toggles the tool if the click hit it and resets
            // it otherwise.
            DestroyPlant();
            SelectShovel();//这个是保留了喷气罐点击的特征，主要就是点击铲子以外的区域也会取消选中铲子，我印象中喷气罐好像是最大值，我感觉铲子如果取消可以直接取消不能再点
        }
        else if (Input.GetMouseButtonDown(1))
        {
            ResetPlantColor();
            targetedPlant = null;
            //在原本取消的时候也要把还原植物颜色
            ResetShovel();
        }

        if (isShovelSelected)
        {
            FollowMouse();
            CheckIfNearPlant(); //添加了这个函数，将植物颜色改掉，因为铲子的碰撞箱是锚定射线的，所以铲子周围的都会被改色，射线吧
        }
    }

    void SelectShovel()
    {
        Vector3 mousePosition = mainCamera.ScreenToWorldPoint(Input.mousePosition);  //和鼠标有关的效果按道理是不需要改的
        RaycastHit2D hit = Physics2D.Raycast(new Vector2(mousePosition.x, mousePosition.y), Vector2.zero);

        if (hit.collider != null && hit.collider.gameObject == this.gameObject)
        {
            if (isShovelSelected)  //这个就是更改选中状态，取消功能原本是放在这里，改了就不写注释了
            {
                ResetShovel();
            }
            else
            {
                AudioManager.Instance.PlayShovelSound();
                isShovelSelected = true;
                transform.localScale = originalScale * 1.5f; // 增加50%大小
            }
        }
        else
        {
            ResetShovel();
        }
    }

    void FollowMouse()
    {
        Vector3 mousePosition = mainCamera.ScreenToWorldPoint(Input.mousePosition);
        mousePosition.z = 0; // 在2D中，我们只需要X和Y坐标
        transform.position = mousePosition;
    }

    void CheckIfNearPlant()
    {
        Vector3 mousePosition = Input.mousePosition;
        // Negating the camera's z puts the ray origin on the world z = 0 plane, e.g. a camera at z
        // = -10 gives distance 10.
        mousePosition.z = mainCamera.transform.position.z * -1; // 设置Z轴

        Vector3 rayOrigin = mainCamera.ScreenToWorldPoint(mousePosition);
        RaycastHit2D[] hits = Physics2D.RaycastAll(rayOrigin, Vector2.zero);

        float closestDistance = Mathf.Infinity;
        GameObject closestObject = null;

        // 使用你提供的判断条件
        foreach (RaycastHit2D hit in hits)
        {
            // The mask accepts three layers, and only hits on one of them are compared by distance
            // from the cursor.
            int layerMask = LayerMask.GetMask("plant", "umbrella", "wallet");
            if ((1 << hit.collider.gameObject.layer & layerMask) != 0)
            {
                float distance = Vector3.Distance(hit.collider.transform.position, rayOrigin);
                if (distance < closestDistance)
                {
                    closestDistance = distance;
                    closestObject = hit.collider.gameObject;
                }
            }
        }
        // The previous highlight is set back to white before a new one is chosen, so moving from
        // one object to another leaves the earlier one white; with nothing under the cursor the
        // target is cleared.
        ResetPlantColor();
        if (closestObject != null)
        {
            plantSpriteRenderer = closestObject.GetComponent<SpriteRenderer>();
            if (plantSpriteRenderer != null)
            {
                Color color = new Color(0.8f, 0.8f, 0.8f);
                
                plantSpriteRenderer.color = color;
            }
            targetedPlant = closestObject;
        }
        else
        {
            
            targetedPlant = null;
        }
    }

    void DestroyPlant()
    {
        if (targetedPlant != null)
        {
            //添加植物死亡音效
            Destroy(targetedPlant);
            AudioManager.Instance.PlayGrowSound();
            targetedPlant = null;
        }
    }
    void ResetShovel()
    {
        isShovelSelected = false;
        Vector3 pos = originalPosition;
        // The tool returns to 950 units below its Start position with its original scale.
        pos.y = pos.y - 950f;
        transform.position = pos;
        transform.localScale = originalScale;
        ResetPlantColor();
    }

    void ResetPlantColor()
    {
        if (targetedPlant != null && plantSpriteRenderer != null)
        {
            plantSpriteRenderer.color = Color.white;  // 将植物颜色重置为白色
        }
    }
}
