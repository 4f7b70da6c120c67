/*
 * Fades this sprite from transparent white to opaque white over two seconds.
 */
using System.Collections;
using UnityEngine;

public class White1 : MonoBehaviour
{
    private void Start()
    {
        // Resetting here means FadeIn always starts from white with alpha 0, whatever colour the
        // sprite had before.
        GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
        StartCoroutine(FadeIn(2f));
    }

    private IEnumerator FadeIn(float duration)
    {
        float elapsedTime = 0f;

        Color startColor = GetComponent<SpriteRenderer>().color;
        Color targetColor = new Color(1f, 1f, 1f, 1f);

        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            float t = Mathf.Lerp(0, 1, elapsedTime / duration);
            GetComponent<SpriteRenderer>().color = new Color(startColor.r, startColor.g, startColor.b, t);
            yield return null;
        }
        // Sets full opacity after the loop ends.
        GetComponent<SpriteRenderer>().color = targetColor;
    }
}
