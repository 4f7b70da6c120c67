/*
 * Toggles the time scale between 0 and 1 each time this object's 2D collider is left-clicked.
 */
using UnityEngine;

public class 暂停游戏 : MonoBehaviour
{
    private bool isPaused = false;

    void Start()
    {
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // A zero direction makes the raycast report a collider under the mouse point.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit.collider != null && hit.collider.gameObject == this.gameObject)
            {
                isPaused = !isPaused;

                if (isPaused)
                {
                    // Update still runs at scale 0, so another click resumes.
                    Time.timeScale = 0;
                }
                else
                {
                    Time.timeScale = 1;
                }
            }
        }
    }
}
