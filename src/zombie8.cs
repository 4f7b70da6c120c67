/*
 * Drives one zombie variant. It walks in timed steps, takes bullet damage with a short gray flash,
 * attacks plants inside a box, and turns around once. The turn comes when it passes the left edge,
 * runs out of health or is clicked. hasReversed allows a single reversal, which flips stepSpeed,
 * AttackArea and the sprite. After that, steps carry it right until it passes x 1050 and is
 * destroyed. A lethal bullet3 hit before any reversal spawns afterHitPrefab and destroys the
 * zombie instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class zombie8 : zombiebase
{
    /// <summary>
    /// Inspector value only: Awake copies it into the inherited totalHP, which is what damage
    /// lowers, so setting TotalHP after Awake leaves health unchanged.
    /// </summary>
    [SerializeField]
    private int _totalHP = 200;
    public int TotalHP
    {
        get { return _totalHP; }
        set { _totalHP = value; }
    }
    [SerializeField]
    private GameObject afterHitPrefab; public Vector3 zombiePos
    {
        get
        {
            return transform.position;
        }
    }

    /// <summary>
    /// Ray length for zombieattackstate; its sign flips with each reversal.
    /// </summary>
    public float zombieAttackArea
    {
        get
        {
            return AttackArea;
        }
    }

    void FixedUpdate()
    {
        // 哥布林反向传感器
        if (transform.position.x >= 1050)
        {
            // A reversed zombie walks right and is removed here once it passes x 1050.
            Destroy(gameObject);
        }
        // Either trigger reverses only if the zombie is not reversing and has never reversed, so a
        // bullet, bullet1 or bullet2 kill turns it around rather than destroying it.
        if ((transform.position.x <= -450 && !isReversing) || (totalHP <= 0 && !isReversing))
        {
            if (!hasReversed)
            {
                isReversing = true; // 开始反向
                hasReversed = true; // 标记已反向
                SetReverseWalkSpeed(stepSpeed);
                spriteRenderer.color = Color.white; // 关闭紫色光晕
            }
        }
    }


    private void Awake()
    {
        // With deadLimit 0, the attack state switches to die once totalHP is 0 or less.
        totalHP = TotalHP;   // 初始化生命值
        deadLimit = 0;    // 死亡阈值
    }

    SpriteRenderer spriteRenderer;

    Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        // Cached in Start, so the flash and reversal code rely on Start having run.
        spriteRenderer = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();  // 获取动画组件

    }
    bool isWalkingSet = false;

    public LayerMask plantLayer;
    public float sizeX;
    public float sizeY;
    public float setoffX;
    public float setoffY;
    private bool isReversing = false; // 是否正在反向倒走
    private bool hasReversed = false; // 是否已经发生过反向

    private void OnDrawGizmosSelected()
    {
        // Draws the same box AttackOnce tests, so the offset and size fields can be tuned in the
        // editor.
        Gizmos.DrawWireCube(transform.position - new Vector3(setoffX, setoffY, 0), new Vector3(sizeX, sizeY, 0));
    }

    public void StepWalk() //ReturnToPool调用
    {
        // For stepSpeed 3 this gives velocity -3, leftward; after a reversal stepSpeed is -3, so
        // the same call gives +3, rightward.
        GetComponent<Rigidbody2D>().velocity = new Vector2(-stepSpeed, 0);
        Invoke("StopWalk", stepTime);//stepTime持续时间后调用停止
    }
    void StopWalk()// 调用停止
    {
        GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);

    }

    private bool isChangingColor = false;    // 标记颜色是否已经变化过
    private void OnTriggerEnter2D(Collider2D other)
    {
        // 检测子弹碰撞
        if (other.CompareTag("bullet") || other.CompareTag("bullet1") || other.CompareTag("bullet2"))
        {
            var bullet = other.GetComponent<BulletBase>(); // 通过父类基类来访问子类
            if (bullet != null)
            {
                bullet.HitZombie();   // 处理子弹击中僵尸逻辑

                // 减少当前生命值
                totalHP -= bullet.hitDamage;

                // 颜色变化
                StartCoroutine(ChangeColorToWhiteThenBack());
            }
        }
        // 检测子弹碰撞
        if (other.CompareTag("bullet3"))
        {
            var bullet = other.GetComponent<BulletBase>(); // 通过父类基类来访问子类
            if (bullet != null)
            {
                bullet.HitZombie();   // 处理子弹击中僵尸逻辑

                // 减少当前生命值
                totalHP -= bullet.hitDamage;

                // Skipped once reversed, so a reversed zombie is only flashed by bullet3.
                if (totalHP <= 0 && !hasReversed) // 如果生命值归零则生成特效并销毁
                {
                    hasReversed = true;
                    // 根据哥布林的移动方向生成掉落物
                    Quaternion rotation = stepSpeed >= 0 ? Quaternion.identity : Quaternion.Euler(0, 180, 0);
                    GameObject effect = Instantiate(afterHitPrefab, transform.position, rotation);
                    Destroy(effect, 3f);
                    // Destroying the object also ends its coroutines; the return skips the flash.
                    Destroy(gameObject);
                    return;
                }
                // 颜色变化
                StartCoroutine(ChangeColorToWhiteThenBack());

            }
        }



    }
    private IEnumerator ChangeColorToWhiteThenBack()
    {
        // Overlapping hits do not restart the flash: later calls exit at once until this one
        // clears the flag. The current color is captured, so a purple tint comes back afterwards.
        if (isChangingColor) yield break; // 如果已经变化，直接退出

        isChangingColor = true;

        // 保存原始颜色
        Color originalColor = spriteRenderer.color;
        Color grayColor = new Color(0.8f, 0.8f, 0.8f); // 灰白色

        float transitionSpeed = 2f; // 平滑变化速度
        // t runs from 0.1 to 0.3 at 2 per second, about 0.1 s. At 60 fps each frame adds about
        // 0.033, roughly six frames. The lerp reaches only 30 percent of gray before snapping to
        // full gray.
        float t = 0.1f;

        // 平滑变化到灰白色
        while (t < 0.3f)
        {
            spriteRenderer.color = Color.Lerp(originalColor, grayColor, t);
            t += Time.deltaTime * transitionSpeed;
            yield return null;
        }
        spriteRenderer.color = grayColor; // 最终颜色

        // The whole flash lasts about 0.3 s: fade in, hold, fade out.
        yield return new WaitForSeconds(0.1f); // 保持灰白色一段时间
        // 平滑变回原始颜色
        t = 0.1f;
        while (t < 0.3f)
        {
            spriteRenderer.color = Color.Lerp(grayColor, originalColor, t);
            t += Time.deltaTime * transitionSpeed;
            yield return null;
        }
        spriteRenderer.color = originalColor; // 最终颜色

        isChangingColor = false; // 标记颜色变化结束
    }

    void Update()
    {
        // The click is read here, as the button-down state lasts one rendered frame.
        if (Input.GetMouseButtonDown(0))
        {
            HandleMouseClick();
        }
        // 更新子对象 B 的位置，使其相对于父对象 A 的位置保持不变
        if (isGeneratingPrefab && prefab != null)
        {
            // While the click prefab exists, it is held 60 units left of and 60 above the zombie.
            prefab.transform.position = transform.position + new Vector3(-60, 60, 0);
        }
    }
    [SerializeField]
    private GameObject prefab = null;
    private bool isGeneratingPrefab = false;
    void HandleMouseClick()
    {
        // Clicks are ignored after a reversal and while an earlier click is still running.
        if (isReversing || isGeneratingPrefab)
        {
            return;
        }
        Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        BoxCollider2D boxCollider = GetComponent<BoxCollider2D>();

        if (boxCollider != null && boxCollider.OverlapPoint(mousePosition))
        {
            isGeneratingPrefab = true;
            Vector3 spawnPosition = transform.position;
            // The field now holds the spawned instance, which DelayedActions destroys and sets to
            // null.
            prefab = Instantiate(prefab, spawnPosition, Quaternion.identity);
            StartCoroutine(DelayedActions());
        }
    }
    /// <summary>
    /// Plays the sound, shows the prefab for 0.5 s, then waits 0.1 s before reversing.
    /// isGeneratingPrefab is cleared last, so clicks stay blocked for the whole 0.6 s.
    /// </summary>
    private IEnumerator DelayedActions()
    {
        // 播放敲打音效
        AudioManager.Instance.PlayBonkSound();

        yield return new WaitForSeconds(0.5f);
        Destroy(prefab);
        prefab = null;

        // 启用反向行走
        yield return new WaitForSeconds(0.1f);
        // Skipped if FixedUpdate already reversed the zombie during the wait.
        if (!hasReversed)
        {
            isReversing = true;
            hasReversed = true;
            SetReverseWalkSpeed(stepSpeed);
            spriteRenderer.color = Color.white;
        }

        isGeneratingPrefab = false;
    }

    /// <summary>
    /// Waits 1 s, then lowers alpha one step at a time from 255 down to 1 and destroys the zombie.
    /// Each 0.0005 s wait lasts at least a frame, so the fade takes about 255 frames.
    /// </summary>
    private IEnumerator BodyFade(SpriteRenderer sr)
    {
        yield return new WaitForSeconds(1f);
        for (byte i = 255; i > 0; --i)
        {
            sr.color = new Color32(255, 255, 255, i);
            yield return new WaitForSeconds(0.0005f);
        }
        Destroy(this.gameObject);
    }


    public void SetReverseWalkSpeed(float newSpeed)
    {
        AttackArea = -AttackArea;
        // 确定蓝光的状态
        bool isBlue = stepSpeed > 0;

        // 切换颜色为紫色
        ChangeToPurpleColor(isBlue);

        // Halts any step in progress before the direction changes.
        GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0); // 停止当前位移动画
        stepSpeed = -stepSpeed; // 切换行走动画方向


        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        // 水平翻转纹理
        if (spriteRenderer != null)
        {

            spriteRenderer.flipX = !spriteRenderer.flipX;

            // Iswalking is pulsed for 0.1 s only when the flip leaves the sprite flipped;
            // isWalkingSet blocks a second pulse until CancelIsWalking resets it.
            if (spriteRenderer.flipX == true && isWalkingSet == false)
            {
                anim.SetBool("Iswalking", true);  // 播动画
                isWalkingSet = true;
                Invoke("CancelIsWalking", 0.1f);//这里是为了解决动画卡顿问题

            }


        }

    }


    /// <summary>
    /// Plain white, used when ChangeToPurpleColor gets false.
    /// </summary>
    private Color originalColor = new Color(1f, 1f, 1f); // 用于还原的原始颜色


    public void AttackOnce()
    {


        // 碰撞检测
        Collider2D[] plants = Physics2D.OverlapBoxAll(transform.position - new Vector3(setoffX, setoffY, 0), new Vector3(sizeX, sizeY, 0), 0, plantLayer);

        // 检测是否有植物
        foreach (Collider2D plant in plants)
        {
            var p = plant.GetComponent<plantbase>(); // 通过父类基类来访问子类
            if (p != null)
            {
                // 播放攻击音效
                AudioManager.Instance.PlayGrowSound();

                p.BeAttack(AttackDamage);
            }
        }

    }

    private void ChangeToPurpleColor(bool isBlue)
    {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            spriteRenderer.color = isBlue ? new Color(0.75f, 0.75f, 1f, 1f) : originalColor; // 蓝光激活时显示紫色，否则还原
        }
    }


    private void CancelIsWalking()
    {
        anim.SetBool("Iswalking", false);
        isWalkingSet = false;
    }

}
