/*
 * A lobbing plant. Each frame it casts a ray to the right for zombies, drives the Animator's
 * IsAttack flag, and scales the arc height by the distance to the hit. Attack re-aims, preferring
 * anything on umbrellaLayer over zombies, spawns a PeaBullet5 at the BulletFire child with a
 * computed launch velocity, and then blocks further attacks for attackCD seconds through Invoke.
 * Damage flashes the sprite and destroys the plant at zero HP.
 */
using System.Collections;
using UnityEngine;

public class cherrypult : plantbase
{
    Animator anim;
    [SerializeField] private GameObject PeaBulletPrefab;
    [SerializeField] private float yAttackOffset;
    [SerializeField] private float CD;
    [SerializeField] private float bulletInitialSpeed;
    [SerializeField] private float bulletArcHeight;

    private SpriteRenderer spriteRenderer;
    private Transform currentTarget;
    private float distanceToTarget;
    private bool isChangingColor = false;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
    }

    void Awake()
    {
        AttackArea = 2000f;
        // Serialized fields are already loaded when Awake runs, so CD from the Inspector can be
        // copied into attackCD here.
        attackCD = CD;
        canAttack = true;
        totalHP = 300f; // 初始化总血量
    }

    void Update()
    {
        // 计算射线发射的起点
        Vector2 raycastStart = new Vector2(transform.position.x, transform.position.y + yAttackOffset);

        // 射线朝向的设置
        RaycastHit2D hit = GameManager.Instance.GetRay(raycastStart, Vector2.right, AttackArea, zombieLayer);

        // 绘制射线
        Debug.DrawRay(raycastStart, Vector2.right * AttackArea, Color.red);

        // RaycastHit2D converts to true only when a collider was hit, so the animation plays only
        // with a zombie in line and the cooldown clear.
        anim.SetBool("IsAttack",  hit && canAttack);
        if (hit.collider != null)
        {
            currentTarget = hit.collider.transform;
            distanceToTarget = hit.distance;
            UpdateParametersBasedOnDistance();
        }
        else
        {
            currentTarget = null;
            // MaxValue marks that there is no target, and bulletArcHeight keeps its last value
            // until the next hit.
            distanceToTarget = float.MaxValue;
        }
    }

    void UpdateParametersBasedOnDistance()
    {
        // 距离越大，抛物线越高
        float minDistance = 500f;
        float minArcHeight = 5000f;
        float maxArcHeight = 20000f;

        // 根据距离调整抛物线高度
        bulletArcHeight = Mathf.Lerp(minArcHeight, maxArcHeight, distanceToTarget / minDistance);

    }
    private void Attack()
    {
        AudioManager.Instance.Playthrow2Sound();
        Vector2 raycastStart = new Vector2(transform.position.x, transform.position.y + yAttackOffset);
        // A collider on umbrellaLayer along the line takes priority as the target, and zombies are
        // checked only when none is hit.
        RaycastHit2D hit = GameManager.Instance.GetRay(raycastStart, Vector2.right, AttackArea, umbrellaLayer);

        if (hit.collider != null)
        {
            currentTarget = hit.collider.transform;
        }
        else
        {
            // 接着检测僵尸层的物体
            RaycastHit2D hitZombie = GameManager.Instance.GetRay(raycastStart, Vector2.right, AttackArea, zombieLayer);

            if (hitZombie.collider != null)
            {
                currentTarget = hitZombie.collider.transform;
            }
            else
            {
                currentTarget = null;
            }
        }

        // The throw sound plays before this check, so a call during cooldown is heard but fires
        // nothing.
        if (currentTarget != null&& canAttack)
        {
            Vector3 targetPosition = currentTarget.position;
            // The fire point is looked up by child name on every shot.
            Vector3 firePosition = transform.Find("BulletFire").transform.position;

            // 创建弹丸实例
            GameObject bulletInstance = Instantiate(PeaBulletPrefab, firePosition, Quaternion.identity);
            PeaBullet5 bulletScript = bulletInstance.GetComponent<PeaBullet5>();

            if (bulletScript != null)
            {
                // 计算并设置弹丸的初速度和飞行参数
                Vector2 initialVelocity = CalculateBulletVelocity(firePosition, targetPosition, bulletArcHeight);
                bulletScript.Fire(targetPosition, initialVelocity);
            }

            // 进入攻击冷却时间
            EnterAttackCD();
        }
    }

    public Vector2 CalculateBulletVelocity(Vector3 firePosition, Vector3 targetPosition, float bulletArcHeight)
    {
        // 水平和垂直的速度分离
        float horizontalDistance = targetPosition.x - firePosition.x;
        // The distance cancels, leaving 100 / bulletInitialSpeed. With speed 200 and a target 300
        // units ahead, the time is 0.5 and the horizontal velocity is 600, so horizontal speed
        // grows with distance.
        float timeForGravity = (100 * horizontalDistance) / (bulletInitialSpeed*horizontalDistance);

        // 计算垂直方向上的初速度
        float verticalVelocity = Mathf.Sqrt(2 * bulletArcHeight * Mathf.Abs(Physics2D.gravity.y));

        // 组合水平和垂直速度
        return new Vector2(horizontalDistance / timeForGravity, verticalVelocity);
    }

    void EnterAttackCD()
    {
        canAttack = false;
        // CountAttackCD re-enables firing once attackCD seconds have passed.
        Invoke("CountAttackCD", attackCD);
    }

    void CountAttackCD()
    {
        canAttack = true;
    }

    // 重写BeAttack方法
    public override void BeAttack(float damage)
    {
        totalHP -= damage;


        // 启动颜色变化的协程
        StartCoroutine(ChangeColorToWhiteThenBack());

        // 检查是否需要销毁游戏对象
        if (totalHP <= 0)
        {
            // 销毁此游戏对象
            Destroy(gameObject);
        }
    }

    private IEnumerator ChangeColorToWhiteThenBack()
    {
        // 如果正在变色，则不再重新启动协程
        if (isChangingColor) yield break;

        // 设置变色标志
        isChangingColor = true;

        // Captured only when no flash is in progress, so a mid-flash gray is never stored as the
        // original.
        Color originalColor = spriteRenderer.color;
        Color grayColor = new Color(0.8f, 0.8f, 0.8f);

        float transitionSpeed = 2f; // 过渡速度

        // 逐渐变成灰白色
        float t = 0.1f;
        // The fraction goes from 0.1 to 0.3, about 0.1 s at speed 2, then the color snaps to gray.
        // The return mirrors this after a 0.1 s hold.
        while (t < 0.3f)
        {
            spriteRenderer.color = Color.Lerp(originalColor, grayColor, t);
            t += Time.deltaTime * transitionSpeed;
            yield return null;
        }
        // 确保颜色完全变成灰色
        spriteRenderer.color = grayColor;

        // 短暂等待
        yield return new WaitForSeconds(0.1f);

        // 逐渐变回原色
        t = 0.1f;
        while (t < 0.3f)
        {
            spriteRenderer.color = Color.Lerp(grayColor, originalColor, t);
            t += Time.deltaTime * transitionSpeed;
            yield return null;
        }

        // 确保颜色完全恢复
        spriteRenderer.color = originalColor;

        // 重置变色标志
        isChangingColor = false;
    }
}
