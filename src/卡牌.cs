/*
 * Lets a conveyor card be dragged onto one of 15 fixed points. OnMouseDown plays a sound and
 * creates a "FollowingCard" sprite, which Update keeps under the mouse. Near a point, Update shows
 * a half-transparent copy there, and a right click cancels. When the mouse is within 50 units of a
 * point on press or release, 子弹预制体 is created at the nearest point and the follower, the preview
 * and this card are destroyed. Releasing farther away removes only the follower, so the card can
 * be picked again.
 */
using System.Collections.Generic;
using UnityEngine;

public class 卡牌 : MonoBehaviour
{
    [SerializeField] private Sprite 卡牌Sprite;
    [SerializeField] private GameObject 子弹预制体;
    [SerializeField] private float size;
    /// <summary>
    /// Filled in Start with three columns (x −530, −380, −230), each with five rows 180 apart, from
    /// y 330 down to −390.
    /// </summary>
    private List<Vector2> Points = new List<Vector2>();
    private GameObject 跟随卡牌;
    private GameObject 透明卡牌;
    private Vector2 透明卡牌对应点;
    private bool 已生成卡牌;
    private bool 已生成子弹;
    public int id;
    /// <summary>
    /// Shared by every instance, so Start gives each card a different id.
    /// </summary>
    private static int nextId = 0;

    void Start()
    {
        id = nextId++;
        Points.Add(new Vector2(-530, -30));
        Points.Add(new Vector2(-530, 150));
        Points.Add(new Vector2(-530, 330));
        Points.Add(new Vector2(-530, -210));
        Points.Add(new Vector2(-530, -390));
        Points.Add(new Vector2(-380, -30));
        Points.Add(new Vector2(-380, 150));
        Points.Add(new Vector2(-380, 330));
        Points.Add(new Vector2(-380, -210));
        Points.Add(new Vector2(-380, -390));
        Points.Add(new Vector2(-230, -30));
        Points.Add(new Vector2(-230, 150));
        Points.Add(new Vector2(-230, 330));
        Points.Add(new Vector2(-230, -210));
        Points.Add(new Vector2(-230, -390));
    }

    void Update()
    {
        if (跟随卡牌 != null)
        {
            跟随卡牌.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Shifts z by 10 from the depth that ScreenToWorldPoint returns for the zero-depth
            // mouse position.
            跟随卡牌.transform.position += new Vector3(0, 0, 10);

            if (Input.GetMouseButtonDown(1)) // 右键单击
            {
                Destroy(跟随卡牌);
                if (透明卡牌 != null)
                {
                    Destroy(透明卡牌);
                }
                跟随卡牌 = null;
                已生成卡牌 = false;
            }

            if (跟随卡牌 != null)
            {
                foreach (var point in Points)
                {
                    // Takes the first point in list order that is within 100 units. The check
                    // below removes a preview once the follower is more than 50 units from its
                    // point, so a preview only lasts while within 50.
                    if (跟随卡牌 != null && 跟随卡牌.transform != null && Vector2.Distance(跟随卡牌.transform.position, point) < 100)
                    {
                        if (透明卡牌 == null)
                        {
                            透明卡牌 = new GameObject("TransparentCard");
                            透明卡牌.transform.position = point;
                            透明卡牌.transform.position += new Vector3(0, 0, 10);
                            SpriteRenderer transparentSpriteRenderer = 透明卡牌.AddComponent<SpriteRenderer>();
                            transparentSpriteRenderer.sprite = 卡牌Sprite;
                            透明卡牌.transform.localScale = new Vector3(size, size, 1f);
                            transparentSpriteRenderer.sortingLayerName = "plants";
                            transparentSpriteRenderer.sortingOrder = 0;
                            transparentSpriteRenderer.color = new Color(1, 1, 1, 0.5f); // 透明度调整为0.5
                            透明卡牌对应点 = point;
                        }
                        break;
                    }
                }
            }

            if (透明卡牌 != null && 跟随卡牌 != null && 跟随卡牌.transform != null && Vector2.Distance(跟随卡牌.transform.position, 透明卡牌对应点) > 50)
            {
                Destroy(透明卡牌);
                透明卡牌 = null;
            }
        }
    }

