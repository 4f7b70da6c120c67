/*
 * A 4000 HP shooting plant. Each frame it casts a ray right across AttackArea for zombies and sets
 * the Animator's IsAttack flag. Attack fires three bullets from its BulletFire1 to BulletFire3
 * children, then starts a 7 s cooldown run through Invoke. Hits flash the sprite gray and destroy
 * the plant at zero HP.
 */
using System.Collections;
using UnityEngine;

public class jianguo : plantbase
{
    Animator anim;
    [SerializeField] private GameObject PeaBulletPrefab;
    private SpriteRenderer spriteRenderer;
    private bool isChangingColor = false;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
    }
    void Awake()
    {
        // These values are set in Awake so they are in place before the first Update.
        AttackArea =2000f;
        attackCD = 7f;
        canAttack = true;
        totalHP = 4000f; // 初始化总血量
    }
    void Update()
    {
        RaycastHit2D hit = GameManager.Instance.GetRay(transform.position, Vector2.right, AttackArea, zombieLayer);
        // The hit converts to true only when a collider is found, so the attack animation needs
        // both a zombie in line and the cooldown clear.
        anim.SetBool("IsAttack", hit && canAttack);
    }
    private void Attack()
    {
        RaycastHit2D hit = GameManager.Instance.GetRay(transform.position, Vector2.right, AttackArea, zombieLayer);
        // The ray is cast again at firing time, so a zombie that has left the line since Update
        // draws no fire.
        if (hit&&canAttack)
        {
            Instantiate(PeaBulletPrefab, transform.Find("BulletFire1").transform.position, Quaternion.identity);
            Instantiate(PeaBulletPrefab, transform.Find("BulletFire2").transform.position, Quaternion.identity);
            Instantiate(PeaBulletPrefab, transform.Find("BulletFire3").transform.position, Quaternion.identity);
            // The cooldown starts after all three shots, and CountAttackCD reopens firing 7 s
            // later.
            EnterAttackCD();
        }
    }
    void EnterAttackCD()
    {
        canAttack = false;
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
        // The flash starts before the HP check, so a killing hit begins a flash that stops when
        // the object is destroyed.
        StartCoroutine(ChangeColorToWhiteThenBack());


        // 检查是否需要销毁游戏对象
        if (totalHP <= 0)
        {
            // 销毁此游戏对象
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// The fraction only rises from 0.1 to 0.3, about 0.1 s at speed 2, before the color snaps to
    /// gray, then a 0.1 s hold and a mirrored return follow. Hits while the flag is set start no
    /// new flash.
    /// </summary>
    private IEnumerator ChangeColorToWhiteThenBack()
    {
        // 如果正在变色，则不再重新启动协程
        if (isChangingColor) yield break;

        // 设置变色标志
        isChangingColor = true;

        Color originalColor = spriteRenderer.color;
        Color grayColor = new Color(0.8f, 0.8f, 0.8f);

        float transitionSpeed = 2f; // 过渡速度

        // 逐渐变成灰白色
        float t = 0.1f;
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
