/*
 * Flips the object between Y -180 and Y 0 every 4 seconds from Start, an 8-second cycle that never
 * ends.
 */
using UnityEngine;
using System.Collections;
public class 跳舞 : MonoBehaviour
{
    public float delayTime = 0;
    void Start()
    {
        StartCoroutine(RotateAndReset(delayTime));
    }
    IEnumerator RotateAndReset(float delay)
    {
        while (true)
        {
            yield return new WaitForSeconds(4);
            // Keeps the current X and Z angles; only Y is set.
            transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, -180, transform.rotation.eulerAngles.z);
            yield return new WaitForSeconds(4);
            transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, 0, transform.rotation.eulerAngles.z);
        }
    }
}
