/*
 * A bullet that moves left at 速度 units per second. When it touches an object on the plant layer,
 * it deals 伤害 damage through that object's plantbase component, plays a sound, spawns 爆炸效果 and
 * destroys itself.
 */
using UnityEngine;

public class 僵尸豌豆子弹 : MonoBehaviour
{
    public GameObject 爆炸效果;
    public float 速度 = 400f;
    public float 伤害 = 20f;
    public LayerMask 植物图层;

    void Update()
    {
        transform.Translate(Vector3.left * 速度 * Time.deltaTime);

        // 当子弹离开屏幕时销毁
        if (transform.position.x < -1000)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("plant"))
        {
            collision.gameObject.GetComponent<plantbase>().BeAttack(伤害);
            AudioManager2.Instance.Play豌豆Sound();
            Instantiate(爆炸效果, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }
}
