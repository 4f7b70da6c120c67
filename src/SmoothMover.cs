/*
 * Waits 4.5 seconds after Start, then slides the object 950 units straight down.
 */
using UnityEngine;

public class SmoothMover : MonoBehaviour
{
    public float speed;
    private Vector3 targetPosition;
    private float totalMoveTime;
    private float moveStartTime;

    void Start()
    {
        totalMoveTime = 5f;

        float totalDistanceToTravel = 950f;
        speed = totalDistanceToTravel / totalMoveTime;

        Invoke("BeginMove", 4.5f);
    }

    private void BeginMove()
    {
        targetPosition = transform.position - Vector3.up * 950f;
        moveStartTime = Time.time;
    }

    void Update()
    {
        if (moveStartTime > 0)
        {
            float fractionOfTotalMovement = (Time.time - moveStartTime) / totalMoveTime;
            // Lerps from the current position, so each frame closes a growing fraction of the
            // remaining gap; after 5 seconds the fraction reaches 1 and the object sits on its
            // target.
            transform.position = Vector3.Lerp(transform.position, targetPosition, fractionOfTotalMovement);
        }
    }
}
