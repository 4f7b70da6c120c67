/*
 * Keeps the object bouncing in place. Each time it is back at its starting height it plays the pop
 * sound and launches upward again. Every frame ApplyGravity moves it, pulls its speed down and
 * snaps it to the start height on landing. While it is more than 50 units up, its
 * CapsuleCollider2D is switched off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class jump1 : MonoBehaviour
{
    public float jumpHeight = 100f; // 跳跃力度
    public float gravity = -200f; // 重力加速度

    private float velocity; // 当前速度
    private float startHeight; // 初始高度
    private bool isGrounded = true; // 是否着地

    void Start()
    {
        startHeight = transform.position.y; // 记录初始高度
    }

    void Update()
    {
        // Jump clears isGrounded before its first yield, so only one coroutine starts per landing.
        // StartCoroutine runs the coroutine up to that yield immediately, so velocity is already
        // set when ApplyGravity runs in this same frame.
        if (isGrounded)
        {
            StartCoroutine(Jump());
        }
        ApplyGravity();
    }
    IEnumerator Jump()
    {
        isGrounded = false;
        AudioManager.Instance.PlaypopSound();
        // With the defaults this is sqrt(-2 * -200 * 100) = 200 units per second. That gives a
        // peak 100 units above startHeight and about 2 seconds per bounce.
        velocity = Mathf.Sqrt(-2 * gravity * jumpHeight); // 计算初速度（带方向）
        yield return new WaitForSeconds(1f);
    }

    void ApplyGravity()
    {
        transform.Translate(Vector3.up * velocity * Time.deltaTime);
        velocity += gravity * Time.deltaTime; // 逐渐增加向下的速度（逐渐下降）

        if (transform.position.y <= startHeight) // 落回起始位置
        {
            transform.position = new Vector3(transform.position.x, startHeight, transform.position.z);
            velocity = 0f;
            isGrounded = true;
        }
        // 在跳跃高度超过50时关闭 CapsuleCollider2D
        if (transform.position.y > startHeight + 50f)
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
}
