/*
 * Every 5 seconds, calls IncreaseHP on the zombiebase of every collider tagged zombie within
 * detectionRadius, except colliders on this object itself. The timer is reduced by the interval
 * rather than zeroed, so any overshoot carries into the next period.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class zombieskill1 : MonoBehaviour
{
    private float timer = 0f;
    private const float skillInterval = 5f;  // 锁定技能触发周期
    private const float skillDuration = 2f; // 锁定技能释放时长
    public float detectionRadius = 250f;      // 检测的半径

    private void Update()
    {
        // 更新计时器
        timer += Time.deltaTime;

        // 每隔技能触发周期释放锁定技能
        if (timer >= skillInterval)
        {
            StartCoroutine(ResetSkillAfterDelay(skillDuration));
            Skill();

            // If a frame pushes timer to 5.03, it drops to 0.03 and the next cast comes 4.97
            // seconds later.
            timer -= skillInterval; // 重置计时器，获得更精确的周期
        }
    }

    IEnumerator ResetSkillAfterDelay(float delay)
    {
        // 等待指定的时间
        yield return new WaitForSeconds(delay);
    }

    void Skill()
    {
        // No layer mask is passed, so colliders on every layer are collected and then filtered by
        // tag.
        Collider2D[] targets = Physics2D.OverlapCircleAll(transform.position, detectionRadius);

        foreach (Collider2D target in targets)
        {
            if (target.CompareTag("zombie")) // 确保只选中僵尸
            {
                GameObject targetZombie = target.gameObject;

                // 跳过自身
                if (targetZombie != gameObject)
                {
                    zombiebase targetScript = targetZombie.GetComponent<zombiebase>();
                    if (targetScript != null)
                    {
                        targetScript.IncreaseHP();
                    }
                }
            }
        }
    }
}
