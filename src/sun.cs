/*
 * A collectible sun that can hop out sideways, flies to the sun icon when clicked or told to, and
 * adds sunValue to GameManager.SunNumber on arrival; otherwise it starts a 2-second fade 15
 * seconds after Start and then destroys itself.
 */
using System.Collections;
using UnityEngine;

public class sun : MonoBehaviour
{
    private SpriteRenderer SpriteRenderer;

    [SerializeField]
    private int sunValue = 25;//阳光值
    private bool isFly;//是否飞向阳光UI
    private bool isJumping = false;
    private float downTargetPosY;

    public void StartJumpAnimation()//太阳花掉落太阳的函数
    {
        if (!isJumping)
        {
            StartCoroutine(DoJump());
        }
    }

    /// <summary>
    /// Picks left or right at random, rises at 100 units/s until 30 above the start, then drops at
    /// 300 units/s until 60 below it, drifting 90 units/s sideways the whole time.
    /// </summary>
    private IEnumerator DoJump()//太阳花掉落太阳的协程
    {
        bool direction = UnityEngine.Random.value < 0.5f;
        Vector3 startPos = transform.position;

        float xSpeed = direction ? -90f : 90f;
        float jumpHeight = 30f;
        float fallHeight = 60f;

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
    //初始化
    void Start()
    {
        SpriteRenderer = GetComponent<SpriteRenderer>();
        if (SpriteRenderer == null)
        {
            Debug.LogError("SpriteRenderer component not found on the object.");
        }

        Invoke("DestroySun2", 15f);
    }

    private void DestroySun2()
    {
        StartCoroutine(FadeOutAndDestroy(2f));
    }

    /// <summary>
    /// t climbs by deltaTime/duration per frame, so with duration 2 alpha goes from its start value
    /// to 0 in about 2 seconds; without a SpriteRenderer the object is destroyed at once.
    /// </summary>
    private IEnumerator FadeOutAndDestroy(float duration)
    {
        if (SpriteRenderer != null)
        {
            Color originalColor = SpriteRenderer.color;

            float t = 0f;
            while (t < 1f)
            {
                t += Time.deltaTime / duration;

                Color newColor = new Color(originalColor.r, originalColor.g, originalColor.b, Mathf.Lerp(originalColor.a, 0f, t));
                SpriteRenderer.color = newColor;

                yield return null;
            }
        }

        Destroy(gameObject);
    }
    //点击阳光,动态改变它的状态
    private void OnMouseDown()
    {
        AudioManager.Instance.PlayFlySound();
        isFly = true;
    }

    /// <summary>
    /// Same as a click but without the fly sound.
    /// </summary>
    public void PerformClickAction()
    {
        isFly = true;
    }
    //修改位置
    void FixedUpdate()
    {
        if (isFly)
        {
            Vector3 targetPos = GameManager.Instance.SunIconUIPos;
            Vector3 moveDir = (targetPos - transform.position).normalized;
            // Distance ignores z and is taken before this step's 50-unit move, which runs every
            // physics step regardless of frame rate.
            float distance = Vector2.Distance(targetPos, transform.position);

            transform.Translate(moveDir * 50);

            if (distance < 25)
            {
                GameManager.Instance.SunNumber += sunValue;
                isFly = false;
                Destroy(gameObject);
            }
        }
    }
}
