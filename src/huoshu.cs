/*
 * A trigger zone that replaces any object tagged bullet2 with a peabulletPrefab at the same
 * position and rotation.
 */
using UnityEngine;

public class huoshu : MonoBehaviour
{
    public GameObject peabulletPrefab;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("bullet2"))
        {
            // 获取碰撞到的子弹的Transform组件
            Transform bulletTransform = other.transform;

            // 销毁碰撞到的子弹
            Destroy(other.gameObject);
            // The transform is still readable here because Destroy takes effect at the end of the
            // frame.
            Instantiate(peabulletPrefab, bulletTransform.position, bulletTransform.rotation);
        }
    }
}
