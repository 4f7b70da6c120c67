/*
 * A shooting plant that, while a zombie lies on its rightward ray and canAttack holds, picks one
 * of three attack animations at random each frame. Through Attack it spawns one projectile, starts
 * its cooldown and adds energy. Awake sets a range of 2000, the cooldown from CD, canAttack and
 * totalHP from HP, and Start caches the Animator and the BulletFire child. Update also runs the
 * vine climb, limited to the tengman tag, and clears detectedWallet on descent. EnterAttackCD and
 * CountAttackCD toggle canAttack through Invoke.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class 星星王 : plantbase
{
    public float detectionRadius = 5f;
    /// <summary>
    /// Starting hit points, which Awake copies to totalHP, so an inspector value replaces the 300
    /// default.
    /// </summary>
    public float HP = 300;
    private Animator anim;
    [SerializeField] private GameObject PeaBulletPrefab;
    [SerializeField] private float yAttackOffset;
    [SerializeField] private float CD;
    private SpriteRenderer spriteRenderer;
    /// <summary>
    /// Holds one entry, the BulletFire child found in Start. A missing child leaves it null, which
    /// Attack skips.
    /// </summary>
    private Transform[] bulletFirePoints;
    public LayerMask walletLayer; // 检测Wallet的图层
    private bool hasMoved = false; // 是否上移
    private Vector3 originalPosition; // 初始位置
    private Collider2D detectedWallet; // 缓存的Wallet引用
    private bool isChangingColor = false; // 标志位，防止并行变色协程

    private void Start()
    {
        originalPosition = transform.position;
        spriteRenderer = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        bulletFirePoints = new Transform[1];
        bulletFirePoints[0] = transform.Find("BulletFire");
    }

    private void  Awake() 
    {
        AttackArea = 2000;
        attackCD = CD;
        canAttack = true;
        totalHP = HP;
    }
    
    private void Update()
    {
        Vector2 boxcenter = new Vector2(transform.position.x,transform.position.y+yAttackOffset);
        RaycastHit2D hit = GameManager.Instance.GetRay(boxcenter,Vector2.right,AttackArea,zombieLayer);
        Debug.DrawRay(boxcenter,Vector2.right * AttackArea,Color.red);
        // Every branch sets all three flags, so exactly one attack state is on at a time. The
        // choice is rerolled every frame while the condition holds, so the active state can change
        // from frame to frame.
        if (hit && canAttack == true)
        {
            // 随机选择一个攻击动画
            int attackType = Random.Range(0, 3);
            // Random.Range(0, 3) on ints returns 0, 1 or 2, one value per case.
            switch (attackType)
            {
                case 0:
                    anim.SetBool("IsAttack", true);
                    anim.SetBool("IsAttack2", false);
                    anim.SetBool("IsAttack3", false);
                    break;
                case 1:
                    anim.SetBool("IsAttack", false);
                    anim.SetBool("IsAttack2", true);
                    anim.SetBool("IsAttack3", false);
                    break;
                case 2:
                    anim.SetBool("IsAttack", false);
                    anim.SetBool("IsAttack2", false);
                    anim.SetBool("IsAttack3", true);
                    break;
            }
        }
        else
        {
            // 当不满足攻击条件时，将所有攻击动画状态设为false
            anim.SetBool("IsAttack", false);
            anim.SetBool("IsAttack2", false);
            anim.SetBool("IsAttack3", false);
        }

        if (!hasMoved)
        {
            // --- 向上移动检查 ---
            Collider2D[] walletsInRange = Physics2D.OverlapCircleAll(transform.position, detectionRadius, walletLayer);

            // The first "tengman" vine in range wins and the loop stops, so one step is taken per
            // climb.
            foreach (Collider2D wallet in walletsInRange)
            {
                if (wallet.CompareTag("tengman"))
                {
                    // 固定向上移动15
                    transform.position += Vector3.up * 15f;
                    detectedWallet = wallet; // 在向上移动时赋值
                    hasMoved = true;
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
                // Dropping the reference after descending means only a fresh climb can set
                // detectedWallet again.
                detectedWallet = null; // 重置检测到的实体引用
                hasMoved = false; // 重置状态
            }
        }
    }
    private void Attack()
    {
        AudioManager.Instance.Playthrow1Sound();
        // Casts from the same offset centre as Update.
        RaycastHit2D hit = GameManager.Instance.GetRay(new Vector2(transform.position.x,transform.position.y+yAttackOffset),Vector2.right,AttackArea,zombieLayer);
        // RaycastHit2D converts to true when the cast found a collider. Firing also requires
        // canAttack, so a call during cooldown does nothing beyond the sound.
        if(hit != false && canAttack == true)
        {
            foreach (var point in bulletFirePoints)
            {
                if (point != null)
                {
                    Instantiate(PeaBulletPrefab, point.position, Quaternion.identity);
                }
            }
            EnterAttackCD();
            // Energy accrues once per volley that actually fires, after the cooldown has begun.
            EnergyManager.Instance.AccumulateEnergy();
        }
    }
    private void EnterAttackCD()
    {
        canAttack = false;
        // CountAttackCD is invoked by its string name, so it must keep this exact name for
        // canAttack to come back.
        Invoke("CountAttackCD",attackCD);
    }

    private void CountAttackCD()
    {
        canAttack = true;
    }
    /// <summary>
    /// Subtracts the damage, starts the flash, and destroys the plant at or below zero. With HP
    /// 300, for example, three hits of 100 leave 0 and remove it.
    /// </summary>
    public override void BeAttack(float damage)
    {
        totalHP -= damage;
       StartCoroutine(ChangeColorToWhiteThenBack());
        if(totalHP <= 0)
        Destroy(gameObject);
    }
    /// <summary>
    /// Tints this object and its child SpriteRenderers toward (0.8, 0.8, 0.8) over about 12 frames
    /// at 60 fps, holds for 0.1 s, then blends back. Colors are recorded first, so each renderer
    /// returns to its own value.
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
            // The blend stops while t is still below 0.5, so this pass sets the full gray.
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

        // Released only after the whole cycle, so hits during the flash lower totalHP without
        // restarting it.
        isChangingColor = false;
    }
}
