/*
 * Drives one seed card of the plant bar: it shows the sun cost, runs a cooldown mask, grays the
 * card while sun is short or the cooldown runs, and starts placement through GameManager when
 * clicked while ready. Start caches the original colors and, after a delay read from
 * SkySunManager, starts the first cooldown; Update then rechecks the gray state every frame.
 * isColorChanged and hasPlacingTint track the two gray states separately, so colors are written
 * only when a state changes or a click ends placing. Color changes walk the cover and card image
 * subtrees but leave the mask's color alone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Card : MonoBehaviour
{
    private string plantName;//植物名字属性
    public string PlantName
    {
        get { return plantName; }
        set
        {
            plantName = value;
            // Looks up a prefab named after the plant with "_1" appended, e.g. "X" loads "X_1"; a
            // name with no such prefab only stores the string and keeps the current cover.
            GameObject plantResource = Resources.Load<GameObject>(plantName + "_1");
            if (plantResource != null)//当plantName不是我们填写的，而是植物鱼洞名的时候
            {
                //coverImage已有东西时，将coverImage的子对象转移到新建的image中
                List<Transform> children = new List<Transform>();
                foreach (Transform child in coverImage.transform)
                {
                    children.Add(child);
                }
                // Children were gathered before this point and are reparented below; Destroy takes
                // effect at the end of the frame, so moving them in the same call keeps them from
                // being destroyed with the old cover.
                if (coverImage != null)
                {
                    Destroy(coverImage.gameObject);
                }
                // The instance becomes a child of the card and replaces coverImage, placed 30
                // units below the card's center at 7 times scale.
                GameObject plant = Instantiate(plantResource, transform);
                plant.name = "CoverImage";
                coverImage = plant.GetComponent<Image>();
                plant.transform.localPosition = new Vector3(0, -30, 0);
                plant.transform.localScale = Vector3.one * 7;
                foreach (Transform child in children)
                {
                    child.SetParent(plant.transform);
                }
            }
        }
    }//句首大写的原因：这些都是属性，而不是变量

    [SerializeField]
    private Text costText;

    [SerializeField]
    private Image coverImage;
    [SerializeField]
    private Image cardImage;
    [SerializeField]
    private Image maskImage;
    private float firstTime;
    private SkySunManager skySunManager;
    private int plantCost;//植物阳光消耗(私有成员)
    public int PlantCost//对阳光消耗的读取
    {
        get { return plantCost; }
        set
        {
            plantCost = value;
            // Setting the cost also rewrites the label, so costText must be assigned before the
            // first set.
            costText.text = plantCost.ToString();
        }
    }
    private Color originalCoverColor;
    private Color originalCardColor;
    private Color insufficientSunColor = new Color(0.627451f, 0.627451f, 0.627451f);  // 阳光不足时卡片的颜色
    private Color coolingDownColor = new Color(0.627451f, 0.627451f, 0.627451f);  // 冷却时的颜色
    public float CDTime;//冷却时长
    /// <summary>
    /// currCDTime starts at 0, so until the first cooldown finishes the card counts as cooling
    /// down: with CDTime 7.5, CheckColorChange keeps it gray and BeginPlacing refuses it until
    /// currCDTime reaches 7.5.
    /// </summary>
    public float currCDTime;//剩余冷却时长
    public void EnterCD()//开始冷却
    {
        //卡片遮罩显示
        maskImage.transform.localScale = Vector3.one;
        // Resetting to 0 is what makes CheckColorChange and BeginPlacing treat the card as cooling
        // down again.
        currCDTime = 0.0f;
        StartCoroutine(CountCDTime());//开启协程，每帧累加经过的时间
    }
    IEnumerator CountCDTime()//计算冷却时长
    {
        // Each step waits one frame and adds that frame's time, so the countdown lasts CDTime at
        // any frame rate. The mask's y scale goes from 1 to 0.
        while (currCDTime < CDTime)
        {
            yield return null;
            currCDTime += Time.deltaTime;
            maskImage.transform.localScale = new Vector3(1, 1 - currCDTime / CDTime, 1);
        }
    }


    private bool isColorChanged;//判断颜色是否为灰白色
    private bool hasPlacingTint;//判断颜色是否为透明色

    void Start()
    {
        skySunManager = SkySunManager.Instance;
        if (skySunManager != null)
        {
            // The first cooldown starts half a second before the value returned for "SunTime1";
            // with no manager firstTime stays 0 and the cooldown starts right away.
            firstTime = skySunManager.GetProperty("SunTime1")-0.5f;
        }
        // 继续在 Start 方法中缓存 Image 组件和初始颜色
        cardImage = GetComponent<Image>();
        originalCoverColor = coverImage.color;
        originalCardColor = cardImage.color;
        StartCoroutine(DelayedEnterCD(firstTime));
    }




    IEnumerator DelayedEnterCD(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        EnterCD();  // 调用 Card 类的 EnterCD 函数
    }

    void Update()
    {
        // 玩家按一下鼠标取消选中的植物，把状态恢复成初始的
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
        {
            // hasPlacingTint is set only by BeginPlacing. Any mouse click restores the gray
            // placing tint to the original colors.
            if (hasPlacingTint)
            {
                ResetColors();
                hasPlacingTint = false;
            }
        }
        CheckColorChange();
    }

    void ResetColors()
    {
        ChangeImageColor(coverImage, originalCoverColor);
        ChangeImageColor(cardImage, originalCardColor);
    }



    void CheckColorChange()
    {
        // Sun shortage wins over cooldown when the tint is chosen, though both colors hold the
        // same value. Colors change only on entering or leaving the gray state: with a cost of 75
        // and the cooldown over, sun dropping from 100 to 50 grays the card once, and reaching 75
        // again restores it.
        if (GameManager.Instance.SunNumber < plantCost || currCDTime < CDTime)
        {
            if (!isColorChanged)
            {
                Color changeColor = GameManager.Instance.SunNumber < plantCost ? insufficientSunColor : coolingDownColor;
                ChangeImageColors(changeColor);
                isColorChanged = true;
            }
        }
        else
        {
            if (isColorChanged)
            {
                ResetColors();
                isColorChanged = false;
            }
        }
    }



    public void BeginPlacing()
    {
        // Placement starts only when both conditions CheckColorChange tests are clear, so a grayed
        // card ignores the click; the darker placing tint then stays until a mouse click in Update
        // restores the original colors.
        if (GameManager.Instance.SunNumber >= plantCost && currCDTime >= CDTime)
        {
            // 如果阳光数量足够并且不在CD中，开始放置植物
            GameManager.Instance.StartPlacePlant(this);
            // 将卡片和植物贴图颜色改为灰色
            Color changeColor = new Color(60 / 255f, 60 / 255f, 60 / 255f, 1f);
            ChangeImageColors(changeColor);
            hasPlacingTint = true;
        }
    }



    void ChangeImageColors(Color color)
    {
        ChangeImageColor(coverImage, color);
        ChangeImageColor(cardImage, color);
    }

    void ChangeImageColor(Image image, Color color)
    {
        // Returning on the mask keeps the cooldown overlay's own color.
        if (image == maskImage)
        {
            return;
        }
        image.color = color;
        RecursiveChangeColor(image.transform, color);
    }

    void RecursiveChangeColor(Transform parent, Color color)
    {
        foreach (Transform child in parent)
        {
            // A child carrying the mask Image is skipped with its whole subtree; children with
            // neither an Image nor a SpriteRenderer are still descended into.
            if (child.GetComponent<Image>() != maskImage)
            {
                // 改变子对象的Image颜色
                Image childImage = child.GetComponent<Image>();
                if (childImage != null)
                {
                    childImage.color = color;
                }

                // 改变子对象的SpriteRenderer颜色
                SpriteRenderer spriteRenderer = child.GetComponent<SpriteRenderer>();
                if (spriteRenderer != null)
                {
                    spriteRenderer.color = color;
                }

                // 递归处理子对象的子对象
                RecursiveChangeColor(child, color);
            }
        }
    }
}
