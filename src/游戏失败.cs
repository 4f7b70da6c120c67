/*
 * Ends the level once a zombie reaches the house. The first collider on the "zombie" layer within
 * 1000 units found at x ≤ −660 starts DelayedLoadLevel. That coroutine spawns whitePrefab at the
 * origin after 0.1 seconds, plays a sound 1.2 seconds later and loads levelToLoad four seconds
 * after the start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class 游戏失败 : MonoBehaviour
{
    public Texture2D image;
    private float alpha = 0f;
    private bool hasStartedLoading = false;
    private Coroutine blinkCoroutine = null;
    public string levelToLoad;
    public GameObject whitePrefab;

    void Update()
    {
        Collider2D[] hits = Physics2D.OverlapCircleAll(transform.position, 1000f, LayerMask.GetMask("zombie"));

        foreach (var hit in hits)
        {
            // x <= -660 counts as reaching the house. hasStartedLoading makes sure the sequence
            // starts only once.
            if (hit.transform.position.x <= -660 && !hasStartedLoading)
            {
                StartCoroutine(DelayedLoadLevel());
                hasStartedLoading = true;
                break;
            }
        }
    }

    IEnumerator DelayedLoadLevel()
    {
        StartCoroutine(SpawnWhitePrefabBeforeLoading());
        // The spawn coroutine runs alongside this wait, so its 1.3 seconds fall inside the four.
        yield return new WaitForSeconds(4);
        LoadLevel();
    }

    void LoadLevel()
    {
        SceneManager.LoadScene(levelToLoad);
        StartCoroutine(FadeIn());
    }

    IEnumerator SpawnWhitePrefabBeforeLoading()
    {
        yield return new WaitForSeconds(0.1f);
        if (whitePrefab != null)
        {
            // With no whitePrefab assigned, nothing is spawned and no sound plays.
            Instantiate(whitePrefab, new Vector3(0, 0, 0), Quaternion.identity);
            yield return new WaitForSeconds(1.2f);
            AudioManager.Instance.PlayAAASound();
        }
    }

    IEnumerator FadeIn()
    {
        while (alpha < 1f)
        {
            alpha += Time.deltaTime / 3f;
            yield return null;
        }
    }

    void OnGUI()
    {
        Color originalColor = GUI.color;
        GUI.color = new Color(originalColor.r, originalColor.g, originalColor.b, alpha);

        GUI.color = originalColor;  // Reset color to original
    }
}
