/*
 * A high-health blocker that climbs onto tagged vines. Each time it is damaged, it first calls
 * fire1 on every zombiecontroller within 80 units, then takes the damage. Awake copies the
 * serialized HP into totalHP, and Update runs only the raise-and-lower state, with no attack ray.
 * When totalHP reaches zero it spawns deathPrefab at its position and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class 坚果 : plantbase
{
    public float detectionRadius = 5f;
    /// <summary>
    /// Starting hit points, which Awake copies to totalHP. A value set in the inspector replaces
    /// the 4000 default.
    /// </summary>
    public float HP = 4000;
    private SpriteRenderer spriteRenderer;
    public LayerMask walletLayer; // 检测Wallet的图层
    private bool hasMoved = false; // 是否上移
    private Vector3 originalPosition; // 初始位置
    private Collider2D detectedWallet; // 缓存的Wallet引用
    public GameObject deathPrefab;
    private bool isChangingColor = false; // 标志位，防止并行变色协程

    private void Start()
    {
        originalPosition = transform.position;
        spriteRenderer = GetComponent<SpriteRenderer>();
    }
    private void Awake() 
    {
        totalHP = HP;
    }
    private void Update()
    {
        if (!hasMoved)
        {
            // --- 向上移动检查 ---
            Collider2D[] walletsInRange = Physics2D.OverlapCircleAll(transform.position, detectionRadius, walletLayer);

            // Three tags qualify: tengman, tengman2 and tengman1. The first match raises the plant
            // 15 units and ends the scan.
            foreach (Collider2D wallet in walletsInRange)
            {
                if (wallet.CompareTag("tengman"))
                {
                    // 固定向上移动15
                    transform.position += Vector3.up * 15f;
                    hasMoved = true;
                    detectedWallet = wallet; // 缓存引用
                    break;
                }
                if (wallet.CompareTag("tengman2"))
                {
                    // 固定向上移动15
                    transform.position += Vector3.up * 15f;
                    hasMoved = true;
                    detectedWallet = wallet; // 缓存引用
                    break;
                }
                if (wallet.CompareTag("tengman1"))
                {
                    // 固定向上移动15
                    transform.position += Vector3.up * 15f;
                    hasMoved = true;
                    detectedWallet = wallet; // 缓存引用
                    break;
                }
            }
        }
        else
        {
            // --- 向下移动检测 ---
            if (detectedWallet == null ||             
                !detectedWallet.gameObject.activeInHierarchy || 
                Vector2.Distance(transform.position, detectedWallet.transform.position) > detectionRadius * 4f)
            {
                // 固定向下移动15
                transform.position -= Vector3.up * 15f;
                // Descent happens when the cached vine is destroyed, inactive, or more than 4 ×
                // detectionRadius away (20 units at the default of 5). detectedWallet is not
                // cleared here; the next climb replaces it.
                hasMoved = false; // 重置状态
            }
        }
    }
    public override void BeAttack(float damage)
    {
        // Zombies within 80 units are affected on every call, whatever the damage amount,
        // including the hit that kills the plant.
        float burnRadius = 80f;
        LayerMask zombieLayerMask = LayerMask.GetMask("zombie");
        Collider2D[] hitColliders = Physics2D.OverlapCircleAll(transform.position, burnRadius, zombieLayerMask);
        foreach (var collider in hitColliders)
        {
                zombiecontroller zombie = collider.GetComponent<zombiecontroller>();
                // GetComponent returns null for zombie-layer colliders that have no
                // zombiecontroller, and those are skipped.
                if (zombie != null)
                {
                    zombie.fire1();
                }
        }
        totalHP -= damage;
       StartCoroutine(ChangeColorToWhiteThenBack());
        if(totalHP <= 0)
        {
            // deathPrefab is spawned before Destroy at the plant's current position, which is 15
            // units higher while the plant is raised.
            Instantiate(deathPrefab, transform.position, Quaternion.identity);
        Destroy(gameObject);
        }
    }
    /// <summary>
    /// Records each renderer's color and blends toward (0.8, 0.8, 0.8). At 60 fps t steps by 2 ×
    /// deltaTime ≈ 0.033 from 0.1 until it reaches 0.5, about 12 frames. It then holds for 0.1 s,
    /// blends back, and restores the recorded colors exactly.
    /// </summary>
    private IEnumerator ChangeColorToWhiteThenBack()
    {
        if (isChangingColor) yield break; // 防止多个变色协程并行
        isChangingColor = true;

        // 获取所有子物体的SpriteRenderer组件
        SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>();
        Dictionary<SpriteRenderer, Color> originalColors = new Dictionary<SpriteRenderer, Color>();

        // 记录每个SpriteRenderer的原始颜色
        foreach (SpriteRenderer renderer in renderers)
        {
            if (renderer != null)
            {
                originalColors[renderer] = renderer.color;
            }
        }

        // 平滑过渡到灰色
        Color grayColor = new Color(0.8f, 0.8f, 0.8f);
        float transitionSpeed = 2f; // 控制变色速度，值越大过渡越快
        for (float t = 0.1f; t < 0.5f; t += Time.deltaTime * transitionSpeed)
        {
            foreach (SpriteRenderer renderer in renderers)
            {
                if (renderer != null)
                {
                    renderer.color = Color.Lerp(originalColors[renderer], grayColor, t);
                }
            }
            yield return null;
        }

        // 确保完全变成灰色
        foreach (SpriteRenderer renderer in renderers)
        {
            if (renderer != null)
            {
                renderer.color = grayColor;
            }
        }

        // 停留0.1秒
        yield return new WaitForSeconds(0.1f);

        // 平滑恢复原色
        for (float t = 0.1f; t < 0.5f; t += Time.deltaTime * transitionSpeed)
        {
            foreach (SpriteRenderer renderer in renderers)
            {
                if (renderer != null)
                {
                    renderer.color = Color.Lerp(grayColor, originalColors[renderer], t);
                }
            }
            yield return null;
        }

        // 确保恢复原色
        foreach (SpriteRenderer renderer in renderers) 
        {
            if (renderer != null)
            {
                renderer.color = originalColors[renderer];
            }
        }

        // Cleared last; until then, further hits skip the flash.
        isChangingColor = false;
    }
}
