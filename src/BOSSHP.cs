/*
 * Tracks the boss's hit points. A bullet entering its trigger with one of six bullet tags deals
 * its hitDamage and starts a short gray flash over every SpriteRenderer in the hierarchy, and the
 * boss is destroyed once HP reaches zero. 加血50000 raises HP but never above maxHP, and BOSS calls
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BOSSHP : MonoBehaviour
{
    [SerializeField]
    private int totalHP = 1000000;
    [SerializeField]
    private int maxHP = 1000000;
    private Animator anim;

    private SpriteRenderer spriteRenderer;
    private Color originalColor = new Color(1f, 1f, 1f);

    private bool isChangingColor;

    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        originalColor = spriteRenderer.color;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("bullet") || other.CompareTag("bullet1")
                || other.CompareTag("bullet2") || other.CompareTag("bullet3")
                || other.CompareTag("bullet4") || other.CompareTag("bullet5")
                )
        {
            HandleBulletHit(other);
        }
    }

    private void HandleBulletHit(Collider2D other)
    {
        BulletBase bullet = other.GetComponent<BulletBase>();
        if (bullet != null)
        {
            bullet.HitZombie();
            // hitDamage is cast to int, which truncates, so 20.7 damage removes 20 HP. A tagged
            // collider without a BulletBase is ignored.
            totalHP -= (int)bullet.hitDamage;

            StartCoroutine(ChangeColorToWhiteThenBack());

            if (totalHP <= 0)
            {
                Destroy(gameObject);
            }
        }
    }

    private IEnumerator ChangeColorToWhiteThenBack()
    {
        // Only one flash runs at a time; hits during a flash still deal damage but start no new
        // flash.
        if (isChangingColor)
        {
            yield break;
        }
        isChangingColor = true;

        SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>(); // 获取当前Boss及其子物体的所有SpriteRenderer组件
        // Colors are captured when the flash starts, and the restore puts back what each renderer
        // showed then.
        Dictionary<SpriteRenderer, Color> originalColors = new Dictionary<SpriteRenderer, Color>();

        // 记录原始颜色
        foreach (SpriteRenderer renderer in renderers)
        {
            // Unity's overloaded == treats a destroyed renderer as null, so children removed
            // mid-flash are skipped here and in the loops below.
            if (renderer == null) continue;
            originalColors[renderer] = renderer.color;
        }

        Color grayColor = new Color(0.8f, 0.8f, 0.8f);
        float transitionSpeed = 2f;

        // 从原始颜色平滑过渡到灰色
        float time = 0.1f;
        // time runs from 0.1 to 0.3 at twice real speed, about 0.1 s, so Lerp moves only 10 to 30%
        // toward gray before the snap below. At 60 fps each frame adds about 0.033.
        while (time < 0.3f)
        {
            foreach (SpriteRenderer renderer in renderers)
            {
                if (renderer == null) continue;
                renderer.color = Color.Lerp(originalColors[renderer], grayColor, time);
            }
            time += Time.deltaTime * transitionSpeed;
            yield return null;
        }

        // 确保所有颜色都是灰色
        foreach (SpriteRenderer renderer in renderers)
        {
            if (renderer == null) continue;
            renderer.color = grayColor;
        }

        yield return new WaitForSeconds(0.1f);

        // 从灰色平滑过渡到原始颜色
        time = 0.1f;
        while (time < 0.3f)
        {
            foreach (SpriteRenderer renderer in renderers)
            {
                if (renderer == null) continue;
                renderer.color = Color.Lerp(grayColor, originalColors[renderer], time);
            }
            time += Time.deltaTime * transitionSpeed;
            yield return null;
        }

        // 确保所有颜色都恢复为原始颜色
        foreach (SpriteRenderer renderer in renderers)
        {
            if (renderer == null) continue;
            renderer.color = originalColors[renderer];
        }
        isChangingColor = false;
    }


    public void 加血50000()
    {
        // Example: totalHP 980000 plus 50000 exceeds maxHP 1000000, so HP becomes 1000000, not
        // 1030000.
        if (totalHP + 50000 > maxHP)
        {

            totalHP = maxHP;
        }
        else
        {
            totalHP += 50000;
        }
    }
}
