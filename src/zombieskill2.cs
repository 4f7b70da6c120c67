/*
 * Every 25 seconds, picks one of two skills with equal odds and raises the Animator's Isskill bool
 * for 2 seconds. Skill1 picks a random zombie-tagged object and gives a one-time IncreaseHP to
 * every not-yet-buffed zombie within detectionRadius of it, spawning a short-lived effect over
 * each. When the scene has no zombies, Skill1 falls back to Skill2. Skill2 spawns Prefab1 100
 * units to the left, removes it after 1.5 seconds and puts Prefab2 in the same spot at that
 * moment.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class zombieskill2 : MonoBehaviour
{
    public float detectionRadius = 5f; // 检测范围
    public GameObject Prefab1; // 第一个预制体
    public GameObject Prefab2; // 第二个预制体
    public GameObject CustomPrefab; // 自定义动画预制体
    private bool isskill = false; // 技能状态
    /// <summary>
    /// Fetched in Start. Update writes to it every frame, so the object needs an Animator.
    /// </summary>
    private Animator anim;
    /// <summary>
    /// Holds the instance IDs of zombies already buffed. Only Start empties this set, so each
    /// zombie is buffed by this component at most once.
    /// </summary>
    private HashSet<int> affectedZombies = new HashSet<int>(); // 记录已加成的僵尸ID
    private float timer = 0f;
    private const float skillInterval = 25f; // 技能间隔时间
    private const float skillDuration = 2f; // 技能持续时间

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
        if (timer >= skillInterval) // 每25秒触发一次技能
        {
            isskill = true; // 开始技能
            StartCoroutine(ResetSkillAfterDelay(skillDuration)); // 2秒后重置技能状态

            // 随机选择技能1或技能2
            int randomSkill = Random.Range(0, 2); // 随机生成0或1
            if (randomSkill == 0)
            {
                Skill1(); // 执行技能1
            }
            else
            {
                Skill2(); // 执行技能2
            }

            // Subtracting keeps the overshoot, so the casts stay on a 25 second grid instead of
            // drifting later.
            timer -= skillInterval; // 重置计时器，保持更精确的25秒周期
        }
        anim.SetBool("Isskill", isskill);
    }

    IEnumerator ResetSkillAfterDelay(float delay)
    {
        // 等待指定的时间
        yield return new WaitForSeconds(delay);
        isskill = false; // 技能结束
    }

    void Skill1()
    {
        // 收集场景上所有僵尸物体
        GameObject[] zombies = GameObject.FindGameObjectsWithTag("zombie");
        if (zombies.Length > 0)
        {
            // 随机选择一个僵尸
            int randomIndex = Random.Range(0, zombies.Length);
            GameObject targetZombie = zombies[randomIndex];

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
                        targetScript.IncreaseHP();
                        affectedZombies.Add(target.gameObject.GetInstanceID()); // 记录已加成僵尸

                        // 实例化自定义动画预制体
                        Vector3 effectPosition = target.transform.position + Vector3.left * 10f + Vector3.up * 10f;
                        GameObject animationInstance = Instantiate(CustomPrefab, effectPosition, Quaternion.identity);

                        // 播放动画并在 1.2 秒后销毁预制体
                        Destroy(animationInstance, 1.2f);
                    }
                }
            }
        }
        else
        {
            Skill2(); // 如果没有找到僵尸则切换到技能2
        }
    }

    void Skill2()
    {
        // 技能2实现逻辑
        Vector3 spawnPosition = transform.position + Vector3.left * 100f;

        // 实例化Prefab1并延迟销毁
        GameObject instance1 = Instantiate(Prefab1, spawnPosition, Quaternion.identity);
        Destroy(instance1, 1.5f);

        // 1.5秒后实例化Prefab2
        StartCoroutine(SpawnPrefabWithDelay(Prefab2, spawnPosition, 1.5f));
    }

    IEnumerator SpawnPrefabWithDelay(GameObject prefab, Vector3 position, float delay)
    {
        yield return new WaitForSeconds(delay);
        Instantiate(prefab, position, Quaternion.identity);
    }
}
