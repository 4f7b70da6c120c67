/*
 * Nothing in this class calls its three private methods. 爆炸 plays the car sound and spawns
 * PeaBulletPrefab at the BulletFire child found in Start. 消灭 scans colliders within 200 units. If
 * one is tagged 樱桃南瓜, it calls BOMB on it and returns, leaving this object alive. Otherwise it
 * destroys every object on the plant, wallet and umbrella layers, then itself. 退场 destroys this
 * object.
 */
using UnityEngine;

public class 小丑僵尸 : MonoBehaviour
{
    [SerializeField]
    private GameObject PeaBulletPrefab;
    private Transform[] bulletFirePoints; // 分配的Transform数组

    void Start()
    {
        // 在Start方法中获取并分配子对象的Transform组件
        bulletFirePoints = new Transform[]
        {
            transform.Find("BulletFire")
        };
    }

   

    private void 爆炸()
    {
        AudioManager.Instance.PlaycarSound();
        foreach (Transform firePoint in bulletFirePoints)
        {
            if (firePoint != null)
            {
                Instantiate(PeaBulletPrefab, firePoint.position, Quaternion.identity);
            }
        }
    }

    private void 消灭()
    {
        Collider2D[] detectCircle = Physics2D.OverlapCircleAll(transform.position, 200f);
        foreach (var hitCollider in detectCircle)
        {
            if (hitCollider.CompareTag("樱桃南瓜"))
            {
                樱桃南瓜 cherryPumpkin = hitCollider.gameObject.GetComponent<樱桃南瓜>();
                if (cherryPumpkin != null)
                {
                    cherryPumpkin.BOMB();
                }
                return;
            }
        }
        foreach (var hitCollider in detectCircle)
        {
            // The layers are looked up by name; a name that is not defined in the project maps to
            // -1 and never matches.
            if (hitCollider.gameObject.layer == LayerMask.NameToLayer("plant"))
            {
                Destroy(hitCollider.gameObject);
            }
            if (hitCollider.gameObject.layer == LayerMask.NameToLayer("wallet"))
            {
                Destroy(hitCollider.gameObject);
            }
            if (hitCollider.gameObject.layer == LayerMask.NameToLayer("umbrella"))
            {
                Destroy(hitCollider.gameObject);
            }
        }
        Destroy(gameObject);
    }
    private void 退场()
    {
        Destroy(gameObject);
    }
}
