/*
 * Every 12 seconds sets Animator bool "Isskill" for 1.1 seconds while a parallel routine picks a
 * plant, spawns CustomPrefab beside it after 1 second and destroys the plant at 1.3 seconds;
 * isSkillExecuting blocks overlap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class zombieskill4 : MonoBehaviour
{
    public GameObject CustomPrefab;
    private bool isSkill;
    private Animator anim;
    private float timer;
    private const float skillInterval = 12f;
    private const float skillDuration = 1.1f;
    private const float prefabDelay = 1f;
    private const float destroyDelay = 1.3f;
    private bool isSkillExecuting;

    void Start()
    {
        anim = GetComponent<Animator>();
        timer = 0f;
        isSkill = false;
        isSkillExecuting = false;
    }

    void Update()
    {
        timer += Time.deltaTime;
        // The timer keeps running during the skill and is zeroed only when ExecuteSkill finishes,
        // so cycles are about 13.1 seconds apart.
        if (timer >= skillInterval && !isSkillExecuting)
        {
            StartCoroutine(ExecuteSkill());
        }
        anim.SetBool("Isskill", isSkill);
    }

    private IEnumerator ExecuteSkill()
    {
        isSkillExecuting = true;
        isSkill = true;

        StartCoroutine(SkillRoutine());
        yield return new WaitForSeconds(skillDuration);

        isSkill = false;
        isSkillExecuting = false;
        timer = 0f;
    }

    private IEnumerator SkillRoutine()
    {
        GameObject targetPlant = FindSinglePlantByLayer("plant");
        if (targetPlant == null)
        {
            Debug.Log("No plants found.");
            yield break;
        }

        yield return new WaitForSeconds(prefabDelay);
        // A destroyed object compares equal to null in Unity, so a plant removed during the wait
        // ends the routine.
        if (targetPlant == null) yield break; // 植物在等待中已被移除

        Vector3 prefabPosition = targetPlant.transform.position + Vector3.right * 10 + Vector3.up * -30;
        GameObject skillInstance = Instantiate(CustomPrefab, prefabPosition, Quaternion.identity);
        Destroy(skillInstance, 1.2f);

        // Waits the remaining 0.3 seconds, so the plant goes 0.2 seconds after the animation flag
        // clears.
        yield return new WaitForSeconds(destroyDelay - prefabDelay);

        Destroy(targetPlant);
    }

    private GameObject FindSinglePlantByLayer(string layerName)
    {
        // Unsorted search, so which plant-layer object is found first is not defined; an unknown
        // layer name gives -1 and nothing matches.
        List<GameObject> allObjects = new List<GameObject>(FindObjectsByType<GameObject>(FindObjectsSortMode.None));
        int layerValue = LayerMask.NameToLayer(layerName);

        foreach (GameObject obj in allObjects)
        {
            if (obj.layer == layerValue)
            {
                return GetRootObject(obj);
            }
        }
        return null;
    }

    private GameObject GetRootObject(GameObject obj)
    {
        while (obj.transform.parent != null)
        {
            obj = obj.transform.parent.gameObject;
        }
        return obj;
    }
}
