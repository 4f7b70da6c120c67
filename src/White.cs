/*
 * On Start, plays the AudioSource's clip in a loop. It also fades the Image from its current alpha
 * to fully transparent over four seconds, keeping its colour.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class White : MonoBehaviour
{
    [SerializeField] private Image image;
    [SerializeField] private AudioClip audioClip;
    private AudioSource audioSource;

    private void Start()
    {
        if (image == null)
        {
            // Falls back to an Image on the same object.
            image = GetComponent<Image>();
        }

        // An AudioSource on this object is required. Without an assigned clip, it plays whatever
        // clip it already holds.
        audioSource = GetComponent<AudioSource>();
        if (audioClip != null)
        {
            audioSource.clip = audioClip;
        }
        audioSource.loop = true;
        audioSource.Play();

        StartCoroutine(FadeOut(4f));
    }

    private IEnumerator FadeOut(float duration)
    {
        float elapsedTime = 0f;
        Color startColor = image.color;

        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            float t = elapsedTime / duration;
            // SmoothStep clamps t, so the last frame, where t can pass 1, still yields zero.
            float newAlpha = Mathf.SmoothStep(startColor.a, 0f, t);
            image.color = new Color(startColor.r, startColor.g, startColor.b, newAlpha);
            yield return null;
        }

        // Forces exact zero, including when duration is zero and the loop never runs.
        image.color = new Color(startColor.r, startColor.g, startColor.b, 0f);
    }
}
