/*
 * A plant with 4000 health that swaps a child sprite as it loses health and lifts itself 15 units
 * near certain tagged colliders. BeAttack and BOMB both lower totalHP, pick the sprite for the new
 * health band and destroy the object at zero. BeAttack also plays a short gray flash. Update
 * raises the plant when a collider on walletLayer tagged tengman, tengman1 or tengman2 is within
 * range and remembers that collider. It lowers the plant again once that collider is gone,
 * inactive or too far away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class 樱桃南瓜 : plantbase
{
    private SpriteRenderer spriteRenderer;

    public float detectionRadius = 5f;        // 检测周围钱包的半径
    public LayerMask walletLayer;             // 钱包所在的图层
    [SerializeField]
    private Sprite newImageSprite1;          // 新图像的Sprite
    [SerializeField]
    private Sprite newImageSprite2;          // 新图像的Sprite
    private bool hasMoved = false;            // 标记是否已经移动过
    private Vector3 originalPosition;         // 存储初始位置
    private Collider2D detectedWallet;        // 缓存检测到的钱包对象

    /// <summary>
    /// Inspector starting health. Awake copies it into totalHP, and serialized values are loaded
    /// before Awake runs, so an edited value takes effect.
    /// </summary>
    public float HP = 4000f;

    void Start()
    {
        originalPosition = transform.position;
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Awake()
    {
        totalHP = HP;
    }

    /// <summary>
    /// Each call costs a fixed 200 health. From 4000, the tenth call reaches 2000 and shows
    /// newImageSprite1, the fifteenth reaches 1000 and shows newImageSprite2, and the twentieth
    /// destroys the object.
    /// </summary>
    public void BOMB()
    {
        totalHP -= 200f;
        // The bands are half-open: (1000, 2000] shows the first sprite and (0, 1000] the second.
        // Every hit inside a band reassigns the same sprite.
        if (totalHP <= 2000f && totalHP>1000f)
        {
            ChangeImageOnPrefab1();
        }
        if (totalHP <= 1000f && totalHP > 0f)
        {
            ChangeImageOnPrefab2();
        }
        if (totalHP <= 0f)
        {
            Destroy(gameObject);
        }
    }

    void Update()
    {
        if (!hasMoved)
        {
            // Only colliders on walletLayer within detectionRadius are collected. The three tag
            // checks below then decide whether the plant rises, and the first matching collider
            // stops the scan.
            Collider2D[] wallets = Physics2D.OverlapCircleAll(transform.position, detectionRadius, walletLayer);

            foreach (var wallet in wallets)
            {
                if (wallet.CompareTag("tengman"))
                {
                    transform.position += Vector3.up * 15f;

                    // Setting hasMoved together with caching the collider lets the else branch
                    // know what to measure against, and keeps the plant from rising twice.
                    hasMoved = true;
                    detectedWallet = wallet;
                    break;
                }
                if (wallet.CompareTag("tengman2"))
                {
                    transform.position += Vector3.up * 15f;

                    hasMoved = true;
                    detectedWallet = wallet;
                    break;
                }
                if (wallet.CompareTag("tengman1"))
                {
                    transform.position += Vector3.up * 15f;

                    hasMoved = true;
                    detectedWallet = wallet;
                    break;
                }
            }
        }
        else if (detectedWallet == null || !detectedWallet.gameObject.activeInHierarchy || Vector2.Distance(transform.position, detectedWallet.transform.position) > detectionRadius*4f)
        {
            transform.position -= Vector3.up * 15f;
            hasMoved = false;
        }
    }
    public override void BeAttack(float damage)
    {
        totalHP -= damage;
        StartCoroutine(ChangeColorToWhiteThenBack());
        if (totalHP <=2000f && totalHP > 1000f)
        {
            ChangeImageOnPrefab1();
        }
        if (totalHP <=1000f && totalHP > 0f )
        {
            ChangeImageOnPrefab2();
        }
        // Destroy takes effect at the end of the frame and also stops the flash coroutine started
        // above.
        if (totalHP <= 0f)
        {
            Destroy(gameObject);
        }
    }
    private void ChangeImageOnPrefab1()
    {
        // Looks up the child at path 南瓜/2. Both health bands change only that child's sprite.
        SpriteRenderer pumpkinRenderer = transform.Find("南瓜/2").GetComponent<SpriteRenderer>();
        if (pumpkinRenderer != null)
        {
            pumpkinRenderer.sprite = newImageSprite1;
        }
    }
    private void ChangeImageOnPrefab2()
    {
        SpriteRenderer pumpkinRenderer = transform.Find("南瓜/2").GetComponent<SpriteRenderer>();
        if (pumpkinRenderer != null)
        {
            pumpkinRenderer.sprite = newImageSprite2;
        }
    }

    private bool isChangingColor = false;

    /// <summary>
    /// Flashes every child sprite toward gray and back in roughly half a second. The
    /// isChangingColor flag makes a hit during a running flash skip it instead of stacking a second
    /// one.
    /// </summary>
    IEnumerator ChangeColorToWhiteThenBack()
    {
        if (isChangingColor)
            yield break; // 如果正在变色，直接退出

        isChangingColor = true;

        // 获取物体及其所有子物体的 SpriteRenderer
        SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>();

        // 保存原始颜色
        Dictionary<SpriteRenderer, Color> originalColors = new Dictionary<SpriteRenderer, Color>();
        // Colors are saved once, so the return blend and the final reset aim at the pre-flash
        // colors even though the loops overwrite renderer.color.
        foreach (var renderer in renderers)
        {
            if (renderer != null)
            {
                originalColors[renderer] = renderer.color;
            }
        }

        // 定义灰色
        Color grayColor = new Color(0.8f, 0.8f, 0.8f);
        float transitionSpeed = 2f;
        float t = 0.1f;

        // Lerp 到灰色
        while (t < 0.5f)
        {
            foreach (var renderer in renderers)
            {
                if (renderer != null)
                {
                    renderer.color = Color.Lerp(originalColors[renderer], grayColor, t);
                }
            }
            // t runs from 0.1 to 0.5 at 2 per second, about 0.2 seconds or roughly 12 frames at 60
            // fps. The blend therefore reaches only about half way before the next step snaps to
            // full gray.
            t += Time.deltaTime * transitionSpeed;
            yield return null;
        }

        // 停在灰色
        foreach (var renderer in renderers)
        {
            if (renderer != null)
            {
                renderer.color = grayColor;
            }
        }
        yield return new WaitForSeconds(0.1f);
        // Lerp 回到原始颜色
        t = 0.1f;
        while (t < 0.5f)
        {
            foreach (var renderer in renderers)
            {
                if (renderer != null)
                {
                    renderer.color = Color.Lerp(grayColor, originalColors[renderer], t);
                }
            }
            t += Time.deltaTime * transitionSpeed;
            yield return null;
        }

        // 恢复原始颜色
        foreach (var renderer in renderers)
        {
            if (renderer != null)
            {
                // The blend back stops short of the saved colors, so this final pass restores them
                // exactly.
                renderer.color = originalColors[renderer];
            }
        }

        isChangingColor = false; // 恢复完成后，允许执行下一次变色
    }
}
