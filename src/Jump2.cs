/*
 * Makes the object hop once, when anything on bowlingLayer comes within 200 units of it. Update
 * checks for that trigger and starts the Jump coroutine. Every frame ApplyGravity then moves the
 * object by the current velocity, clamps it back to its starting height, and switches its
 * CapsuleCollider2D off while it is more than 5 units up. The coroutine and the per-frame code
 * share velocity, isGrounded and canJump.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Jump2 : MonoBehaviour
{
    public float jumpHeight = 100f; // 跳跃力度
    public float gravity = -200f;   // 重力加速度

    private float velocity;         // 当前速度
    private float startHeight;      // 初始高度
    private bool isGrounded = true; // 是否着地
    /// <summary>
    /// This flag is private and is only ever set to false, so the bowling-triggered hop fires once
    /// for this component.
    /// </summary>
    private bool canJump = true;    // 是否允许跳跃的条件
    [SerializeField]
    private LayerMask bowlingLayer; // 保龄球的图层

    void Start()
    {
        startHeight = transform.position.y; // 记录初始高度

    }

    void Update()
    {
        // 执行跳跃逻辑
        if (isGrounded && canJump && CheckForBowling())
        {
            StartCoroutine(Jump());
            canJump = false; 
        }

        ApplyGravity();
    }

    IEnumerator Jump()
    {
        isGrounded = false;
        // Because of this wait, velocity stays zero for 0.1 seconds after the hop starts. With the
        // defaults the launch speed is sqrt(-2 * -200 * 100) = 200, and the peak is 40000 / 400 =
        // 100 units above startHeight.
        yield return new WaitForSeconds(0.1f); 

        AudioManager.Instance.PlaypopSound();
        velocity = Mathf.Sqrt(-2 * gravity * jumpHeight); // 计算初速度
    }

    void ApplyGravity()
    {
        transform.Translate(Vector3.up * velocity * Time.deltaTime);
        velocity += gravity * Time.deltaTime; // 逐渐下降

        // Snapping to startHeight and zeroing velocity keeps the object from sinking below its
        // starting point, however large the last frame step was.
        if (transform.position.y <= startHeight) // 落回起始位置
        {
            transform.position = new Vector3(transform.position.x, startHeight, transform.position.z);
            velocity = 0f;
            isGrounded = true;
        }
        // 在跳跃高度超过5时关闭 CapsuleCollider2D
        if (transform.position.y > startHeight +5f)
        {
            DisableCapsuleCollider2D();
        }
        else
        {
            EnableCapsuleCollider2D();
        }
    }
    // 关闭 CapsuleCollider2D 组件
    void DisableCapsuleCollider2D()
    {
        CapsuleCollider2D capsule = GetComponent<CapsuleCollider2D>();
        if (capsule != null)
        {
            capsule.enabled = false;
        }
    }

    // 打开 CapsuleCollider2D 组件
    void EnableCapsuleCollider2D()
    {
        CapsuleCollider2D capsule = GetComponent<CapsuleCollider2D>();
        if (capsule != null)
        {
            capsule.enabled = true;
        }
    }

    bool CheckForBowling()
    {
        // Only colliders on bowlingLayer count. An empty result falls through to return false.
        Collider2D[] bowlingColliders = Physics2D.OverlapCircleAll(transform.position, 200f, bowlingLayer);

        foreach (var bowling in bowlingColliders)
        {
            if (bowling != null)
            {
                return true;
            }
        }

        return false;
    }
}
