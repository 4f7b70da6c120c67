/*
 * A plant that fires a ring of 20 pea bullets while a zombie lies in a straight line to its right.
 * Awake sets the range to 250, the cooldown to the inspector CD value and health to 300. Update
 * casts a ray each frame and drives the Animator's IsAttack bool. Attack repeats the check, fires
 * the ring from the BulletFire child and starts the cooldown, which Invoke later ends through
 * CountAttackCD. BeAttack lowers health, plays a gray flash and destroys the plant at zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class 豌豆喷泉 : plantbase
{
    private Animator anim;
    [SerializeField] private GameObject PeaBulletPrefab;
    [SerializeField] private float yAttackOffset;
    [SerializeField] private float CD;
    private SpriteRenderer spriteRenderer;
    /// <summary>
    /// Found by name in Start. FireBulletsInCircle spawns from its position, so the object needs a
    /// child named BulletFire.
    /// </summary>
    private Transform bulletFirePoint; 

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        bulletFirePoint = transform.Find("BulletFire");

    }
    private void Awake()
    {
        AttackArea = 250;
        // CD is serialized, and serialized values are loaded before Awake runs, so the inspector
        // value reaches attackCD.
        attackCD = CD;
        canAttack = true;
        totalHP = 300;
    }

    void Update()
    {
        // yAttackOffset moves the ray origin vertically away from the plant's pivot. Attack builds
        // its origin with the same offset.
        Vector2 raycastOrigin = new Vector2(transform.position.x, transform.position.y + yAttackOffset);
        RaycastHit2D ray = GameManager.Instance.GetRay(raycastOrigin, Vector2.right, AttackArea, zombieLayer);
        Debug.DrawRay(raycastOrigin, Vector2.right * AttackArea, Color.red);

        // A RaycastHit2D converts to true only when it hit a collider. The animation therefore
        // runs only with a target in range and the cooldown finished.
        anim.SetBool("IsAttack", ray && canAttack);
    }

    void Attack()
    {
        // The sound plays before the re-check, so it is heard even when no shots follow.
        AudioManager.Instance.Playthrow1Sound();
        // Re-checks from the same offset origin as Update, so the shots fire whenever the
        // animation runs with a target.
        RaycastHit2D ray = GameManager.Instance.GetRay(new Vector2(transform.position.x, transform.position.y + yAttackOffset), Vector2.right, AttackArea, zombieLayer);
        if (ray && canAttack)
        {
            // 发射20颗子弹，子弹分散在整个360度范围内
            FireBulletsInCircle(20,360); // 发射20颗子弹，覆盖360度
            EnterAttackCD();
        }
    }

    // 在360度范围内发射子弹
    void FireBulletsInCircle(int numberOfBullets, float angleRange)
    {
        // With 20 bullets over 360 degrees the step is 18 degrees. The angles run 0, 18, … 342, so
        // the ring closes without a duplicate bullet at 360.
        float angleStep = angleRange / numberOfBullets; // 每发子弹之间的角度
        float speed = 250f; // 子弹速度

        for (int i = 0; i < numberOfBullets; i++)
        {
            float angle = i * angleStep; // 计算当前子弹的角度
            // Rotating Vector3.right about the z axis by the angle gives a unit direction. For
            // example, i = 5 gives 90 degrees, straight up.
            Vector3 direction = Quaternion.Euler(0, 0, angle) * Vector3.right; // 计算子弹的方向
            // Each bullet starts 0.1 units out along its direction, and its rotation matches its
            // travel angle.
            Vector3 spawnPosition = bulletFirePoint.position + direction *0.1f; // 根据方向计算子弹生成位置

            GameObject bullet = Instantiate(PeaBulletPrefab, spawnPosition, Quaternion.Euler(0, 0, angle));
            Rigidbody2D rb = bullet.GetComponent<Rigidbody2D>();

            // A bullet whose prefab lacks a Rigidbody2D is still spawned but gets no speed from
            // this code.
            if (rb != null)
            {
                // 根据方向计算速度
                rb.velocity = direction * speed; // 使用方向向量设置子弹速度
            }
        }
    }

    void EnterAttackCD()
    {
        canAttack = false;
        // Invoke calls CountAttackCD by its name string after attackCD seconds, so renaming that
        // method would leave canAttack false.
        Invoke("CountAttackCD", attackCD);
    }

    void CountAttackCD()
    {
        canAttack = true;
    }
    public override void BeAttack(float damage)
    {
        totalHP -= damage;
        // The flash starts before the health check. A killing blow starts it too, but destroying
        // the object also stops the coroutine.
        StartCoroutine(ChangeColorToWhiteThenBack());
        // 血量少于一定值时销毁组件
        if (totalHP <= 0)
        {
            Destroy(gameObject);
        }
    }

    private bool isChangingColor = false;

    /// <summary>
    /// Saves each child renderer's color and blends toward 0.8 gray with t rising from 0.1 to 0.5
    /// at 2 per second. It holds full gray for 0.1 seconds, blends back the same way and restores
    /// the saved colors. The isChangingColor flag drops calls that arrive while a flash is already
    /// running.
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
                renderer.color = originalColors[renderer];
            }
        }

        isChangingColor = false; // 恢复完成后，允许执行下一次变色
    }
}
