/*
 * A plant that throws a randomly chosen projectile at zombies in line to its right and climbs onto
 * colliders on walletLayer. Awake sets a range of 2000, the cooldown from CD, canAttack and 300
 * hit points. Start caches the Animator and the BulletFire child. Update drives the IsAttack
 * animation from the ray and runs the raise-and-lower state. Attack spawns the projectile, then
 * EnterAttackCD clears canAttack until CountAttackCD sets it again after attackCD seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class 保龄球 : plantbase
{
    public float detectionRadius = 5f;
    private Animator anim;
    [SerializeField] private GameObject[] PeaBulletPrefabs;
    [SerializeField] private float yAttackOffset;
    /// <summary>
    /// Cooldown in seconds. Awake copies it to attackCD, and serialized values are already loaded
    /// at that point.
    /// </summary>
    [SerializeField] private float CD;
    private SpriteRenderer spriteRenderer;
    /// <summary>
    /// Holds one entry, the BulletFire child found in Start. If that child is missing the entry is
    /// null, and Attack then spawns nothing but still starts the cooldown.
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
        // This length is used by both the Update ray and the Attack ray.
        AttackArea = 2000;
        attackCD = CD;
        canAttack = true;
        totalHP = 300;
    }
    
    private void Update()
    {
        Vector2 boxcenter = new Vector2(transform.position.x,transform.position.y+yAttackOffset);
        RaycastHit2D hit = GameManager.Instance.GetRay(boxcenter,Vector2.right,AttackArea,zombieLayer);
        Debug.DrawRay(boxcenter,Vector2.right * AttackArea,Color.red);
        if(hit && canAttack == true)
            anim.SetBool("IsAttack",true);
        else
            anim.SetBool("IsAttack",false);
        if (!hasMoved)
        {
            // --- 向上移动检查 ---
            Collider2D[] walletsInRange = Physics2D.OverlapCircleAll(transform.position, detectionRadius, walletLayer);

            // There is no tag test here: the first collider on walletLayer triggers the 15-unit
            // rise, and break limits it to one step.
            foreach (Collider2D wallet in walletsInRange)
            {
                // 固定向上移动15
                transform.position += Vector3.up * 15f;
                hasMoved = true;
                detectedWallet = wallet; // 缓存引用
                break;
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
                // After descending, the next frame can climb again at once if a walletLayer
                // collider is still within detectionRadius. The descent distance limit is 20 units
                // at the default radius of 5.
                hasMoved = false; // 重置状态
            }
        }
    }
    /// <summary>
    /// Has no caller here; the Attack name suggests it is fired from an animation event. The ray is
    /// cast from the same offset centre Update uses.
    /// </summary>
    private void Attack()
    {
        AudioManager.Instance.Playthrow1Sound();
        RaycastHit2D hit = GameManager.Instance.GetRay(new Vector2(transform.position.x,transform.position.y+yAttackOffset),Vector2.right,AttackArea,zombieLayer);
        // The target and cooldown are checked again at fire time. During cooldown or with an empty
        // lane, the throw sound has already played but no projectile spawns.
        if(hit && canAttack == true)
        {
            foreach (var point in bulletFirePoints)
            {
                // Random.Range with ints excludes the upper bound, so three prefabs give index 0,
                // 1 or 2. The array must hold at least one prefab.
                if (point != null)
                    Instantiate(PeaBulletPrefabs[Random.Range(0, PeaBulletPrefabs.Length)], point.position, Quaternion.identity);
            }
            EnterAttackCD();
        }
    }
    private void EnterAttackCD()
    {
        canAttack = false;
        // Invoke calls CountAttackCD by name after attackCD seconds. Renaming that method would
        // mean canAttack never returns to true.
        Invoke("CountAttackCD",attackCD);
    }

    private void CountAttackCD()
    {
        canAttack = true;
    }
    public override void BeAttack(float damage)
    {
        // The death check runs after the flash has started. Destroy also stops this object's
        // coroutines, so the tint never needs restoring.
        totalHP -= damage;
       StartCoroutine(ChangeColorToWhiteThenBack());
        if(totalHP <= 0)
        Destroy(gameObject);
    }
    /// <summary>
    /// Lerps each SpriteRenderer from its recorded color to (0.8, 0.8, 0.8), holds for 0.1 s, then
    /// lerps back. The loops start at t = 0.1 and stop before 0.5, so the passes that follow each
    /// loop set the exact end colors.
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

        // Reset only at the end. A second hit during the flash still lowers totalHP, but its
        // coroutine exits at once.
        isChangingColor = false;
    }
}
