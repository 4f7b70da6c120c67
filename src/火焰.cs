/*
 * A trigger that calls fire on the zombiecontroller of any object tagged 树人 that enters it.
 */
using UnityEngine;

public class 火焰 : MonoBehaviour
{

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("树人"))
        {
            zombiecontroller zombie = other.GetComponent<zombiecontroller>();
            if (zombie != null)
            {
                zombie.fire();
            }
        }
    }
}
