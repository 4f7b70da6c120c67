/*
 * Runs a plant that repeatedly fades two head sprites in and out and, at the peak of each fade,
 * spawns two copies of a prefab that fly outward along a two-leg path. Start schedules
 * SpawnPrefabs by name with InvokeRepeating, and each call chains FadeInOutAndSpawn,
 * FadeInOutHeads and MovePrefab as coroutines. Update lifts the plant 15 units when a tagged
 * collider on walletLayer is near, and lowers it again when that collider is gone, inactive or far
 * away. The "tengman" tag also halves the spawn interval. BeAttack lowers totalHP, plays a gray
 * flash and destroys the object at zero or below.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sunflower : plantbase
{
    /// <summary>
    /// Only colliders on these layers are seen by the proximity scan in Update; the tag then
    /// decides the effect.
    /// </summary>
    public LayerMask walletLayer;
    /// <summary>
    /// True while the plant is raised; it switches Update between searching for a collider and
    /// watching the one it found, so the lift and the drop each happen once per pairing.
    /// </summary>
    private bool hasMoved;
    private Vector3 originalPosition;
    /// <summary>
    /// Guards ChangeColorToWhiteThenBack so a second hit during a flash cannot record the gray tint
    /// as the original color.
    /// </summary>
    private bool isChangingColor = false;
    private Collider2D detectedWallet;
    /// <summary>
    /// Search radius for the lift; the release distance is four times this, so with the default 5
    /// the plant drops once the collider is more than 20 units away.
    /// </summary>
    public float detectionRadius = 5f;

    [SerializeField] private GameObject prefab;
    /// <summary>
    /// Seconds between spawns: 20 normally, 10 while raised by a "tengman" collider. Changing this
    /// value alone does not alter a schedule that is already running.
    /// </summary>
    private float spawnInterval = 20f;
    /// <summary>
    /// Length of each half of the head fade; the spawn waits one half, so with 1 second the copies
    /// appear at full opacity and the whole fade lasts 2 seconds.
    /// </summary>
    public float fadeDuration = 1f;

    private SpriteRenderer targetSpriteRenderer;
    private float startTime;

    void Start()
    {
        // First spawn comes after 10 seconds, then every spawnInterval. The method is named by
        // string, so renaming SpawnPrefabs silently breaks this and the CancelInvoke calls.
        InvokeRepeating("SpawnPrefabs", 10f, spawnInterval);

        originalPosition = transform.position;
    }

    void Awake(){
        totalHP = 300;
    }
    void Update()
    {
        if (!hasMoved)
        {
            // Each branch returns, so the first collider in the results that carries a matching
            // tag decides the outcome.
            Collider2D[] hits = Physics2D.OverlapCircleAll(transform.position, detectionRadius, walletLayer);
            foreach (Collider2D wallet in hits)
            {
                if (wallet.CompareTag("tengman"))
                {
                    transform.position += Vector3.up * 15f;
                    hasMoved = true;
                    detectedWallet = wallet;
                    // InvokeRepeating fixes its repeat rate when called, so the schedule is
                    // cancelled and restarted to apply the 10-second interval; the next spawn then
                    // comes 10 seconds later.
                    spawnInterval = 10f;
                    CancelInvoke("SpawnPrefabs");
                    InvokeRepeating("SpawnPrefabs", 10f, spawnInterval);
                    return;
                }
                // These tags lift the plant but leave the spawn interval unchanged.
                if (wallet.CompareTag("tengman1"))
                {
                    transform.position += Vector3.up * 15f;
                    hasMoved = true;
                    detectedWallet = wallet;
                    return;
                }
                if (wallet.CompareTag("tengman2"))
                {
                    transform.position += Vector3.up * 15f;
                    hasMoved = true;
                    detectedWallet = wallet;
                    return;
                }
            }
        }
        else
        {
            // Distance is measured from the raised position. A destroyed collider compares equal
            // to null in Unity, so removal is covered as well as deactivation.
            if (detectedWallet == null || !detectedWallet.gameObject.activeInHierarchy || Vector2.Distance(transform.position, detectedWallet.transform.position) > detectionRadius*4)
            {
                // Undoes the lift exactly. The schedule restarts at 20 seconds whichever tag
                // raised the plant, so the next spawn is 10 seconds away even after a "tengman1"
                // or "tengman2" lift.
                transform.position -= Vector3.up * 15f;
                hasMoved = false;
                spawnInterval = 20f;
                CancelInvoke("SpawnPrefabs");
                InvokeRepeating("SpawnPrefabs", 10f, spawnInterval);
            }
        }
    }
    void SpawnPrefabs()
    {
        StartCoroutine(FadeInOutAndSpawn());
    }

    IEnumerator FadeInOutAndSpawn()
{
    StartCoroutine(FadeInOutHeads());
    // Waits for the fade-in to finish; the fade-out keeps running in its own coroutine while the
    // copies spawn.
    yield return new WaitForSeconds(fadeDuration);

    // Offsets are from the current position, so a raised plant spawns its copies 15 units higher
    // as well.
    Vector3 leftPosition = transform.position + new Vector3(40f, 15f, 0f);
    GameObject leftPrefab = Instantiate(prefab, leftPosition, Quaternion.identity);
    // Each copy moves by firstDirection times 10 and then by secondDirection times 10, each leg
    // taking 0.5 seconds. The copy at +40 x moves (20, 20), then (20, -50), for a net (40, -30).
    StartCoroutine(MovePrefab(leftPrefab, new Vector3(2f, 2f, 0f), new Vector3(2f, -5f, 0f), 0.5f));

    Vector3 rightPosition = transform.position + new Vector3(-40f, 15f, 0f);
    GameObject rightPrefab = Instantiate(prefab, rightPosition, Quaternion.identity);
    StartCoroutine(MovePrefab(rightPrefab, new Vector3(-2f, 2f, 0f), new Vector3(-2f, -5f, 0f), 0.5f));

}

    IEnumerator FadeInOutHeads()
    {
        SpriteRenderer leftTargetSpriteRenderer = transform.Find("左头/Sun1").GetComponent<SpriteRenderer>();
        SpriteRenderer rightTargetSpriteRenderer = transform.Find("右头/Sun2").GetComponent<SpriteRenderer>();

        // Stops without any fade when either child lacks a SpriteRenderer.
        if (leftTargetSpriteRenderer == null || rightTargetSpriteRenderer == null)
        {
            yield break;
        }

        float startTime = Time.time;

        // Starts both heads fully transparent while keeping their RGB.
        leftTargetSpriteRenderer.color = new Color(leftTargetSpriteRenderer.color.r, leftTargetSpriteRenderer.color.g, leftTargetSpriteRenderer.color.b, 0f);
        rightTargetSpriteRenderer.color = new Color(rightTargetSpriteRenderer.color.r, rightTargetSpriteRenderer.color.g, rightTargetSpriteRenderer.color.b, 0f);

        // Alpha rises linearly and is 0.5 halfway through fadeDuration. The loop exits before
        // alpha reaches 1, so the value is set to 1 explicitly afterwards.
        while (Time.time - startTime < fadeDuration)
        {
            float timeElapsed = Time.time - startTime;
            float targetAlpha = Mathf.Lerp(0f, 1f, timeElapsed / fadeDuration);
            Color leftcolor = leftTargetSpriteRenderer.color;
            leftcolor.a = targetAlpha;
            leftTargetSpriteRenderer.color = leftcolor;
            Color rightcolor = rightTargetSpriteRenderer.color;
            rightcolor.a = targetAlpha;
            rightTargetSpriteRenderer.color = rightcolor;
            yield return null;
        }

        leftTargetSpriteRenderer.color = new Color(leftTargetSpriteRenderer.color.r, leftTargetSpriteRenderer.color.g, leftTargetSpriteRenderer.color.b, 1f);
        rightTargetSpriteRenderer.color = new Color(rightTargetSpriteRenderer.color.r, rightTargetSpriteRenderer.color.g, rightTargetSpriteRenderer.color.b, 1f);
        startTime = Time.time;
        while (Time.time - startTime < fadeDuration)
        {
            float timeElapsed = Time.time - startTime;
            float targetAlpha = Mathf.Lerp(1f, 0f, timeElapsed / fadeDuration);
            Color leftcolor = leftTargetSpriteRenderer.color;
            leftcolor.a = targetAlpha;
            leftTargetSpriteRenderer.color = leftcolor;
            Color rightcolor = rightTargetSpriteRenderer.color;
            rightcolor.a = targetAlpha;
            rightTargetSpriteRenderer.color = rightcolor;
            yield return null;
        }
        leftTargetSpriteRenderer.color = new Color(leftTargetSpriteRenderer.color.r, leftTargetSpriteRenderer.color.g, leftTargetSpriteRenderer.color.b, 0f);
        rightTargetSpriteRenderer.color = new Color(rightTargetSpriteRenderer.color.r, rightTargetSpriteRenderer.color.g, rightTargetSpriteRenderer.color.b, 0f);
    }

    IEnumerator MovePrefab(GameObject prefab, Vector3 firstDirection, Vector3 secondDirection, float duration)
    {
        // Each leg lerps from its own start. The last frame's fraction is below 1, so the second
        // leg begins where the first actually stopped, slightly short of its target.
        Vector3 startPosition = prefab.transform.position;
        float elapsedTime = 0f;
        while (elapsedTime < duration)
        {
            prefab.transform.position = Vector3.Lerp(startPosition, startPosition + firstDirection * 10f, elapsedTime / duration);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        startPosition = prefab.transform.position;
        elapsedTime = 0f;
        while (elapsedTime < duration)
        {
            prefab.transform.position = Vector3.Lerp(startPosition, startPosition + secondDirection * 10f, elapsedTime / duration);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
    }
    public override void BeAttack(float damage)
    {
        // The flash starts before the death check; Destroy takes effect at the end of the frame.
        totalHP -= damage;
        StartCoroutine(ChangeColorToWhiteThenBack());
        if (totalHP <= 0)
        {
            Destroy(gameObject);
        }
    }

    IEnumerator ChangeColorToWhiteThenBack()
    {
        if (isChangingColor) yield break;
        isChangingColor = true;

        SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>();
        Dictionary<SpriteRenderer, Color> originalColors = new Dictionary<SpriteRenderer, Color>();

        foreach (var renderer in renderers)
        {
            // Renderers destroyed since the array was taken compare equal to null and are skipped.
            if (renderer == null) continue;
            originalColors[renderer] = renderer.color;
        }

        Color grayColor = new Color(0.8f, 0.8f, 0.8f);

        float transitionSpeed = 2f;

        // t runs from 0.1 to 0.5 at twice game time, about 0.2 seconds. The Lerp moves only 10% to
        // 50% of the way toward gray, and then the color jumps to full gray.
        float t = 0.1f;
        while (t < 0.5f)
        {
            foreach (var renderer in renderers)
            {
                if (renderer == null) continue;

                renderer.color = Color.Lerp(originalColors[renderer], grayColor, t);
            }
            t += Time.deltaTime * transitionSpeed;
            yield return null;
        }

        foreach (var renderer in renderers)
        {
            if (renderer == null) continue;
            renderer.color = grayColor;
        }
        // Holds full gray for 0.1 seconds before fading back.
        yield return new WaitForSeconds(0.1f);

        t = 0.1f;
        while (t < 0.5f)
        {
            foreach (var renderer in renderers)
            {
                if (renderer == null) continue;

                renderer.color = Color.Lerp(grayColor, originalColors[renderer], t);
            }

            t += Time.deltaTime * transitionSpeed;
            yield return null;
        }

        foreach (var renderer in renderers)
        {
            if (renderer == null) continue;
            // Restores exactly the colors captured before the flash.
            renderer.color = originalColors[renderer];
        }

        isChangingColor = false;
    }   
}
