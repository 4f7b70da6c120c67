/*
 * Makes zombies near the spawn point walk backward for a while, then lets this object expire.
 * Start takes a one-time snapshot of the colliders within 50 units. The coroutine waits 0.5
 * seconds and sets reverseWalkSpeed on each zombiecontroller it finds. It then waits 7.3 more
 * seconds and sets the speed back to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class 时间之元 : MonoBehaviour
{
    public float reverseWalkSpeed = 35f;
    private GameManager gameManager;

    void Awake()
    {
        // 获取GameManager实例
        gameManager = Object.FindFirstObjectByType<GameManager>();
        if (gameManager == null)
        {
            Debug.LogError("GameManager not found!");
        }
    }

    void Start()
    {
        // 查找周围的僵尸
        Collider2D[] hitColliders = Physics2D.OverlapCircleAll(transform.position, 50f);

        // The 0.5 + 7.3 second sequence ends at 7.8 seconds, which is before the object is
        // destroyed at 8 seconds and the coroutine would stop.
        StartCoroutine(MakeZombiesReverseWalk(hitColliders, 0.5f, 7.3f));

        // 销毁时间之元预制体
        Destroy(gameObject, 8f);
    }


    IEnumerator MakeZombiesReverseWalk(Collider2D[] hitColliders, float delay, float duration)
    {
        yield return new WaitForSeconds(delay);

        foreach (var hitCollider in hitColliders)
        {
            // Zombies destroyed since the snapshot compare equal to null here and are skipped.
            if (hitCollider != null && hitCollider.gameObject != null)
            {
                zombiecontroller zombie = hitCollider.GetComponent<zombiecontroller>();
                if (zombie != null)
                {
                    zombie.SetReverseWalkSpeed(reverseWalkSpeed);
                }
            }
        }

        yield return new WaitForSeconds(duration);

        foreach (var hitCollider in hitColliders)
        {
            if (hitCollider != null && hitCollider.gameObject != null)
            {
                zombiecontroller zombie = hitCollider.GetComponent<zombiecontroller>();
                if (zombie != null)
                {
                    zombie.SetReverseWalkSpeed(0f);
                }
            }
        }
    }
}
