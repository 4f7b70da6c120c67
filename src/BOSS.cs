/*
 * Drives a boss whose Animator bools Isskill1 to Isskill3 switch on in fixed windows of a
 * 40-second cycle counted in Update. The private actions move the boss along a parabolic arc to a
 * random or fixed point, remove nearby objects on three layers, spawn a prefab at each of five
 * child fire points, and heal through the scene's BOSSHP. During a jump the whole hierarchy is
 * moved to the zombie5 sorting layer, and it returns to zombie4 when the coroutine ends. Spawned
 * objects get one of zombie1 to zombie5, chosen by fire-point index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BOSS : MonoBehaviour
{
    private Animator anim;
    private float timer;

    [SerializeField]
    private GameObject Prefab;
    [SerializeField]
    private GameObject[] peaBulletPrefabs = new GameObject[8];
    /// <summary>
    /// Filled in Start from BulletFire1 to BulletFire5 in order; a missing child leaves null, which
    /// the spawn loops skip. The position in this array also picks the sorting layer in
    /// SetSortingLayers.
    /// </summary>
    Transform[] bulletFirePoints;
    /// <summary>
    /// Counts summons; only its value modulo 8 affects which prefab is chosen.
    /// </summary>
    private int summonCount;
    private Vector3 targetPosition;

    private string defaultSortingLayer = "zombie4"; // 默认层级
    private string jumpSortingLayer = "zombie5"; // 跳跃阶段层级

    private BOSSHP bossHP;

    private void Start()
    {
        bossHP = FindFirstObjectByType<BOSSHP>();
        if (bossHP == null)
        {
            Debug.LogError("未找到 BOSSHP 对象");
        }

        bulletFirePoints = new Transform[]
        {
            transform.Find("BulletFire1"),
            transform.Find("BulletFire2"),
            transform.Find("BulletFire3"),
            transform.Find("BulletFire4"),
            transform.Find("BulletFire5")
        };

        anim = GetComponent<Animator>();
        if (anim == null)
        {
            Debug.LogError("Animator component not found on the boss GameObject.");
        }
        else
        {
            // 初始化动画参数
            anim.SetBool("Isskill1", false);
            anim.SetBool("Isskill2", false);
            anim.SetBool("Isskill3", false);
        }

        // 初始化Sorting Layer
        SetSortingLayer(defaultSortingLayer);
    }
    void 跳跃()
    {
        SetSortingLayer(jumpSortingLayer);
        // Random.Range with int arguments excludes the maximum, so X is an integer from -400 to 99
        // and Y one from -300 to 299, converted to float.
        float randomXPosition = Random.Range(-400, 100);
        float randomYPosition = Random.Range(-300, 300);
        targetPosition = new Vector3(randomXPosition, randomYPosition, transform.position.z);

        if (targetPosition != Vector3.zero)
        {
            Vector3 startPosition = transform.position;
            Vector3 endPosition = targetPosition;

            StartCoroutine(JumpToPosition(startPosition, endPosition));
        }
        else
        {
            Debug.LogError("Target position not set or found.");
        }
    }

    /// <summary>
    /// Moves linearly from start to end over jumpTime seconds and adds the arc from
    /// CalculateJumpHeight to Y. The final assignment snaps to end because the loop stops on the
    /// last frame before elapsedTime reaches jumpTime.
    /// </summary>
    IEnumerator JumpToPosition(Vector3 start, Vector3 end)
    {
        float jumpTime = 1f;
        float elapsedTime = 0f;
        Vector3 velocity = Vector3.zero;

        float gravity = -100f;
        float height = 100; //跳跃最高度
        velocity.y = Mathf.Sqrt(-2 * gravity * height);

        // Example: at elapsedTime 0.5 of 1 s the boss is halfway along the line and 100 units
        // above it.
        while (elapsedTime < jumpTime)
        {
            float arcHeight = CalculateJumpHeight(elapsedTime, jumpTime, height);
            transform.position = Vector3.Lerp(start, end, elapsedTime / jumpTime) + new Vector3(0, arcHeight, 0);

            elapsedTime += Time.deltaTime;
            yield return null;
        }

        transform.position = end;
        // 跳跃结束后恢复默认层级
        SetSortingLayer(defaultSortingLayer);
    }

    float CalculateJumpHeight(float elapsedTime, float totalJumpTime, float maxHeight)
    {
        // 跳跃高度随时间不断计算
        float t = elapsedTime / totalJumpTime;
        // 4·t·(1−t) is 0 at t=0 and t=1 and peaks at 1 when t=0.5, so the arc starts and ends on
        // the straight line. For example, t=0.25 gives 100·4·0.25·0.75 = 75.
        return maxHeight * 4 * t * (1 - t);
    }

    void 摧毁()
    {
        int plantLayer = LayerMask.NameToLayer("plant");
        int walletLayer = LayerMask.NameToLayer("wallet");
        int umbrellaLayer = LayerMask.NameToLayer("umbrella");

        // Removes every object on the plant, wallet or umbrella layers within a radius of 50;
        // objects on any other layer are left alone.
        Collider2D[] hitColliders = Physics2D.OverlapCircleAll(transform.position, 50f);

        foreach (var hitCollider in hitColliders)
        {
            int hitLayer = hitCollider.gameObject.layer;
            if (hitLayer == plantLayer)
            {
                Destroy(hitCollider.gameObject);
            }
            if (hitLayer == walletLayer)
            {
                Destroy(hitCollider.gameObject);
            }
            if (hitLayer == umbrellaLayer)
            {
                Destroy(hitCollider.gameObject);
            }
        }
    }
    void 复位()
    {
        SetSortingLayer(jumpSortingLayer);
        // Fixed return point (600, 0) that keeps the current Z, reached with the same arc as 跳跃.
        float resetXPosition = 600;
        float resetYPosition = 0;
        targetPosition = new Vector3(resetXPosition, resetYPosition, transform.position.z);

        if (targetPosition != Vector3.zero)
        {
            Vector3 startPosition = transform.position;
            Vector3 endPosition = targetPosition;

            StartCoroutine(JumpToPosition(startPosition, endPosition));
        }
        else
        {
            Debug.LogError("Target position not set or found.");
        }
    }
    void 召唤()
    {
        // Example: summonCount 9 gives index 1, so all five fire points get peaBulletPrefabs[1] in
        // this call and the next call uses index 2.
        int index = summonCount % 8;
        for (int i = 0; i < bulletFirePoints.Length; i++)
        {
            Transform firePoint = bulletFirePoints[i];

            if (firePoint != null)
            {

                GameObject instanceObject = Instantiate(peaBulletPrefabs[index], firePoint.position, Quaternion.identity);

                // 设置 Sorting Layer
                SetSortingLayers(instanceObject.transform, i);
            }
        }
        summonCount++;
    }

    /// <summary>
    /// Gives the prefab that 召唤 would use for count; count must not be negative, because C# % keeps
    /// the sign and a negative remainder is out of range.
    /// </summary>
    GameObject GetPeaBulletPrefab(int count)
    {
        return peaBulletPrefabs[count % 8];
    }

    void 加血()
    {
        if (bossHP != null)
        {
            bossHP.加血50000();
        }
        else
        {
            Debug.LogError("未找到 BOSSHP 对象，无法加血");
        }
    }
    void 召唤烟雾()
    {
        for (int i = 0; i < bulletFirePoints.Length; i++)
        {
            Transform firePoint = bulletFirePoints[i];

            if (firePoint != null)
            {

                GameObject instanceObject = Instantiate(Prefab, firePoint.position, Quaternion.identity);

                // 设置 Sorting Layer
                SetSortingLayers(instanceObject.transform, i);
            }
        }
    }

    /// <summary>
    /// Breadth-first walk over parent and all its descendants that sets each SpriteRenderer to the
    /// layer chosen by index; index must be 0 to 4, matching the five fire points.
    /// </summary>
    private void SetSortingLayers(Transform parent, int index)
    {
        string[] layerNames = { "zombie1", "zombie2", "zombie3", "zombie4", "zombie5" };
        string layer = layerNames[index];
        Queue<Transform> queue = new Queue<Transform>();
        queue.Enqueue(parent);
        while (queue.Count > 0)
        {
            Transform current = queue.Dequeue();
            if (current.GetComponent<SpriteRenderer>() != null)
            {
                current.GetComponent<SpriteRenderer>().sortingLayerName = layer;
            }
            foreach (Transform child in current)
            {
                queue.Enqueue(child);
            }
        }
    }

    /// <summary>
    /// Recursive overload used for the boss itself; it changes any Renderer on the object and every
    /// descendant, not only SpriteRenderers.
    /// </summary>
    private void SetSortingLayers(Transform transform, string layerName)
    {
        // 设置当前物体的 Sorting Layer
        if (transform.GetComponent<Renderer>() != null)
        {
            transform.GetComponent<Renderer>().sortingLayerName = layerName;
        }


        foreach (Transform child in transform)
        {
            SetSortingLayers(child, layerName);
        }
    }

    private void SetSortingLayer(string layerName)
    {
        SetSortingLayers(transform, layerName);
    }

    /// <summary>
    /// timer runs from 0 to 40 and wraps: skill1 is on in [14,18), skill2 in [20,24), skill3 in
    /// [36,40), and all three are off otherwise. For example, timer 21.3 sets only Isskill2.
    /// </summary>
    void Update()
    {
        timer += Time.deltaTime;

        if (anim != null)
        {
            if (timer >= 14 && timer < 18)
            {
                anim.SetBool("Isskill1", true);
                anim.SetBool("Isskill2", false);
                anim.SetBool("Isskill3", false);
            }
            else if (timer >= 20 && timer < 24)
            {
                anim.SetBool("Isskill1", false);
                anim.SetBool("Isskill2", true);
                anim.SetBool("Isskill3", false);
            }
            else if (timer >= 36 && timer < 40)
            {
                anim.SetBool("Isskill1", false);
                anim.SetBool("Isskill2", false);
                anim.SetBool("Isskill3", true);
            }
            else
            {
                anim.SetBool("Isskill1", false);
                anim.SetBool("Isskill2", false);
                anim.SetBool("Isskill3", false);
            }

            if (timer >= 40)
            {
                // Subtracting 40 instead of zeroing keeps the overshoot, so 40.02 becomes 0.02 and
                // the cycle does not drift.
                timer -= 40;
            }
        }
    }
    /// <summary>
    /// Forwards to 召唤.
    /// </summary>
    private void AnimationEventSummon()
    {
        召唤();
    }
}
