/*
 * Pans the camera once at start: right by moveDistance over moveDuration with an ease-out curve, a
 * 0.5 s pause, then back by the same distance with an ease-in curve and a final 0.5 s pause.
 */
using System.Collections;
using UnityEngine;

public class camera : MonoBehaviour
{
    public float moveDuration = 1f;  // 移动持续时间 
    public float moveDistance = 5f;  // 移动距离 

    void Start()
    {
        StartCoroutine(MoveCamera());
        // 开始移动 
    }

    IEnumerator MoveCamera()
    {
        float elapsedTime = 0f;  // 已经过去的时间 
        Vector3 startPosition = transform.position;  // 初始位置 
        // transform.right makes the pan follow the camera's own orientation rather than the world
        // x axis.
        Vector3 targetPosition = startPosition + transform.right * moveDistance;  // 目标位置，右移 
        while (elapsedTime < moveDuration)
        {
            float t = EaseOutQuad(elapsedTime / moveDuration);
            transform.position = Vector3.Lerp(startPosition, targetPosition, t);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // 确保最终位置正确 
        transform.position = targetPosition;
        yield return new WaitForSeconds(0.5f);

        // 重置时间 
        elapsedTime = 0f;

        // 更新起始和目标位置 
        startPosition = targetPosition;
        targetPosition = startPosition - transform.right * moveDistance;

        // 向左移动 
        while (elapsedTime < moveDuration)
        {
            float t = EaseInQuad(elapsedTime / moveDuration);
            transform.position = Vector3.Lerp(startPosition, targetPosition, t);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // 确保最终位置正确 
        transform.position = targetPosition;
        yield return new WaitForSeconds(0.5f);

    }

    float EaseOutQuad(float t)
    {
        // Ease-out starts fast and slows: at half the time, t = 0.5 gives 0.75 of the distance,
        // while the ease-in below gives 0.25 at the same point.
        return t * (2 - t);
    }

    float EaseInQuad(float t)
    {
        return t * t;
    }
}
