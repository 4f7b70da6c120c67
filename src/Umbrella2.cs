/*
 * A plant that plays its attack animation while a target lies on a ray to its right, and turns
 * incoming projectiles into its own. Each Update first sets the IsAttack animator flag from that
 * ray, then runs a two-state climb. While not raised, it looks for a tagged vine and steps up 15
 * units; while raised, it steps back down once that vine is gone, inactive or far away. Tagged
 * bullets that touch its trigger are destroyed and replaced by peabulletPrefab or peabulletPrefab2
 * at the same spot. Both damage and healing start the tint flash, and isChangingColor keeps that
 * flash to one run at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Umbrella2 : plantbase
{
    /// <summary>
    /// Radius of the vine scan. The descent check uses four times this value, which is 20 units at
    /// the default of 5.
    /// </summary>
    public float detectionRadius = 5f;
    [SerializeField] private float bulletSpeed;
    [SerializeField] private GameObject afterHitPrefab;
    [SerializeField] private float yAttackOffset;
    private Animator anim;
    public GameObject peabulletPrefab; // 子弹预制体（不变）
    public GameObject peabulletPrefab2; // 子弹预制体（不变）
    public LayerMask walletLayer; // 检测Wallet的图层
    /// <summary>
    /// Two-state switch for the climb. False means the plant is scanning for a vine; true means it
    /// is raised 15 units and watching detectedWallet.
    /// </summary>
    private bool hasMoved = false; // 是否上移
    private Vector3 originalPosition; // 初始位置
    private Collider2D detectedWallet; // 缓存的Wallet引用
    private bool isChangingColor = false; // 标志位，防止并行变色协程

    private void Start()
    {
        originalPosition = transform.position;
        anim = GetComponent<Animator>();
    }
    private void Update()
    {
        // Origin of the detection ray, yAttackOffset above the pivot. The red debug ray drawn next
        // shows the same segment in the Scene view.
        Vector2 boxcenter = new Vector2(transform.position.x,transform.position.y+yAttackOffset);
        RaycastHit2D hit = GameManager.Instance.GetRay(boxcenter,Vector2.right,AttackArea,zombieLayer);
        Debug.DrawRay(boxcenter,Vector2.right * AttackArea,Color.red);
        // The flag is rewritten every frame, so the attack animation plays only while a target is
        // in line and canAttack is true. A value set in OnTriggerEnter2D lasts at most until the
        // next Update.
        if(hit && canAttack == true)
            anim.SetBool("IsAttack",true);
        else
            anim.SetBool("IsAttack",false);
        if (!hasMoved)
        {
            // --- 向上移动检查 ---
            Collider2D[] walletsInRange = Physics2D.OverlapCircleAll(transform.position, detectionRadius, walletLayer);

            // Only the first collider carrying one of the three vine tags is used, and break ends
            // the scan. The plant therefore rises exactly 15 units per climb, not 15 per vine.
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
                // Descent happens when the cached vine is destroyed (a destroyed Collider2D
                // compares equal to null), deactivated, or more than 20 units away with the
                // default radius. A vine that was within 5 units before the 15-unit rise is at
                // most 20 away afterwards, so the climb alone does not trigger the descent.
                // detectedWallet keeps its old reference until a new climb overwrites it.
                hasMoved = false; // 重置状态
            }
        }
    }
    private void  Awake() 
    {
        // Awake runs before Start, so totalHP is already 300 by the first frame.
        totalHP = 300;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        
        if (other.CompareTag("bullet"))
        {
   // The transform is read before Destroy. Unity defers destruction to the end of the frame, so
   // t.position and t.rotation are still valid for the spawn that follows.
   Transform t = other.transform;
        Destroy(other.gameObject);
        // A bullet-tagged projectile keeps its incoming rotation. The other two tags spawn their
        // replacement with Quaternion.identity.
        Instantiate(peabulletPrefab, t.position, t.rotation);
        }
        if(other.CompareTag("bullet2"))
        {
            // IsAttack is forced on for the hit, and ResetIsAttack1 turns it off 0.5 s later.
            // Update also rewrites this flag every frame.
            anim.SetBool("IsAttack",true);
            Transform t = other.transform;
             Destroy(other.gameObject);
        Instantiate(peabulletPrefab2, t.position, Quaternion.identity);
        StartCoroutine(ResetIsAttack1());
        }
        //僵尸豌豆
        if (other.CompareTag("僵尸豌豆子弹"))
        {
            // 回复生命值
            this.totalHP += 20;
            // 触发变色
            StartCoroutine(ChangeColorToWhiteThenBack());
            // This tag adds 20 hit points and starts the flash. It then replaces the projectile
            // the same way the bullet2 branch does, and the death check runs after the heal.
            if (totalHP <= 0)
            {
                Destroy(gameObject);
            }
            anim.SetBool("IsAttack",true);
            Transform t = other.transform;
             Destroy(other.gameObject);
        Instantiate(peabulletPrefab2, t.position, Quaternion.identity);
        StartCoroutine(ResetIsAttack1());
        }
    }
    /// <summary>
    /// Clears IsAttack after half a second. Every qualifying hit starts its own copy, so
    /// overlapping hits each schedule a separate reset.
    /// </summary>
    private IEnumerator ResetIsAttack1()
    {
        yield return new WaitForSeconds(0.5f);
        anim.SetBool("IsAttack",false);
    }
    /// <summary>
    /// Subtracts the damage, starts the flash, and destroys the plant at zero or below. For
    /// example, 300 hit points minus a 300-point hit leaves 0, and the plant is removed.
    /// </summary>
    public override void BeAttack(float damage)
    {
        totalHP -= damage;
       StartCoroutine(ChangeColorToWhiteThenBack());
        if(totalHP <= 0)
        Destroy(gameObject);
    }
    /// <summary>
    /// Tints every SpriteRenderer on this object and its children toward (0.8, 0.8, 0.8) and back.
    /// It uses colors recorded at the start, so each renderer returns to its own value. At 60 fps,
    /// t grows by about 0.033 per frame from 0.1, so each half takes roughly 12 frames.
    /// </summary>
    private IEnumerator ChangeColorToWhiteThenBack()
    {
        if (isChangingColor) yield break; // 防止多个变色协程并行
        isChangingColor = true;

        // 获取所有子物体的SpriteRenderer组件
        SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>();
        // Keyed by renderer, so each child gets back its own color rather than a shared one.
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
                // Null checks skip renderers destroyed while the coroutine waits between frames.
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
                // The blend loop stops while t is still below 0.5, so this pass sets the exact
                // gray.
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

        // Released only after the full cycle. Hits that arrive during a flash still change totalHP
        // but do not start a new flash.
        isChangingColor = false;
    }
}
