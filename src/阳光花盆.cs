/*
 * A plant with 300 health whose only behaviour here is taking damage. BeAttack lowers totalHP,
 * starts a short gray flash on every child sprite, and destroys the object once health reaches
 * zero or below.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class 阳光花盆 : plantbase
{
    private void Awake()
    {
        // Health is fixed at 300 each time the component wakes, since no inspector field feeds it.
        totalHP = 300;
    }

    public override void BeAttack(float damage)
    {
        totalHP -= damage;
        // The flash starts before the health check. A killing blow starts it as well, and
        // destroying the object then stops the coroutine.
        StartCoroutine(ChangeColorToWhiteThenBack());
        // 血量少于一定值时销毁组件
        if (totalHP <= 0)
        {
            Destroy(gameObject);
        }
    }

    //血量降低时图变色
    private bool isChangingColor = false;

    /// <summary>
    /// Blends every renderer toward 0.8 gray with t rising from 0.1 to 0.5 at 2 per second, then
    /// holds full gray for 0.1 seconds. It blends back the same way and finally restores the saved
    /// colors. At 60 fps each blend lasts about 12 frames.
    /// </summary>
    IEnumerator ChangeColorToWhiteThenBack()
    {
        // A hit during a running flash is ignored rather than restarting it. This keeps
        // originalColors from capturing a tint that is already gray.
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
                // Writing the saved colors back closes the gap the blend leaves, since t stops
                // below 0.5.
                renderer.color = originalColors[renderer];
            }
        }

        isChangingColor = false; // 恢复完成后，允许执行下一次变色
    }
}
