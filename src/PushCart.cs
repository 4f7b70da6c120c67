using UnityEngine;

public class PushCart : BulletBase
{
    [SerializeField] protected float AttackArea;
    [SerializeField] private GameObject PeaBulletPrefab;
    [SerializeField] private float yAttackOffset;

    private Animator anim;

    // Reference to the zombie layer (assigned in the Inspector)
    public LayerMask zombieLayer;

    // Flag to indicate if a zombie has been detected
    private bool hasDetectedZombie = false;

    // Detection range for the raycast
    public float detectionRange = 100f;

    // Movement speed for the bullet
    public float movementSpeed = 50f;

    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public override void HitZombie()
    {
        isHit = true;
    }

    void Update()
    {
        // The raycast runs only until the first zombie is seen; once the flag is set, the cart
        // never scans again and keeps driving right.
        if (!hasDetectedZombie)
        {
            RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.right, detectionRange, zombieLayer);

            if (hit.collider != null && hit.collider.CompareTag("zombie"))
            {
                AudioManager.Instance.PlaylawnmowerSound();
                hasDetectedZombie = true; // Set the flag to true if a zombie is detected
                anim.SetBool("IsAttack",true);
                HitZombie();
            }
        }
        else
        {
            transform.Translate(Vector2.right * movementSpeed * Time.deltaTime);
        }

        // This check runs whether or not a zombie was seen, so the cart is removed past x = 1050.
        if (transform.position.x > 1050f)
        {
            Destroy(gameObject);
        }
    }

    void Attack()
    {
        if (GameManager.Instance.GetRay(transform.position, Vector2.right, AttackArea, zombieLayer))
        {
            // Needs a child named "BulletFire".
            Instantiate(PeaBulletPrefab, transform.Find("BulletFire").transform.position, Quaternion.identity);
        }
    }
}
