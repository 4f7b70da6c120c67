/*
 * A trigger zone that replaces any object tagged bullet1 or bullet2 with a peabulletPrefab at the
 * same position and rotation, destroying the original.
 */
using UnityEngine;

public class huoshu2 : MonoBehaviour
{
    public GameObject peabulletPrefab;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("bullet2")|| other.CompareTag("bullet1"))
        {
            // 获取碰撞到的子弹的Transform组件
            Transform bulletTransform = other.transform;

            // 销毁碰撞到的子弹
            Destroy(other.gameObject);
            Instantiate(peabulletPrefab, bulletTransform.position, bulletTransform.rotation);
        }
    }
}
