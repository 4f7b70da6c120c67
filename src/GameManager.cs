/*
 * Runs planting for a level. Awake turns the scene's marker objects into the static Points list,
 * builds the level's seed cards into three layouts, sets the sun to 500 and loads the sun prefabs.
 * StartPlacePlant, called with a Card, sets the static isPlacing flag and spawns preview boxes.
 * Update then snaps the preview to the nearest point and hides it where IsPointOccupied finds a
 * name match; a left click places through PlacePlant and a right click cancels. PlacePlant loads
 * the plant from Resources, starts the card's cooldown, takes its cost and ends placement.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Only their positions are used: Awake copies each into Points and then destroys the marker
    /// object.
    /// </summary>
    [SerializeField] GameObject[] mapPoints;
    [SerializeField] GameObject tranBoxPrefab;
    [SerializeField] GameObject cardPrefab;
    /// <summary>
    /// Static, so other classes can see whether a placement is in progress. It is set by
    /// StartPlacePlant and cleared only by EndPlacement.
    /// </summary>
    public static bool isPlacing = false;

    [Header("UI相关")]
    [SerializeField] Image SunIcon;
    [SerializeField] Text SunNumberText;

    /// <summary>
    /// CreateCard puts cards 1 to 3 under layout1, cards 4 to 6 under layout2 and every later card
    /// under layout3.
    /// </summary>
    public Transform layout1;
    public Transform layout2;
    public Transform layout3;

    public Vector3 SunIconUIPos
    {
        // Converts the icon's screen-space position to world space through Camera.main, so a
        // camera tagged MainCamera must exist when this is read.
        get => Camera.main.ScreenToWorldPoint(SunIcon.transform.position);
    }

    /// <summary>
    /// Set by the first GameManager to run Awake; any later one destroys itself.
    /// </summary>
    public static GameManager Instance;
    /// <summary>
    /// Set in StartPlacePlant and read by Update and PlacePlant while placing; PlacePlant resets it
    /// to null.
    /// </summary>
    private Card currPlacingCard = null;
    /// <summary>
    /// Static; cleared and filled again in each level's Awake, so it holds only this level's points.
    /// </summary>
    public static List<Vector2> Points = new List<Vector2>();
    // 使用字典跟踪每个点的占用情况
    private Dictionary<Vector2, bool> pointOccupied = new Dictionary<Vector2, bool>();
    public GameObject prefabs_sun { get; private set; }
    public GameObject prefabs_sun2 { get; private set; }
    public GameObject prefabs_bluesun { get; private set; }

    private int sunNumber = 0;
    public int SunNumber
    {
        get => sunNumber;
        // Every assignment, including the subtraction in PlacePlant, rewrites the UI text; the
        // value has no lower bound here.
        set
        {
            sunNumber = value;
            SunNumberText.text = sunNumber.ToString();
        }
    }
    /// <summary>
    /// Never reset, so it counts every card this instance creates and alone decides the layout for
    /// each one.
    /// </summary>
    private int cardCount = 0;

    /// <summary>
    /// A second copy of the preview prefab, placed at the starting point. Update does not move it,
    /// and EndPlacement destroys it.
    /// </summary>
    GameObject mouseBox;
    GameObject tranBox;
    private void Awake()
    {
        if (Instance == null) Instance = this;
        else
        {
            // The duplicate is destroyed and returns before touching Points, so a level is set up
            // only once.
            Destroy(gameObject);
            return;
        }

        string sceneName = SceneManager.GetActiveScene().name;
        // Points is static and would otherwise keep the previous level's points.
        Points.Clear();
        foreach (var handlePoint in mapPoints)
        {
            Vector2 gridPos = new Vector2(handlePoint.transform.position.x, handlePoint.transform.position.y);
            // Each point is added, and its starting occupancy is recorded with the tag "plant".
            // That tag gives the prefix "pl", so any collider within one unit whose object name
            // starts with "pl" marks the point occupied.
            Points.Add(gridPos);
            // 检查每个点的初始占用状态
            pointOccupied[gridPos] = IsPointOccupied(gridPos, "plant");
            Destroy(handlePoint.gameObject);
        }
        // The scene name picks the card set, and any scene not listed, such as "level1-5", gets no
        // cards. For "level1-3" three cards are made, all under layout1.
        switch (sceneName)
        {
            case "level1-1":
                CreateCard("植物7", 100, 1f);
                break;
            case "level1-2":
                CreateCard("植物7", 150, 1f);
                CreateCard("植物1", 100, 1f);
                break;
            case "level1-3":
                CreateCard("植物7", 150, 1f);
                CreateCard("植物1", 100, 1f);
                CreateCard("植物5", 50, 6f);
                break;
            case "level1-4":
                CreateCard("植物7", 150, 1f);
                CreateCard("植物1", 100, 1f);
                CreateCard("植物5", 50, 6f);
                CreateCard("植物6", 250, 1f);
                break;
            case "level1-6":
                CreateCard("植物7", 150, 1f);
                CreateCard("植物1", 100, 1f);
                CreateCard("植物5", 50, 6f);
                CreateCard("植物6", 250, 1f);
                CreateCard("花盆1", 25, 1f);
                CreateCard("南瓜1", 125, 3f);
                break;
            case "level1-7":
                CreateCard("植物7", 150, 1f);
                CreateCard("植物1", 100, 1f);
                CreateCard("植物5", 50, 6f);
                CreateCard("植物6", 250, 1f);
                CreateCard("花盆1", 25, 1f);
                CreateCard("南瓜1", 125, 3f);
                CreateCard("植物3", 200, 2f);
                break;
            case "level1-8":
                CreateCard("植物7", 150, 1f);
                CreateCard("植物1", 100, 1f);
                CreateCard("植物5", 50, 6f);
                CreateCard("植物6", 250, 1f);
                CreateCard("花盆1", 25, 1f);
                CreateCard("南瓜1", 125, 3f);
                CreateCard("植物3", 200, 2f);
                CreateCard("植物4", 350, 2f);
                break;
        }
        // UI相关的初始化
        SunNumber = 500;
        prefabs_sun = Resources.Load<GameObject>("sun");
        prefabs_sun2= Resources.Load<GameObject>("sun2");
        prefabs_bluesun= Resources.Load<GameObject>("bluesun");
    }

    public void CreateCard(string name, int cost, float CD)
    {
        // The count rises before the layout is picked. The seventh card in "level1-7" has
        // cardCount 7 and goes under layout3.
        cardCount++; // 每生成一个卡牌计数加1
        Transform parentLayout;

        // 根据卡牌计数确定父布局
        if (cardCount <= 3)
        {
            parentLayout = layout1;
        }
        else if (cardCount <= 6)
        {
            parentLayout = layout2;
        }
        else
        {
            parentLayout = layout3;
        }

        // 实例化卡牌并设置属性
        Card card = Instantiate(cardPrefab, parentLayout).GetComponent<Card>();
        // cardPrefab must carry a Card component, or GetComponent returns null and these
        // assignments throw.
        card.PlantName = name;
        card.PlantCost = cost;
        card.CDTime = CD;
    }


    public void StartPlacePlant(Card card)
    {
        isPlacing = true;

        if (tranBoxPrefab != null)
        {
            // The preview starts at the point nearest the mouse's world position.
            Vector2 closestPoint = GetNearestPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
            this.tranBox = Instantiate(tranBoxPrefab, closestPoint, Quaternion.identity);
            this.tranBox.GetComponent<tranBox>().PlantName = card.PlantName;
            this.tranBox.SetActive(false);  // 初始状态下不显示 tranBox
            currPlacingCard = card;  // 保存当前放置的卡牌
            mouseBox = Instantiate(tranBoxPrefab, closestPoint, Quaternion.identity);
        }
        else
        {
            Debug.LogError("tranBoxPrefab is not assigned.");
        }
    }

    public void PlacePlant(Vector3 pos)
    {
        // Rounds to whole units before the occupancy test; for example, (2.6, -1.4) becomes (3,
        // -1).
        Vector2 snappedPos = new Vector2(Mathf.Round(pos.x), Mathf.Round(pos.y));
        // IsPointOccupied compares only the first two characters of this name. So "植物1" and "植物7"
        // both match any object whose name starts with "植物", and they block each other.
        string cardName = currPlacingCard.PlantName;
        if (IsPointOccupied(snappedPos, cardName)) return; // 如果点被占用，阻止放置

        // 加载预制件
        GameObject plantPrefab = Resources.Load<GameObject>("plants/" + currPlacingCard.PlantName);
        // If Resources/plants has no prefab by that name, the method returns before any sun is
        // spent or any cooldown is started.
        if (plantPrefab == null) return;

        // 实例化预制件
        GameObject newPlant = Instantiate(plantPrefab, pos, Quaternion.identity);
        // 设置新植物的名称以便识别
        newPlant.name = cardName;

        // 占用地图点
        if (!pointOccupied.ContainsKey(snappedPos))
        {
            pointOccupied[snappedPos] = true;
        }

        // 播放生长特效和音效
        Vector3 growPos = pos;
        // The grow effect sits 75 units below the plant and is destroyed 0.2 seconds after it
        // appears.
        growPos.y -= 75;
        GameObject ps = Instantiate(Resources.Load<GameObject>("grow"), growPos, Quaternion.identity);
        AudioManager.Instance.PlayGrowSound();
        Destroy(ps, 0.2f);

        // 设置植物位置和其他属性
        newPlant.GetComponent<plantbase>().SetPosition(snappedPos);
        SpriteRenderer spriteRenderer = newPlant.GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            float stepPoint = 0.01f;  // 每个单位的层级增量
            // The order is round(0.01 × (x − y)), so plants lower down and further right draw on
            // top. At (200, -100) it is round(3) = 3.
            int sortingOrder = Mathf.RoundToInt(0 - pos.y * stepPoint + pos.x * stepPoint);
            spriteRenderer.sortingOrder = sortingOrder;
        }

        // 更新游戏状态
        currPlacingCard.EnterCD();
        // Cooldown and cost are applied only after a plant was actually created; the early returns
        // above leave both untouched.
        SunNumber -= currPlacingCard.PlantCost;
        currPlacingCard = null;
        if (this.tranBox != null)
            Destroy(this.tranBox.gameObject);
        EndPlacement();
    }

    private void Update()
    {
        // While placing, the preview follows the mouse, snapped to the nearest point, and is shown
        // only over free points.
        if (isPlacing && this.tranBox != null)
        {
            Vector2 closestPoint = GetNearestPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
            this.tranBox.transform.position = closestPoint;
            string cardName = currPlacingCard.PlantName;
            if (IsPointOccupied(closestPoint, cardName))
            {
                this.tranBox.SetActive(false);
            }
            else
            {
                this.tranBox.SetActive(true);
            }
        }

        if (isPlacing)
        {
            // A left click places only when the preview is visible. Either way placement ends, so
            // clicking an occupied point cancels.
            if (Input.GetMouseButtonDown(0))
            {
                if (this.tranBox != null && this.tranBox.activeSelf)
                {
                    PlacePlant(this.tranBox.transform.position);
                }
                EndPlacement();
            }
            else if (Input.GetMouseButtonDown(1))
            {
                // A right click cancels without spending sun or starting a cooldown.
                EndPlacement();
            }
        }
    }

    // 在障碍物被移除或其他情况下释放点
    public void ReleasePoint(Vector2 gridPos, string tag)
    {
        // Positions that are not already keys are ignored, so this only clears points recorded
        // earlier.
        if (pointOccupied.ContainsKey(gridPos))
        {
            pointOccupied[gridPos] = false;
        }
    }

    private Vector2 GetNearestPoint(Vector2 position)
    {
        // Points must hold at least one entry, or indexing it throws. Ties keep the earlier point
        // because the comparison is strict.
        Vector2 closestPoint = Points[0];
        float closestDistance = Vector2.Distance(position, closestPoint);
        foreach (var point in Points)
        {
            float distance = Vector2.Distance(position, point);
            if (distance < closestDistance)
            {
                closestDistance = distance;
                closestPoint = point;
            }
        }
        return closestPoint;
    }

    // 结束放置模式
    private void EndPlacement()
    {
        
        // Each reference is nulled after Destroy, so a repeated call, such as the one Update makes
        // after PlacePlant, skips what is already gone.
        isPlacing = false;
        if (this.tranBox != null)
        {
            Destroy(this.tranBox.gameObject);
            this.tranBox = null; // 确保在销毁之后将引用清空
        }
        if(mouseBox!=null)
        {
            Destroy(mouseBox.gameObject);
            mouseBox = null;
        }
    }


    private Vector2 SnapToGrid(Vector3 position)
    {
        float gridSize = 1f;
        // Rounds each coordinate to the nearest multiple of gridSize; with a size of 1 this is
        // plain rounding.
        return new Vector2(Mathf.Round(position.x / gridSize) * gridSize, Mathf.Round(position.y / gridSize) * gridSize);
    }

    public RaycastHit2D GetRay(Vector2 origin, Vector2 direction, float distance, LayerMask layerMask)
    {
        // Normalising makes distance a length in world units whatever the input's magnitude. The
        // red debug line appears only in the Scene view.
        Vector2 newDirection = direction.normalized;
        RaycastHit2D hit = Physics2D.Raycast(origin, newDirection, distance, layerMask);
        Debug.DrawRay(origin, newDirection * distance, Color.red);
        return hit;
    }

    private bool IsPointOccupied(Vector2 point, string tag)
    {
        // Finds every 2D collider within one world unit of the point, then checks object names
        // against the tag's first two characters, or fewer if the tag is shorter.
        Collider2D[] hitColliders = Physics2D.OverlapCircleAll(point, 1f);
        string prefix = tag.Substring(0, Mathf.Min(2, tag.Length));
        foreach (var hitCollider in hitColliders)
        {
            // 检查碰撞体的名称是否以tag开头
            if (hitCollider.gameObject.name.StartsWith(prefix))
            {
                return true;  // 点被占用
            }
        }
        return false;  // 点未被占用
    }
}
