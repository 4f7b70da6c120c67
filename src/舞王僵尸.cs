/*
 * Walks the object 300 units left over 3.85 seconds while turned to Y -180, then restores its
 * rotation and summons two waves of prefabs around itself, after which it flips its facing every 4
 * seconds forever.
 */
using UnityEngine;
using System.Collections;

public class 舞王僵尸 : MonoBehaviour
{
    public GameObject prefabToSpawn;
    public GameObject prefabToSpawn1;
    public GameObject prefabToSpawn2;

    public float moveDistance = 300f;
    public float moveDuration = 3.85f;
    private Vector3 startPosition;
    private Vector3 endPosition;
    private Quaternion initialRotation;

    public float delayTime = 0;

    void Start()
    {
        startPosition = transform.position;
        endPosition = startPosition - new Vector3(moveDistance, 0, 0);
        StartCoroutine(MoveAndRotate());
    }

    IEnumerator MoveAndRotate()
    {
        initialRotation = transform.rotation;
        transform.rotation = Quaternion.Euler(0, -180, 0);
        float elapsedTime = 0f;

        while (elapsedTime < moveDuration)
        {
            // Linear progress: at 1.925 seconds of 3.85 the object is halfway, 150 units left of
            // the start.
            transform.position = Vector3.Lerp(startPosition, endPosition, elapsedTime / moveDuration);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // The loop exits with a fraction below 1, so the end position is set exactly here.
        transform.position = endPosition;
        transform.rotation = initialRotation;

        SpawnPrefabs();
    }

    void SpawnPrefabs()
    {
        Vector3 parentPosition = transform.position;
        AudioManager.Instance.PlayGrowSound();
        // First wave: four copies, 180 above and below and 220 right and left.
        Instantiate(prefabToSpawn, parentPosition + new Vector3(0, 180, 0), Quaternion.identity);
        Instantiate(prefabToSpawn, parentPosition + new Vector3(0, -180, 0), Quaternion.identity);
        Instantiate(prefabToSpawn, parentPosition + new Vector3(220, 0, 0), Quaternion.identity);
        Instantiate(prefabToSpawn, parentPosition + new Vector3(-220, 0, 0), Quaternion.identity);
        Invoke("SpawnDelayedPrefabs", 0.15f);
    }
    void SpawnDelayedPrefabs()
    {
        Vector3 parentPosition = transform.position;
        // Second wave 0.15 seconds later at the same offsets, measured from the position at that
        // moment: prefabToSpawn1 above, right and left, prefabToSpawn2 below.
        Instantiate(prefabToSpawn1, parentPosition + new Vector3(0, 180, 0), Quaternion.identity);
        Instantiate(prefabToSpawn2, parentPosition + new Vector3(0, -180, 0), Quaternion.identity);
        Instantiate(prefabToSpawn1, parentPosition + new Vector3(220, 0, 0), Quaternion.identity);
        Instantiate(prefabToSpawn1, parentPosition + new Vector3(-220, 0, 0), Quaternion.identity);
        StartCoroutine(RotateAndReset(delayTime));
    }

    IEnumerator RotateAndReset(float delay)
    {
        while (true)
        {
            yield return new WaitForSeconds(4);
            // Absolute Euler angles, so X and Z are reset to 0 at each flip; one full cycle takes
            // 8 seconds.
            transform.rotation = Quaternion.Euler(0, -180, 0);
            yield return new WaitForSeconds(4);
            transform.rotation = Quaternion.Euler(0, 0, 0);
        }
    }
}
