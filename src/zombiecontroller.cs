/*
 * Holds one zombie's live hit points and reacts to bullets by tag. Each hit subtracts damage,
 * flashes the sprites, and as HP passes hurt1, hurt2, 200 and 100 it swaps the 头部 sprite and
 * throws off maozi and the hand as short-lived objects. It also moves the body in timed velocity
 * steps, can turn the zombie around, and damages plants inside a box around it. When the zombie
 * dies it fades and destroys the head and body. The walk and skill states read its position,
 * attack range and layers, and watch totalHP to decide when to enter die.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class zombiecontroller : zombiebase
{
    /// <summary>
    /// Spawned at the zombie's position when it dies through a bullet3 hit or TakeDamage, then
    /// destroyed a few seconds later.
    /// </summary>
    [SerializeField]
    private GameObject afterHitPrefab;
    /// <summary>
    /// newImageSprite1 goes onto the 头部/Zombie_cone1_0 renderer while HP is in (hurt2, hurt1], and
    /// newImageSprite2 while HP is in (200, hurt2].
    /// </summary>
    [SerializeField]
    private Sprite newImageSprite1;
    [SerializeField]
    private Sprite newImageSprite2;

    private Animator anim;
    private SpriteRenderer spriteRenderer;
    /// <summary>
    /// DestroyHead fades this object's SpriteRenderer and then destroys the object.
    /// </summary>
    [SerializeField]
    private GameObject head;

    /// <summary>
    /// Prefab thrown off once HP drops to the hand threshold. Its instance is removed a second
    /// later.
    /// </summary>
    [SerializeField]
    private GameObject hand; // 用来生成的Hand预制体

    /// <summary>
    /// Prefab thrown off at 200 HP or on a bullet4 hit. Its instance is removed a second later.
    /// </summary>
    [SerializeField]
    private GameObject maozi;

    /// <summary>
    /// The threshold tests check these latches, so further hits below a threshold do not spawn the
    /// hand or maozi again.
    /// </summary>
    private bool hasGeneratedHand = false;
    private bool hasGeneratedMaozi = false;

    /// <summary>
    /// The walk and skill states read these to cast their rays from the zombie over AttackArea.
    /// </summary>
    public Vector3 zombiePos => transform.position;
    public float zombieAttackArea => AttackArea;
    /// <summary>
    /// Used both by the states' rays and by the overlap box in AttackOnce.
    /// </summary>
    public LayerMask plantLayer; // 植物的LayerMask
    public LayerMask bulletLayer; // 子弹的LayerMask

    /// <summary>
    /// Size and offset of the attack box. The box centre is the position minus the offset, so a
    /// positive setoffX moves it left. Example: position x 100 with setoffX 30 gives a centre at x
    /// 70.
    /// </summary>
    public float sizeX;
    public float sizeY;
    public float setoffX;
    public float setoffY;
    /// <summary>
    /// Removes zombies that leave the play area sideways, at x 1250 or more or at x -1050 or less.
    /// </summary>
    void FixedUpdate()
    {
        if (transform.position.x >= 1250)
        {
            Destroy(gameObject);
        }

        if (transform.position.x <= -1050)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Starting HP, copied into the base totalHP in Awake. All damage and thresholds work on
    /// totalHP, not on this field.
    /// </summary>
    [SerializeField]
    private int _totalHP = 200;

    private bool isColorChangeCoroutineRunning = false;
    private Coroutine colorChangeCoroutine;

    public GameObject prefabToSpawn;
    private GameObject spawnedPrefab;

    /// <summary>
    /// Only the serialized start value is exposed here. Setting it after Awake leaves the live
    /// totalHP unchanged.
    /// </summary>
    public int TotalHP
    {
        get => _totalHP;
        set => _totalHP = value;
    }

    /// <summary>
    /// HP bands used by the hit handlers: above hurt1 the head sprite is left alone, (hurt2, hurt1]
    /// uses sprite 1, and (200, hurt2] uses sprite 2. With the defaults 500 and 350, HP 420 takes
    /// sprite 1 and HP 300 takes sprite 2.
    /// </summary>
    [SerializeField]
    private int hurt1 = 500;

    [SerializeField]
    private int hurt2 = 350;

    /// <summary>
    /// Seeds the live totalHP from the serialized value and sets to 0 the death limit that the walk
    /// and skill states compare against.
    /// </summary>
    private void Awake()
    {
        totalHP = TotalHP;
        deadLimit = 0f;
    }

    /// <summary>
    /// The animation helpers and CancelIsWalking use the Animator cached here.
    /// </summary>
    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireCube(transform.position - new Vector3(setoffX, setoffY, 0), new Vector3(sizeX, sizeY, 0));
    }

    /// <summary>
    /// Wraps the base IncreaseHP; the amount is decided there.
    /// </summary>
    public void IncreaseHP50()
    {
        IncreaseHP();
    }

    /// <summary>
    /// One timed step: sets a leftward velocity of stepSpeed and schedules StopWalk after stepTime.
    /// Example: stepSpeed 40 and stepTime 0.5 move at -40 for half a second. After
    /// SetReverseWalkSpeed stepSpeed is negative, so the same call moves right.
    /// </summary>
    public void StepWalk()
    {
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        rb.velocity = new Vector2(-stepSpeed, 0);
        Invoke("StopWalk", stepTime);
    }


    /// <summary>
    /// Same pattern with the second speed and duration. Both steps share StopWalk, so a pending
    /// Invoke from one step can zero a step started later by the other.
    /// </summary>
    public void StepWalk1()
    {
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        rb.velocity = new Vector2(-stepSpeed1, 0);
        Invoke("StopWalk", stepTime1);
    }

    /// <summary>
    /// Reached only through Invoke by its string name, so renaming it breaks both step methods.
    /// </summary>
    void StopWalk()
    {
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        rb.velocity = new Vector2(0, 0);
    }

    /// <summary>
    /// Dispatches on the other collider's tag. bullet, bullet1 and bullet2 share one handler with a
    /// hand threshold of 100 and the white flash; bullet3, bullet4 and bullet5 each have their own
    /// handler. Colliders with any other tag are ignored.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("bullet") || other.CompareTag("bullet1") || other.CompareTag("bullet2"))
        {
            HandleBulletHit(other, 100, false);
        }
        else if (other.CompareTag("bullet3"))
        {
            HandleBullet3Hit(other);
        }
        else if (other.CompareTag("bullet4"))
        {
            HandleBullet4Hit(other);
        }
        else if (other.CompareTag("bullet5"))
        {
            HandleBullet5Hit(other);
        }
    }

    /// <summary>
    /// Applies the bullet's damage, then tests the HP thresholds from high to low, so one large hit
    /// can fire several of them in a single call. Example with the defaults: HP 600 hit for 450
    /// lands at 150. That is in neither sprite band, but it spawns maozi and removes the head
    /// renderer; it is still above 100, so no hand.
    /// </summary>
    void HandleBulletHit(Collider2D other, int hpThreshold, bool changeColor)
    {
        BulletBase bulletBase = other.GetComponent<BulletBase>();
        if (bulletBase != null)
        {
            bulletBase.HitZombie();
            totalHP -= bulletBase.hitDamage;

            // true picks the light-blue freeze over the white flash; the only caller passes false.
            if (changeColor)
            {
                StartCoroutine(ChangeColorToLightBlueThenBack());
            }
            else
            {
                StartCoroutine(ChangeColorToWhiteThenBack());
            }

            // hpThreshold is the caller's hand threshold. The later check at 100 shares the same
            // latch, so the hand spawns at whichever test passes first.
            if (totalHP <= hpThreshold && !hasGeneratedHand)
            {
                GenerateHand();
                hasGeneratedHand = true;
            }

            if (totalHP <= hurt1 && totalHP > hurt2)
            {
                ChangeImageOnPrefab1();
            }

            if (totalHP <= hurt2 && totalHP > 200)
            {
                ChangeImageOnPrefab2();
            }

            // At 200 HP the cone is thrown as a separate object and its renderer removed;
            if (totalHP <= 200 && !hasGeneratedMaozi)
            {
                GenerateMaozi();
                hasGeneratedMaozi = true;

                // The null-conditional lookup lets a zombie without this child path run the rest
                // of the handler.
                SpriteRenderer headRenderer = transform.Find("头部/Zombie_cone1_0")?.GetComponent<SpriteRenderer>();
                if (headRenderer != null)
                {
                    Destroy(headRenderer);
                }
            }

            if (totalHP <= 100 && !hasGeneratedHand)
            {
                GenerateHand();
                hasGeneratedHand = true;
            }

            // At zero or below only the 头部 child is removed here. The die state is entered by the
            // walk or skill state once it sees totalHP at or below deadLimit.
            if (totalHP <= 0)
            {
                Transform headTransform = transform.Find("头部");
                if (headTransform != null)
                {
                    Destroy(headTransform.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Works like the shared handler, with two differences. The white flash starts only in the
    /// three upper bands, and at 0 HP HandleZombieDeath ends the zombie at once instead of leaving
    /// it to the die state. Example: HP 150 hit for 60 gives 90, which spawns the hand if it has
    /// not spawned yet and starts no flash.
    /// </summary>
    void HandleBullet3Hit(Collider2D other)
    {
        BulletBase bulletBase = other.GetComponent<BulletBase>();
        if (bulletBase != null)
        {
            bulletBase.HitZombie();
            totalHP -= bulletBase.hitDamage;

            if (totalHP <= 100 && !hasGeneratedHand)
            {
                GenerateHand();
                hasGeneratedHand = true;
            }

            if (totalHP > hurt1)
            {
                StartCoroutine(ChangeColorToWhiteThenBack());
            }

            if (totalHP <= hurt1 && totalHP > hurt2)
            {
                ChangeImageOnPrefab1();
                StartCoroutine(ChangeColorToWhiteThenBack());
            }

            if (totalHP <= hurt2 && totalHP > 200)
            {
                ChangeImageOnPrefab2();
                StartCoroutine(ChangeColorToWhiteThenBack());
            }

            if (totalHP <= 200 && !hasGeneratedMaozi)
            {
                GenerateMaozi();
                hasGeneratedMaozi = true;

                SpriteRenderer headRenderer = transform.Find("头部/Zombie_cone1_0")?.GetComponent<SpriteRenderer>();
                if (headRenderer != null)
                {
                    Destroy(headRenderer);
                }
            }

            if (totalHP <= 100 && !hasGeneratedHand)
            {
                GenerateHand();
                hasGeneratedHand = true;
            }

            if (totalHP <= 0)
            {
                // Destroy takes effect at the end of the frame, so the 头部 lookup below still finds
                // the child.
                HandleZombieDeath();

                Transform headTransform = transform.Find("头部");
                if (headTransform != null)
                {
                    Destroy(headTransform.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Ignores the bullet's damage. If HP is above 200 it sets HP to exactly 200 and throws off
    /// maozi; otherwise it does nothing and does not call HitZombie. Example: HP 640 becomes 200,
    /// while HP 180 is left untouched.
    /// </summary>
    void HandleBullet4Hit(Collider2D other)
    {
        BulletBase bulletBase = other.GetComponent<BulletBase>();
        if (bulletBase != null && totalHP > 200)
        {
            bulletBase.HitZombie();
            totalHP = 200;
            GenerateMaozi();
            hasGeneratedMaozi = true;

            SpriteRenderer headRenderer = transform.Find("头部/Zombie_cone1_0")?.GetComponent<SpriteRenderer>();
            if (headRenderer != null)
            {
                Destroy(headRenderer);
            }
        }
    }

    /// <summary>
    /// Same steps as the bullet3 handler but uses the light-blue freeze. At 0 HP it removes only
    /// the 头部 child and leaves the body to the die state.
    /// </summary>
    void HandleBullet5Hit(Collider2D other)
    {
        BulletBase bulletBase = other.GetComponent<BulletBase>();
        if (bulletBase != null)
        {
            bulletBase.HitZombie();
            totalHP -= bulletBase.hitDamage;

            if (totalHP <= 100 && !hasGeneratedHand)
            {
                GenerateHand();
                hasGeneratedHand = true;
            }

            if (totalHP > hurt1)
            {
                StartCoroutine(ChangeColorToLightBlueThenBack());
            }

            if (totalHP <= hurt1 && totalHP > hurt2)
            {
                ChangeImageOnPrefab1();
                StartCoroutine(ChangeColorToLightBlueThenBack());
            }

            if (totalHP <= hurt2 && totalHP > 200)
            {
                ChangeImageOnPrefab2();
                StartCoroutine(ChangeColorToLightBlueThenBack());
            }

            if (totalHP <= 200 && !hasGeneratedMaozi)
            {
                GenerateMaozi();
                hasGeneratedMaozi = true;

                SpriteRenderer headRenderer = transform.Find("头部/Zombie_cone1_0")?.GetComponent<SpriteRenderer>();
                if (headRenderer != null)
                {
                    Destroy(headRenderer);
                }
            }

            if (totalHP <= 0)
            {
                Transform headTransform = transform.Find("头部");
                if (headTransform != null)
                {
                    Destroy(headTransform.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Hides the hand parts by destroying their SpriteRenderers while the Transforms stay in place.
    /// Each part tries its 右手1 or 右手2 path first and the 右手 path second. It then spawns the hand
    /// prefab and removes that instance a second later.
    /// </summary>
    void GenerateHand()
    {
        Transform hand1Transform = FindTransform(transform, "右手1/掉手1", "右手/掉手1");
        Transform hand2Transform = FindTransform(transform, "右手2/掉手2", "右手/掉手2");
        Transform hand3Transform = FindTransform(transform, "右手2/掉手3", "右手/掉手3");

        SpriteRenderer hand1Renderer = hand1Transform?.GetComponent<SpriteRenderer>();
        SpriteRenderer hand2Renderer = hand2Transform?.GetComponent<SpriteRenderer>();
        SpriteRenderer hand3Renderer = hand3Transform?.GetComponent<SpriteRenderer>();

        Destroy(hand1Renderer);
        Destroy(hand2Renderer);
        Destroy(hand3Renderer);

        // transform.forward is the local z axis, so on an unrotated sprite the 800 offset runs
        // along depth rather than across the screen.
        Vector3 spawnPosition = transform.position + transform.forward * 800f;

        GameObject spawnedHand = Instantiate(hand, spawnPosition, transform.rotation);

        StartCoroutine(DestroyHandAfterDelay(spawnedHand));
    }

    void GenerateMaozi()
    {
        // Uses the same offset as the hand plus 75 along up, so maozi appears above the hand's
        // spawn point.
        Vector3 spawnPosition = transform.position + transform.forward * 800f + transform.up * 75f;
        GameObject spawnedMaozi = Instantiate(maozi, spawnPosition, transform.rotation);
        StartCoroutine(DestroyHandAfterDelay(spawnedMaozi));
    }

    /// <summary>
    /// Returns the child at path1 if there is one, otherwise the child at path2, or null if neither
    /// exists. Callers handle the null case with ?.
    /// </summary>
    Transform FindTransform(Transform parent, string path1, string path2)
    {
        Transform found = parent.Find(path1);
        if (found == null)
        {
            found = parent.Find(path2);
        }
        return found;
    }

    /// <summary>
    /// The effect lasts 3 seconds. The zombie is destroyed directly here, so the die state's head
    /// and body fades never run on this path.
    /// </summary>
    void HandleZombieDeath()
    {
        // The afterHitPrefab is mirrored when walking right, meaning stepSpeed is negative.
        Quaternion rotation = stepSpeed >= 0
            ? Quaternion.identity
            : Quaternion.Euler(0, 180, 0);

        GameObject obj = Instantiate(afterHitPrefab, transform.position, rotation);
        Destroy(obj, 3);

        Destroy(gameObject);
    }

    /// <summary>
    /// The light-blue path restores to this, so it resets every child renderer to opaque white
    /// rather than to that renderer's earlier colour.
    /// </summary>
    private Color originalColor = new Color(1f, 1f, 1f); // 原始颜色为白色
    private Color lightBlue = new Color(0.5f, 0.8f, 1f, 1f); // 淡蓝色

    // 无论SpriteRenderer挂在哪，都会变成淡蓝色，并根据情况播放动画
    private IEnumerator ChangeColorToLightBlueThenBack()
    {
        if (isColorChangeCoroutineRunning)
        {
            StopCoroutine(colorChangeCoroutine);
        }

        isColorChangeCoroutineRunning = true;
        colorChangeCoroutine = StartCoroutine(ChangeColorToLightBlueThenBackInternal());
        yield return null;
    }

    /// <summary>
    /// Timeline: frozen and tinted for 1 s, half-speed animation for 1 s, normal speed for 0.1 s,
    /// then the tint is cleared and the flag reset, about 2.1 s in all.
    /// </summary>
    private IEnumerator ChangeColorToLightBlueThenBackInternal()
    {
        // ChangeColorRecursively visits only the children, so a SpriteRenderer on the zombie's own
        // root is not tinted.
        ChangeColorRecursively(this.transform, lightBlue);
        StopAnimation();  // 停止播放动画

        yield return new WaitForSeconds(1f);  // 持续1秒钟

        PlayAnimationAtHalfSpeed();  // 半速播放动画
        yield return new WaitForSeconds(1f);

        ResumeNormalAnimation();  // 恢复正常速度播放动画
        yield return new WaitForSeconds(0.1f);

        RestoreOriginalColorsRecursively(this.transform);  // 恢复颜色
        isColorChangeCoroutineRunning = false;
        colorChangeCoroutine = null;
    }

    /// <summary>
    /// Disables the Animator and zeroes velocity. If prefabToSpawn is set, any earlier instance is
    /// destroyed before a new one spawns, so only one instance is tracked at a time.
    /// </summary>
    private void StopAnimation()
    {
        if (anim != null)
        {
            anim.enabled = false;
        }
        Rigidbody2D rb = GetComponent<Rigidbody2D>();  // 获取 Rigidbody2D 组件
        rb.velocity = new Vector2(0, 0);  // 设置速度为0
        if (prefabToSpawn != null)
        {
            Destroy(spawnedPrefab);  // 重新冰冻时先销毁上一次生成的预制体
            spawnedPrefab = Instantiate(prefabToSpawn, transform.position, Quaternion.identity);
        }
    }

    /// <summary>
    /// Removes the spawned instance when the half-speed phase starts. Velocity stays at zero until
    /// the next step call sets it.
    /// </summary>
    private void PlayAnimationAtHalfSpeed()
    {
        if (anim != null)
        {
            anim.enabled = true;
            anim.speed = 0.5f;  // 设置动画播放速度为1/2
        }

        if (spawnedPrefab != null)
        {
            Destroy(spawnedPrefab);  // 销毁生成的预制体
            spawnedPrefab = null;
        }
    }

    private void ResumeNormalAnimation()
    {
        if (anim != null)
        {
            anim.speed = 1f;  // 恢复正常速度
        }
    }

    // 递归函数，用于修改颜色
    private void ChangeColorRecursively(Transform parent, Color color)
    {
        foreach (Transform child in parent)
        {
            SpriteRenderer renderer = child.GetComponent<SpriteRenderer>();
            if (renderer != null)
            {
                renderer.color = color;  // 修改颜色
            }
            ChangeColorRecursively(child, color); // 递归调用
        }
    }

    // 递归函数，用于恢复颜色
    private void RestoreOriginalColorsRecursively(Transform parent)
    {
        foreach (Transform child in parent)
        {
            SpriteRenderer renderer = child.GetComponent<SpriteRenderer>();
            if (renderer != null)
            {
                renderer.color = originalColor;  // 恢复颜色
            }
            RestoreOriginalColorsRecursively(child);  // 递归调用
        }
    }
    // 更换图片的方法
    private void ChangeImageOnPrefab1()
    {
        SpriteRenderer headRenderer = transform.Find("头部/Zombie_cone1_0").GetComponent<SpriteRenderer>();
        if (headRenderer != null)
        {
            headRenderer.sprite = newImageSprite1;
        }
    }
    private void ChangeImageOnPrefab2()
    {
        SpriteRenderer headRenderer = transform.Find("头部/Zombie_cone1_0").GetComponent<SpriteRenderer>();
        if (headRenderer != null)
        {
            headRenderer.sprite = newImageSprite2;
        }
    }

    /// <summary>
    /// Used for both the hand and maozi. The coroutine runs on this zombie, so if the zombie is
    /// destroyed within that second the instance is not removed by it.
    /// </summary>
    private IEnumerator DestroyHandAfterDelay(GameObject handInstance)
    {
        yield return new WaitForSeconds(1f);
        Destroy(handInstance);
    }

    /// <summary>
    /// Guards the white flash: while one is running, new requests return at once instead of
    /// restarting it.
    /// </summary>
    private bool isChangingColor = false;

    /// <summary>
    /// Captures each renderer's current colour, blends toward light grey, holds for 0.1 s, blends
    /// back, then restores the captured colours exactly. t runs from 0.1 up to 0.3 at 2 per second,
    /// so each ramp takes about 0.1 s and gets only about 30% of the way before the colour snaps.
    /// </summary>
    private IEnumerator ChangeColorToWhiteThenBack()
    {
        if (isChangingColor)
        {
            yield break;
        }

        isChangingColor = true;

        // By default GetComponentsInChildren includes the root's own renderer and skips inactive
        // objects.
        SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>();

        Dictionary<SpriteRenderer, Color> originalColors = new Dictionary<SpriteRenderer, Color>();
        foreach (SpriteRenderer renderer in renderers)
        {
            // Renderers can be destroyed mid-flash, for example the head renderer at 200 HP. A
            // destroyed renderer compares equal to null in Unity, so these checks skip it.
            if (renderer != null)
            {
                originalColors[renderer] = renderer.color;
            }
        }

        Color grayColor = new Color(0.8f, 0.8f, 0.8f);

        float transitionSpeed = 2f;

        float t = 0.1f;
        while (t < 0.3f)
        {
            foreach (SpriteRenderer renderer in renderers)
            {
                if (renderer != null)
                {
                    renderer.color = Color.Lerp(originalColors[renderer], grayColor, t);
                }
            }
            t += Time.deltaTime * transitionSpeed;
            yield return null;
        }

        foreach (SpriteRenderer renderer in renderers)
        {
            if (renderer != null)
            {
                renderer.color = grayColor;
            }
        }

        yield return new WaitForSeconds(0.1f);

        t = 0.1f;
        while (t < 0.3f)
        {
            foreach (SpriteRenderer renderer in renderers)
            {
                if (renderer != null)
                {
                    renderer.color = Color.Lerp(grayColor, originalColors[renderer], t);
                }
            }
            t += Time.deltaTime * transitionSpeed;
            yield return null;
        }

        foreach (SpriteRenderer renderer in renderers)
        {
            if (renderer != null)
            {
                renderer.color = originalColors[renderer];
            }
        }

        isChangingColor = false;
    }
    
    /// <summary>
    /// Fades the serialized head object's renderer and then destroys that object. If head has no
    /// SpriteRenderer, nothing happens and the head stays.
    /// </summary>
    public void DestroyHead()
    {
        SpriteRenderer headRenderer = head.GetComponent<SpriteRenderer>();
        if (headRenderer!=null)
        {
            StartCoroutine(HeadFade(headRenderer));
        }
        
    }

    /// <summary>
    /// Waits 1 s, then lowers alpha with white RGB, which overwrites any tint, and finally destroys
    /// the head object.
    /// </summary>
    IEnumerator HeadFade(SpriteRenderer sr)
    {
        yield return new WaitForSeconds(1f);
        // 255 steps with a wait each; waits shorter than a frame still cost a frame, so the head's
        // alpha counts down over about 255 frames.
        for (byte i = 255; i > 0; i--)
        {
            sr.color = new Color32(255, 255, 255, i);
            yield return new WaitForSeconds(0.0005f);
        }
        Destroy(head.gameObject);
    }

    /// <summary>
    /// Fades the root's own renderer the same way, then destroys the whole zombie.
    /// </summary>
    public void DestroyBody()
    {
        StartCoroutine(BodyFade(GetComponent<SpriteRenderer>()));
    }
    IEnumerator BodyFade(SpriteRenderer sr)
    {
        yield return new WaitForSeconds(1f);
        // The byte counter with i > 0 stops after alpha 1, so it never wraps below zero.
        for (byte i = 255; i > 0; i--)
        {
            sr.color = new Color32(255, 255, 255, i);
            yield return new WaitForSeconds(0.0005f);
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Deals AttackDamage to every plantbase inside the box, the same box OnDrawGizmosSelected
    /// draws. The eat sound plays once per plant hit, so two plants in the box play it twice.
    /// </summary>
    public void AttackOnce()
    {
        // 使用 OverlapBoxAll 检测 zombie 一定范围内的植物
        Collider2D[] hitColliders = Physics2D.OverlapBoxAll(
            transform.position - new Vector3(setoffX, setoffY, 0),
            new Vector3(sizeX, sizeY, 0),
            0,
            plantLayer
        );

        foreach (Collider2D collider in hitColliders)
        {
            plantbase plant = collider.GetComponent<plantbase>();
            if (plant != null)
            {
                AudioManager.Instance.PlayEatSound();
                plant.BeAttack(AttackDamage);
            }
        }
    }

    /// <summary>
    /// Turns the zombie around: negates AttackArea and both step speeds, stops motion, clears
    /// Iswalking and mirrors the sprite by negating scale x. Only the signs change. Example:
    /// stepSpeed 40 becomes -40, so StepWalk then sets velocity +40 and the zombie moves right; a
    /// second call restores the original direction.
    /// </summary>
    public void SetReverseWalkSpeed(float newSpeed)
    {
        AttackArea = -AttackArea;

        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        rb.velocity = new Vector2(0, 0);
        this.stepSpeed = -this.stepSpeed;
        this.stepSpeed1 = -this.stepSpeed1;
        CancelIsWalking();
        FlipTransformX();
    }

    private void FlipTransformX()
    {
        Vector3 scale = transform.localScale;
        scale.x = -scale.x;  // 通过取反来翻转X轴
        transform.localScale = scale;
    }
    private void CancelIsWalking()
    {
        anim.SetBool("Iswalking", false);
    }
    /// <summary>
    /// Damage path for callers outside the trigger handlers. It subtracts the given amount; at 0 or
    /// below it spawns afterHitPrefab for 2 s and destroys the zombie directly, otherwise it runs
    /// the white flash. It never touches the sprite bands, the hand or maozi.
    /// </summary>
    internal void TakeDamage(float hitDamage)
    {
        totalHP -= hitDamage;  // 减少HP，使用传入的伤害值

        // 如果HP小于等于0，摧毁对象并生成后续预制体
        if (totalHP <= 0)
        {
            Quaternion rotation = stepSpeed >= 0
                ? Quaternion.identity
                : Quaternion.Euler(0, 180, 0);
            GameObject obj = Instantiate(afterHitPrefab, transform.position, rotation);
            Destroy(obj, 2);

            Destroy(gameObject);  // 摧毁当前僵尸
        }
        else
        {
            // 如果HP大于0，可以选择让僵尸变色等反馈效果
            StartCoroutine(ChangeColorToWhiteThenBack());
        }
    }
}
