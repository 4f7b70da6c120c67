/*
 * Handles a collectible blue sun that can hop sideways once. It fades out and is destroyed about
 * 17 seconds after Start unless it is clicked first. Once clicked, it flies to GameManager's sun
 * icon position and adds sunValue to the sun total.
 */
using System.Collections;
using UnityEngine;

public class bluesun : MonoBehaviour
{
    private SpriteRenderer SpriteRenderer;
    bool isFly;
    bool isJumping;
    [SerializeField]
    int sunValue = 50;
    float downTargetPosY;

    public void StartJumpAnimation()
    {
        if (!isJumping)
        {
            isJumping = true;
            StartCoroutine(DoJump());
        }
    }

    /// <summary>
    /// Rises at 100 units/s until 30 above the start, then falls at 300 units/s until 60 below it,
    /// drifting 90 units/s to a random side. The rise takes about 0.3 s and the 90-unit fall about
    /// 0.3 s.
    /// </summary>
    IEnumerator DoJump()
    {
        bool side = Random.value < 0.5f;
        Vector3 startPos = transform.position;
        float xSpeed = side ? -90f : 90f;
        float jumpHeight = 30;
        float fallHeight = 60;

        // 向上跳
        while (transform.position.y <= startPos.y + jumpHeight)
        {
            transform.Translate(new Vector3(xSpeed * Time.deltaTime, 100 * Time.deltaTime, 0));
            yield return null;
        }


        while (transform.position.y > startPos.y - fallHeight)
        {
            transform.Translate(new Vector3(xSpeed * Time.deltaTime, -300 * Time.deltaTime, 0));
            yield return null;
        }

        isJumping = false;
    }
    void Start()
    {
        SpriteRenderer = GetComponent<SpriteRenderer>();

        // 确保 SpriteRenderer 组件已经正确获取
        if (SpriteRenderer == null)
        {
            Debug.LogError("SpriteRenderer component not found on the object.");
        }

        // 15秒后摧毁阳光
        Invoke("DestroyBluesun", 15f);
    }

    void DestroyBluesun()
    {
        StartCoroutine(FadeOutAndDestroy(2f)); // 2秒内淡出并销毁
    }

    /// <summary>
    /// elapsedTime is progress from 0 to 1 that gains deltaTime/duration each frame, so with
    /// duration 2 the alpha reaches 0 after about 2 seconds.
    /// </summary>
    IEnumerator FadeOutAndDestroy(float duration)
    {
        if (SpriteRenderer != null)
        {
            Color originalColor = SpriteRenderer.color;
            float elapsedTime = 0f;

            while (elapsedTime < 1)
            {
                elapsedTime += Time.deltaTime / duration;
                Color newColor = new Color(originalColor.r, originalColor.g, originalColor.b, Mathf.Lerp(originalColor.a, 0, elapsedTime));
                SpriteRenderer.color = newColor;
                yield return null;
            }
        }

        Destroy(gameObject);
    }

    private void OnMouseDown()
    {
        AudioManager.Instance.PlayFlySound();
        isFly = true;
    }

    private void FixedUpdate()
    {
        if (isFly)
        {
            //快速移动
            Vector3 targetPos = GameManager.Instance.SunIconUIPos;
            Vector3 dir = (targetPos - transform.position).normalized;
            float dis = Vector2.Distance(targetPos, transform.position);

            // Moves 50 units every physics step, whatever the timestep; the 25-unit stop radius
            // uses the distance measured before this move.
            transform.Translate(dir * 50);

            if (dis < 25)

            {
                // Only reached once: isFly is cleared here, as Destroy waits for the end of the frame.
                GameManager.Instance.SunNumber += sunValue;
                isFly = false;
                Destroy(gameObject);
            }
        }
    }
}
