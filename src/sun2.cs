/*
 * A sky-dropped sun: InitForSky places it and sets a stop height, Update lowers it at 50 units/s
 * until that height, and 1.1 seconds after Start it plays the fly sound and heads for the sun icon
 * on its own, adding sunValue on arrival.
 */
using System.Collections;
using UnityEngine;

public class sun2 : MonoBehaviour
{
    private SpriteRenderer SpriteRenderer;//创建一个存储其渲染的变量

    [SerializeField]
    private int sunValue = 25;//阳光数量
    private bool isFly;//是否飞向阳光UI图标
    private float downTargetPosY;//目标位置的Y值
    void Start()
    {
        SpriteRenderer = GetComponent<SpriteRenderer>();

        StartCoroutine(DelayPlayFlySoundAndSetIsFly(1.1f));
    }

    private IEnumerator DelayPlayFlySoundAndSetIsFly(float delay)//延迟播放飞行音效并设置飞行状态
    {
        yield return new WaitForSeconds(delay);

        AudioManager.Instance.PlayFlySound();
        isFly = true;
    }

    private void DestroySun()//销毁太阳
    {
        StartCoroutine(FadeOutAndDestroy(12f));
    }

    private IEnumerator FadeOutAndDestroy(float duration)//逐渐消失太阳并销毁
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

    //动态推动阳光
    void FixedUpdate()
    {
        if (isFly)
        {
            Vector3 targetPos = GameManager.Instance.SunIconUIPos;
            Vector3 moveDir = (targetPos - transform.position).normalized;
            // Within 25 units in x and y the sun is counted and removed; each physics step moves
            // it 50 units toward the icon.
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

    //点击阳光,改变它的形态
    private void OnMouseDown()
    {
        AudioManager.Instance.PlayFlySound();
        isFly = true;
    }
    //初始化天空阳光的位置和下落目标
    public void InitForSky(float downTargetPosY, float creatPosX, float creatPosY)
    {
        // Called right after Instantiate, before Start and the first Update, so the fall stops at
        // the given height rather than the default 0.
        this.downTargetPosY = downTargetPosY;
        transform.position = new Vector2(creatPosX, creatPosY);
    }

    private void Update()
    {
        // Once at or below the stop height it stops falling, though FixedUpdate may still be
        // flying it.
        if (transform.position.y <= downTargetPosY)
        {
            return;
        }
        transform.Translate(Vector3.down * Time.deltaTime * 50);
    }
}
