/*
 * Drives a shooting plant. Each frame it casts a ray to the right and sets the animator's IsAttack
 * when the ray hits something on zombieLayer while canAttack is true. Attack fires one
 * PeaBulletPrefab instance per found fire point and starts a cooldown through Invoke. AttackCycle
 * separately toggles IsCD on the animator. The same proximity lift used by Sunflower raises the
 * plant 15 units near a tagged collider, and the "tengman1" tag also suppresses the IsCD pauses.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class peashooter : plantbase
{
    public float detectionRadius = 5f;
    /// <summary>
    /// Copied into totalHP in Awake. Inspector values are applied before Awake runs, so an edited
    /// HP takes effect.
    /// </summary>
    public float HP = 300f;
    private Animator anim;
    [SerializeField] private GameObject PeaBulletPrefab;
    [SerializeField] private float yAttackOffset;
    /// <summary>
    /// Seconds between shots, copied into attackCD in Awake and read by EnterAttackCD after each
    /// shot.
    /// </summary>
    [SerializeField] private float CD;
    SpriteRenderer spriteRenderer;
    /// <summary>
    /// Holds up to three child points; children not found are stored as null and skipped when
    /// firing.
    /// </summary>
    private Transform[] bulletFirePoints;
    public LayerMask walletLayer;
    private bool hasMoved;
    private Vector3 originalPosition;
    private Collider2D detectedWallet;
    /// <summary>
    /// Set while raised by a "tengman1" collider. AttackCycle reads it only after each 15-second
    /// wait.
    /// </summary>
    private bool preventCooldown;
    private bool isChangingColor = false;

    void Start()
    {
        originalPosition = transform.position;
        spriteRenderer = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        StartCoroutine(AttackCycle());
        bulletFirePoints = new Transform[]
        {
            transform.Find("BulletFire"),
            transform.Find("BulletFire1"),
            transform.Find("BulletFire2")
        };
    }

    private IEnumerator AttackCycle()
    {
        while (true)
        {
            // A normal cycle is 15 seconds of play plus 5 seconds with IsCD set, 20 seconds in
            // all; while preventCooldown is true the cycle is only the 15-second wait.
            yield return new WaitForSeconds(15f);
            if (!preventCooldown)
            {
                anim.SetBool("IsCD", true);
                yield return new WaitForSeconds(5f);
                anim.SetBool("IsCD", false);
            }
        }
    }

    void Awake()
    {
        AttackArea = 2000;
        attackCD = CD;
        canAttack = true;
        totalHP = HP;
    }

    void Update()
    {
        Vector2 raycastStart = new Vector2(this.transform.position.x, this.transform.position.y + yAttackOffset);
        // The ray starts yAttackOffset above the plant but always points straight right.
        RaycastHit2D hit = GameManager.Instance.GetRay(raycastStart, Vector2.right, AttackArea, zombieLayer);
        Debug.DrawRay(raycastStart, Vector2.right * AttackArea, Color.red);
        // RaycastHit2D converts to true only when a collider was hit.
        anim.SetBool("IsAttack", hit && canAttack);


        if (!hasMoved)
        {
            Collider2D[] hits = Physics2D.OverlapCircleAll(transform.position, detectionRadius, walletLayer);
            foreach (Collider2D wallet in hits)
            {
                if (wallet.CompareTag("tengman"))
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
                if (wallet.CompareTag("tengman1"))
                {
                    transform.position += Vector3.up * 15f;
                    hasMoved = true;
                    detectedWallet = wallet;
                    // Only this tag switches off the IsCD pauses; the flag is cleared again when
                    // the plant is lowered.
                    preventCooldown = true;
                    return;
                }
            }
        }
        else
        {
            // The release limit is four times detectionRadius, 20 units with the default 5,
            // measured from the raised position.
            if (detectedWallet == null || !detectedWallet.gameObject.activeInHierarchy || Vector2.Distance(transform.position, detectedWallet.transform.position) > detectionRadius * 4)
            {
                preventCooldown = false;
                transform.position -= Vector3.up * 15f;
                hasMoved = false;
            }
        }
    }

    void Attack()
    {
        // The sound plays on every call, even when the check below finds no target and nothing
        // fires.
        AudioManager.Instance.Playthrow1Sound();
        // This check casts from the same offset point as Update.
        if (GameManager.Instance.GetRay(new Vector2(this.transform.position.x, this.transform.position.y + yAttackOffset), Vector2.right, AttackArea, zombieLayer) && canAttack)
        {
            foreach (var firePoint in bulletFirePoints)
            {
                if (firePoint != null)
                {
                    Instantiate(PeaBulletPrefab, firePoint.position, Quaternion.identity);
                }
            }
            // canAttack stays false until CountAttackCD runs attackCD seconds later; meanwhile
            // IsAttack is held false and this check fails.
            EnterAttackCD();
        }
    }

    void EnterAttackCD()
    {
        canAttack = false;
        // The method is named by string, so renaming CountAttackCD breaks the cooldown.
        Invoke("CountAttackCD", attackCD);
    }
    void CountAttackCD()
    {
        canAttack = true;
    }

    public override void BeAttack(float damage)
    {
        totalHP -= damage;
        // The flash is guarded by isChangingColor so overlapping hits cannot capture gray as the
        // original color.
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
            if (renderer == null) continue;
            originalColors[renderer] = renderer.color;
        }

        Color grayColor = new Color(0.8f, 0.8f, 0.8f);

        float transitionSpeed = 2f;

        // t climbs from 0.1 to 0.5 at twice game time, roughly 0.2 seconds per phase, then the
        // colors snap to full gray.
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
            renderer.color = originalColors[renderer];
        }

        // Clearing the flag lets the next hit start a new flash.
        isChangingColor = false;
    }

}