    private void OnMouseDown()
    {
        AudioManager.Instance.PlayCardSound();
        if (!已生成卡牌 && !已生成子弹)
        {
            跟随卡牌 = new GameObject("FollowingCard");
            跟随卡牌.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            跟随卡牌.transform.position += new Vector3(0, 0, 10);
            SpriteRenderer spriteRenderer = 跟随卡牌.AddComponent<SpriteRenderer>();
            spriteRenderer.sprite = 卡牌Sprite;
            跟随卡牌.transform.localScale = new Vector3(size, size, 1f);
            spriteRenderer.sortingLayerName = "plants";
            spriteRenderer.sortingOrder = 1;
            已生成卡牌 = true;
        }

        // Runs in the same press, right after the follower is made, so pressing while already
        // within 50 of a point places at once.
        if (已生成卡牌 && !已生成子弹)
        {
            Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mouseWorldPos += new Vector3(0, 0, 10);
            Vector2 closestPoint = Vector2.zero;
            float minDistance = float.MaxValue;

            foreach (var point in Points)
            {
                float distance = Vector2.Distance(mouseWorldPos, point);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    closestPoint = point;
                }
            }

            // For example, a mouse at (−500, −20) is about 31.6 from (−530, −30), so the prefab
            // goes to (−530, −30).
            if (minDistance < 50)
            {
                // Uses the point's x and y with the z taken from the mouse.
                Instantiate(子弹预制体, new Vector3(closestPoint.x, closestPoint.y, mouseWorldPos.z), Quaternion.identity);
                if (跟随卡牌 != null)
                {
                    Destroy(跟随卡牌);
                }
                if (透明卡牌 != null)
                {
                    Destroy(透明卡牌);
                }
                已生成子弹 = true;
                // Destroy takes effect after this frame, so the lines after it still run.
                Destroy(gameObject); // 子弹生成成功，删除该实例
                Invoke("ResetBulletFlag", 0.1f);//防止生成子弹后在产生子弹
                AudioManager.Instance.PlayGrowSound();
            }
        }
    }

    private void OnMouseUp()
    {
        // Unity sends OnMouseUp to the collider that got OnMouseDown, even when the mouse is
        // released elsewhere, so this acts as the drop.
        if (已生成卡牌 && !已生成子弹)
        {
            Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mouseWorldPos += new Vector3(0, 0, 10);
            Vector2 closestPoint = Vector2.zero;
            float minDistance = float.MaxValue;

            foreach (var point in Points)
            {
                float distance = Vector2.Distance(mouseWorldPos, point);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    closestPoint = point;
                }
            }

            if (minDistance < 50)
            {
                Instantiate(子弹预制体, new Vector3(closestPoint.x, closestPoint.y, mouseWorldPos.z), Quaternion.identity);
                if (跟随卡牌 != null)
                {
                    Destroy(跟随卡牌);
                }
                if (透明卡牌 != null)
                {
                    Destroy(透明卡牌);
                }
                已生成子弹 = true;
                Destroy(gameObject); // 子弹生成成功，删除该实例
                Invoke("ResetBulletFlag", 0.1f);//防止生成子弹后在产生子弹
                AudioManager.Instance.PlayGrowSound();
            }

            // A release more than 50 from every point cancels and clears 已生成卡牌, so the next press
            // starts over.
            if (minDistance >= 50)
            {
                Destroy(跟随卡牌);
                if (透明卡牌 != null)
                {
                    Destroy(透明卡牌);
                }
                跟随卡牌 = null;
                已生成卡牌 = false;
            }
        }
    }

    private void OnDestroy()
    {
        if (已生成子弹)
        {
            已生成子弹 = false;
        }
    }

    private void ResetBulletFlag()
    {
        // Invoked 0.1 seconds after a placement.
        已生成子弹 = false;
    }
}
