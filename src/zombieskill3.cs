/*
 * Every 15 seconds, gives a one-time IncreaseHP1 buff to a single zombie and raises the Animator's
 * Isskill bool for 2 seconds. Skill picks a random zombie-tagged object that has not been buffed
 * yet, or uses this object when none is left. It then buffs the first eligible zombie that a
 * circle of radius detectionRadius around that point finds, and records its instance ID so it is
 * never buffed again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


public class zombieskill3 : MonoBehaviour
{
    public float detectionRadius = 5f; // 检测范围
    public GameObject CustomPrefab; // 自定义动画预制体
    private bool isskill = false; // 技能状态
    private Animator anim;
    private float timer;
    private const float skillInterval = 15f; // 技能间隔时间
    private const float skillDuration = 2f; // 技能持续时间
    /// <summary>
    /// Only Start empties this set, so every zombie receives IncreaseHP1 from this component once
    /// at most.
    /// </summary>
    private HashSet<int> affectedZombies = new HashSet<int>(); // 记录已常驻加成的僵尸ID

    void Start()
    {
        anim = GetComponent<Animator>(); 
        timer = 0f; // 初始化计时器
        isskill = false; // 初始化技能状态
        affectedZombies.Clear(); // 确保HashSet是空的

    }

    void Update()
    {

        timer += Time.deltaTime; // 更新计时器
        if (timer >= skillInterval) // 每15秒触发一次技能
        {
            isskill = true; // 开始技能
            StartCoroutine(ResetSkillAfterDelay(skillDuration));
            Skill();
            
            // Resetting to zero drops any overshoot past 15 seconds, so each period runs slightly
            // longer than the interval.
            timer = 0; // 重置计时器
        }
        anim.SetBool("Isskill", isskill);
    }

    IEnumerator ResetSkillAfterDelay(float delay)
    {
        // 等待指定的时间
        yield return new WaitForSeconds(delay);
        isskill = false; // 技能结束
    }

    void Skill()
    {
        GameObject[] zombies = GameObject.FindGameObjectsWithTag("zombie");
        GameObject targetZombie = null;

        if (zombies.Length > 0)
        {
            // 筛选掉已经加过常驻的僵尸
            List<GameObject> availableZombies = zombies.Where(z => !affectedZombies.Contains(z.GetInstanceID())).ToList();

            // 如果有可用的僵尸，随机选择一个
            if (availableZombies.Count > 0)
            {
                int randomIndex = Random.Range(0, availableZombies.Count);
                targetZombie = availableZombies[randomIndex];
            }
        }

        // 如果没有场景中的僵尸，使用技能发起者的位置
        if (targetZombie == null)
        {
            // This fallback covers both an empty scene and the case where every zombie has already
            // been buffed.
            targetZombie = gameObject;
        }

        // 使用 OverlapCircleAll 找到以目标僵尸为中心的范围内的所有僵尸
        Collider2D[] targets = Physics2D.OverlapCircleAll(targetZombie.transform.position, detectionRadius);

        foreach (Collider2D target in targets)
        {
            // 如果目标没有应用过加成并且是僵尸
            if (target.CompareTag("zombie") && !affectedZombies.Contains(target.gameObject.GetInstanceID()))
            {
                zombiebase targetScript = target.GetComponent<zombiebase>();
                if (targetScript != null)
                {
                    targetScript.IncreaseHP1();
                    affectedZombies.Add(target.gameObject.GetInstanceID()); // 记录已常驻加成僵尸

                    // 实例化自定义动画预制体
                    Vector3 effectPosition = target.transform.position + Vector3.left * 10f + Vector3.up * 10f;
                    GameObject animationInstance = Instantiate(CustomPrefab, effectPosition, Quaternion.identity);

                    // 播放动画并在 1.2 秒后销毁预制体
                    Destroy(animationInstance, 1.2f);
                    // Returning after the first buff limits each cast to one zombie, even when
                    // others in range are still eligible.
                    return;
                }
            }
        }
    }
}
