/*
 * A 300 HP plant that spawns a blue sun as its own child on a fixed repeat and fades its bluehead
 * child sprite out at each spawn and back in before the next. Taking damage flashes its sprite
 * toward gray, and the plant is removed once HP reaches zero.
 */
using System.Collections;
using UnityEngine;

public class bluesunflower : plantbase
{
    private SpriteRenderer spriteRenderer;
    private SpriteRenderer blueheadRenderer;
    private bool isChangingColor = false;

    void Awake()
    {
        totalHP = 300f;
    }

    void Start()
    {
        // 获取SpriteRenderer组件
        spriteRenderer = GetComponent<SpriteRenderer>();
        blueheadRenderer = transform.Find("bluehead").GetComponent<SpriteRenderer>();
        if (blueheadRenderer == null)
        {
            Debug.LogError("SpriteRenderer for bluehead not found.");
            
        }
        // The head fades in from 3 s and the first sun comes at 5 s, then one every 25 s. Each
        // spawn hides the head and schedules it to return 23 s later, so its 2 s fade-in ends at
        // 30 s, just as the next sun arrives.
        Invoke("FadeHeadToVisible", 3);

        // 间隔25秒调用一次Createbluesun方法
        InvokeRepeating("Createbluesun", 5f, 25f);
    }

    public void Createbluesun()
    {
        // Pending fades are cancelled first so an older schedule cannot fire in the middle of this
        // cycle.
        CancelInvoke("FadeHeadToVisible");
        CancelInvoke("FadeHeadToTransparent");
        Invoke("FadeHeadToVisible", 23);


        GameObject sunInstance = Instantiate(GameManager.Instance.prefabs_bluesun, transform.position, Quaternion.identity, transform);
        Transform sunTransform = sunInstance.transform;
        // The sun is parented to the plant and shrunk to 5% of its instantiated local scale before
        // its jump animation starts.
        sunTransform.localScale *= 0.05f;

        bluesun bluesunScript = sunInstance.GetComponent<bluesun>();
        if (bluesunScript != null)
        {
            bluesunScript.StartJumpAnimation();
        }
        // A zero-delay Invoke routes the fade-out through the invoke system rather than calling it
        // directly.
        Invoke("FadeHeadToTransparent", 0);
    }

    private void FadeHeadToVisible()
    {
        StartCoroutine(FadeColor(blueheadRenderer, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), 2f));
    }

    private void FadeHeadToTransparent()
    {
        StartCoroutine(FadeColor(blueheadRenderer, new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), 2f));
    }

    /// <summary>
    /// Lerps the color over duration seconds of frame time, then finishes by setting the end color.
    /// </summary>
    IEnumerator FadeColor(SpriteRenderer renderer, Color from, Color to, float duration)
    {
        float elapsedTime = 0;
        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            renderer.color = Color.Lerp(from, to, elapsedTime / duration);
            yield return null;
        }
        renderer.color = to;
    }

    // 重写BeAttack方法
    public override void BeAttack(float damage)
    {
        // Each hit starts a flash, but the coroutine exits at once while one is already running,
        // so overlapping hits give a single flash.
        totalHP -= damage;


        // 启动颜色变化的协程
        StartCoroutine(ChangeColorToWhiteThenBack());


        // 检查是否需要销毁游戏对象
        if (totalHP <= 0)
        {

            // 销毁此游戏对象
            Destroy(gameObject); // 销毁游戏对象
        }
    }

    /// <summary>
    /// The Lerp fraction only climbs from 0.1 to 0.3, about 0.1 s at transitionSpeed 2, before the
    /// color snaps fully to gray. After a 0.1 s hold, the return leg mirrors this.
    /// </summary>
    private IEnumerator ChangeColorToWhiteThenBack()
    {
        // 如果正在变色，则不再重新启动协程
        if (isChangingColor) yield break;

        // 设置变色标志
        isChangingColor = true;

        // The color is captured only when no flash is running, so gray from a flash in progress is
        // never stored as the original.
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
