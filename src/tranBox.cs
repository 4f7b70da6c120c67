/*
 * Card placement preview: setting PlantName loads the plant's "_1" prefab and builds a translucent
 * copy that follows the raw mouse and another that sits on this box. Each frame the box snaps to
 * the nearest point in GameManager.Points and hides its own sprite only when that snap yields the
 * origin.
 */
using UnityEngine;

public class tranBox : MonoBehaviour
{
    private string plantName = "PeaShooter";//方框中存储植物名字
    public string PlantName
    {
        get { return plantName; }
        set
        {
            plantName = value;

            // Every assignment rebuilds the preview, even if the name is unchanged.
            LoadPicture();
        }
    }
    public Color color;//方框颜色
    private GameObject mouseBox;//当前跟随鼠标的植物图片或影子
    [SerializeField]
    GameObject plant;//当前卡牌对应的植物预制体
    [SerializeField]
    GameObject mouseBoxPrefabs;//植物图片预制体的虚影

    public LayerMask plantLayer;

    //加载植物预制体并生成两个不同层级的副本
    public void LoadPicture()
    {
        AudioManager.Instance.PlayCardSound();

        // With the default name this loads the resource "PeaShooter_1".
        GameObject prefab = Resources.Load<GameObject>(PlantName + "_1");//拼接资源名称并加载预制体
        if (prefab != null)
        {
            mouseBox = Instantiate(mouseBoxPrefabs, transform.position, Quaternion.identity);//实例化植物图片虚影
            if (mouseBox == null)
            {
                Debug.LogError("Failed to instantiate mouseBox!");
                return;
            }
            // This copy rides with mouseBox and is scaled to 28; the second copy stays under this
            // box at scale 1.
            GameObject mousePlantModel = Instantiate(prefab, mouseBox.transform.position, Quaternion.identity);
            mousePlantModel.transform.parent = mouseBox.transform;

            GameObject gridPlantModel = Instantiate(prefab, transform.position, Quaternion.identity);
            gridPlantModel.transform.parent = transform;

            mousePlantModel.transform.localScale = new Vector3(28, 28, 28);
            gridPlantModel.transform.localScale = new Vector3(1f, 1f, 1f);

            SpriteRenderer parentRenderer = mousePlantModel.GetComponent<SpriteRenderer>();
            if (parentRenderer != null)
            {
                // Alpha 110 of 255 makes both copies roughly 43% opaque.
                parentRenderer.color = new Color32(255, 255, 255, 110);
            }

            SetSpriteColorForChildren(gridPlantModel, new Color32(255, 255, 255, 110));

            SpriteRenderer childRenderer = mouseBox.GetComponent<SpriteRenderer>();
            if (childRenderer != null && parentRenderer != null)
            {
                // mouseBox shows the same sprite as the plant model it carries.
                childRenderer.sprite = parentRenderer.sprite;
            }

            mouseBox.transform.localScale = new Vector3(1f, 1f, 1f);
            
            // Only the mouse copy moves to the "zombie" sorting layer; the grid copy keeps its
            // own.
            SetSortingLayerForChildren(mousePlantModel, "zombie");
        }
        else
        {
            Debug.LogError("Failed to load prefab: " + PlantName + "_1");
        }
    }
    //逐帧更新方框与mouseBox的位置
    void Update()
    {
        // Using the far clip plane as depth turns the screen point into a world point in front of
        // the camera.
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0, 0, Camera.main.farClipPlane));

        mousePos = GetStandardizeWorldPoint(mousePos);
        transform.position = mousePos;

        if (mouseBox != null)
        {
            Vector3 real_mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0, 0, Camera.main.farClipPlane));
            // The mouse copy follows the unsnapped mouse at z 0.
            mouseBox.transform.position = new Vector3(real_mousePos.x, real_mousePos.y, 0);
        }

        //判断不在网格时，重置不同对象相关状态
        if (mousePos.x == 0 && mousePos.y == 0 && mousePos.z == 0)
        {
            // The snap returns the origin when GameManager.Points is empty, since minDis stays 0
            // and currentpos keeps its default.
            GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 0);
        }
        else
        {
            GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 110);
        }
    }

    //查找最近的网格
    public Vector3 GetStandardizeWorldPoint(Vector3 worldPoint)    //记录最近的位置
    {
        float minDis = 0;
        Vector2 currentpos = new Vector2();    //记录该点坐标
        for (int i = 0; i < GameManager.Points.Count; i++)
        {    //找到距离最近的那个点
            // minDis of 0 marks no candidate yet, so the first point is always taken; distances
            // ignore z.
            if (Vector2.Distance(worldPoint, GameManager.Points[i]) < minDis || minDis == 0)
            {
                minDis = Vector2.Distance(worldPoint, GameManager.Points[i]);
                currentpos = GameManager.Points[i];
            }
        }

        // Example: mouse at (130, 0) with points (100, 0) and (300, 0) gives distances 30 and 170,
        // so (100, 0) is returned.
        if (minDis < 100)
        {
            return currentpos;
        }
        else
        {
            return new Vector3(-1500, 0, 0);//不在100距离的格子内迅速返回不在格子的坐标
        }
    }
    //递归设置图片渲染等级渲染层级
    private void SetSortingLayerForChildren(GameObject parent, string sortingLayerName)
    {
        // Walks the whole hierarchy depth-first so nested sprites draw on the same layer.
        if (parent == null) return;

        SpriteRenderer parentSpriteRenderer = parent.GetComponent<SpriteRenderer>();
        if (parentSpriteRenderer != null)
        {
            parentSpriteRenderer.sortingLayerName = sortingLayerName;
        }

        foreach (Transform child in parent.transform)
        {
            SpriteRenderer spriteRenderer = child.GetComponent<SpriteRenderer>();
            if (spriteRenderer != null)
            {
                spriteRenderer.sortingLayerName = sortingLayerName;
            }

            SetSortingLayerForChildren(child.gameObject, sortingLayerName);
        }
    }

    private void SetSpriteColorForChildren(GameObject parent, Color32 color)
    {
        // Applies the color to the root and every descendant sprite.
        if (parent == null) return;

        SpriteRenderer spriteRenderer = parent.GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            spriteRenderer.color = color;
        }

        foreach (Transform child in parent.transform)
        {
            SetSpriteColorForChildren(child.gameObject, color);
        }
    }
}
