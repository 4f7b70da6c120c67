/*
 * Plays a clickable intro object: on start it caches every child sprite's color, loops a gray
 * blink and makes one random sideways hop. A left click on its own collider stops the blink,
 * restores the cached colors, plays the win sound and moves it to the world origin while doubling
 * its scale over 1.5 s. After that it spawns whitePrefab at the origin 2 s later and loads the
 * scene named levelToLoad 4 s later. hasMovedAndScaled lets the click sequence run only once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class Jiangbei : MonoBehaviour
{
    public Texture2D image; // 闪烁时背景的图片（我还没用到）
    private float alpha = 0.0f;
    private bool isJumping = false; // 控制跳跃的开关，没啥用先放着
    private bool hasMovedAndScaled = false; // 确保左键只会触发一次
    private SpriteRenderer[] _renderers; // 获取其子对象
    private Color[] originalColors; // 闪烁颜色保存原始数据
    private Coroutine blinkCoroutine;
    public string levelToLoad; // 要加载的场景名称
    public GameObject whitePrefab; // 关卡开始前生成的预制件
    void Start()
    {
        // 先获取其子对象的颜色属性
        _renderers = GetComponentsInChildren<SpriteRenderer>();
        // originalColors is indexed in step with _renderers, so the blink and StopBlinking restore
        // each child to its own color.
        originalColors = new Color[_renderers.Length];
        for (int i = 0; i < _renderers.Length; i++)
        {
            originalColors[i] = _renderers[i].color;
        }
        
        // 开启闪烁
        blinkCoroutine = StartCoroutine(DoBlink());
        
        // 我加在这里的跳跃效果，我不知道右键取消是咋样，但就怀疑跳跃会有bug，所以加了个StartJumpAnimation()方法控制开关
        StartJumpAnimation();
    }

    void Update()
    {
        // 只在左键按下且未完成变化时触发
        if (Input.GetMouseButtonDown(0) && !hasMovedAndScaled)
        {
            // 射线检测，判断点击对象是否是Jiangbei本身
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit.collider != null && hit.collider.gameObject == this.gameObject)
            {
                // 停止闪烁并开始移动和放大
                StopBlinking();
                hasMovedAndScaled = true;  // 变化开始即置位，动画中再点击不会重来
                StartCoroutine(MoveAndScale());
            }
        }
    }

    public void StartJumpAnimation()
    {
        if (!isJumping)
        {
            StartCoroutine(DoJump());
        }
    }
    

    //江北蠕动的方式就是跳跃，修改了值应该能墙上走
    private IEnumerator DoJump()
    {
        isJumping = true;
        
        // The direction is picked once per hop, left about half the time, at 90 units/s sideways.
        // Translate moves along the object's local axes, so a rotated object hops along its
        // rotation.
        bool moveLeft = Random.value < 0.5f;
        Vector3 startPos = transform.position;
        float xSpeed = moveLeft ? -90f : 90f;
        float jumpHeight = 30.0f; // 跳跃高度
        float fallHeight = 60.0f; // 下落高度

        // Rises at 100 units/s until y passes 30 above the start (about 0.3 s), then falls at 300
        // units/s until y is 60 below the start (about 0.3 s), so the hop ends lower than it
        // began.
        while (transform.position.y <= startPos.y + jumpHeight) 
        {
            transform.Translate(new Vector3(xSpeed * Time.deltaTime, 100f * Time.deltaTime, 0));
            yield return null;
        }

        while (transform.position.y > startPos.y - fallHeight) 
        {
            transform.Translate(new Vector3(xSpeed * Time.deltaTime, -300f * Time.deltaTime, 0));
            yield return null;
        }

        isJumping = false;
    }

    //颜色闪烁
    private IEnumerator DoBlink()
    {
        while (true)
        {
            float t = 0;
            // t advances 0.1 every 0.05 s, so each half of the blink takes about 11 steps, roughly
            // 0.55 s, fading to dark gray and back; the outer loop never exits on its own, only
            // StopBlinking ends it.
            while (t <= 1.0f)
            {
                Color blinkColor = new Color(0.1961f, 0.1961f, 0.1961f);
                for (int i = 0; i < _renderers.Length; i++)
                {
                    Color targetColor = Color.Lerp(originalColors[i], blinkColor, t);
                    _renderers[i].color = targetColor;
                }

                yield return new WaitForSeconds(0.05f);
                t += 0.1f;
            }

            t = 0;
            while (t <= 1.0f)
            {
                Color blinkColor = new Color(0.1961f, 0.1961f, 0.1961f);
                for (int i = 0; i < _renderers.Length; i++)
                {
                    Color targetColor = Color.Lerp(blinkColor, originalColors[i], t);
                    _renderers[i].color = targetColor;
                }

                yield return new WaitForSeconds(0.05f);
                t += 0.1f;
            }
        }
    }

    //终止颜色闪烁
    private void StopBlinking()
    {
        if (blinkCoroutine != null)
        {
            StopCoroutine(blinkCoroutine);
            
            // 在终止闪烁时颜色恢复原来,不恢复可能会有些子对象颜色会偏
            for (int i = 0; i < _renderers.Length; i++)
            {
                _renderers[i].color = originalColors[i];
            }
        }
    }

    //移动和缩放
    private IEnumerator MoveAndScale()
    {
        AudioManager.Instance.PlayWinSound();
        // 三个素材的改变
        Vector3 targetPosition = new Vector3(0f, 0f, 0f);  // 目标位置这里改了，是绝对位置，你改一下应该就是原来的大小和位置，这样整个游戏对象都会移动
        // Lerp clamps t, so a last frame with t above 1 still lands on the targets, and the
        // assignments after the loop snap exactly to them.
        Vector3 startPosition = transform.position;
        Vector3 startScale = transform.localScale;
        Vector3 targetScale = startScale * 2f;//原来1.8
        float duration = 1.5f;
        float elapsedTime = 0f;

        // 线性插值移动和缩放
        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            float t = elapsedTime / duration;

            transform.position = Vector3.Lerp(startPosition, targetPosition, t);
            transform.localScale = Vector3.Lerp(startScale, targetScale, t);

            yield return null;
        }

        transform.position = targetPosition;
        transform.localScale = targetScale;

        // 这里想延迟一下加载场景
        StartCoroutine(DelayedLoadLevel());
    }
    IEnumerator DelayedLoadLevel()
    {
        // The spawn coroutine runs alongside this wait, so whitePrefab appears 2 s and the scene
        // loads 4 s after the move ends.
        StartCoroutine(SpawnWhitePrefabBeforeLoading());
        yield return new WaitForSeconds(4f); // 增加了一个4秒的延时
        LoadLevel();
    }

    // 加载关卡
    void LoadLevel()
    {
        SceneManager.LoadScene(levelToLoad);
        StartCoroutine(FadeIn());
    }

    // 生成预制件
    IEnumerator SpawnWhitePrefabBeforeLoading()
    {
        yield return new WaitForSeconds(2f); // 加载场景之前，先保留2秒
        if (whitePrefab != null)
        {
            Instantiate(whitePrefab, new Vector3(0, 0, 0), Quaternion.identity);
        }
    }

    // 屏幕渐变效果
    IEnumerator FadeIn()
    {
        while (alpha < 1.0f)
        {
            // alpha climbs from 0 to 1 over about 3 s of frame time.
            alpha += Time.deltaTime / 3.0f; // 可以试着用类似上面延时的设置方式让运行时间更久
            yield return null;
        }
    }

    void OnGUI()
    {
        // 屏幕渐变方法
        Color originalColor = GUI.color;
        GUI.color = new Color(originalColor.r, originalColor.g, originalColor.b, alpha);

        GUI.color = originalColor;
    }
}
