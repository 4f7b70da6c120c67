using UnityEngine;

/// <summary>
/// Slides left each frame and wrecks on touching a plant-type layer, then either sets off a nearby
/// 樱桃南瓜 or clears plants within radius 200.
/// </summary>
public class 自爆冰车 : MonoBehaviour
{
    public float 速度 = 2000f; // 移动速度
 
    public GameObject 爆炸效果; // 在碰撞点生成的爆炸效果
    public GameObject 爆炸效果1; // 额外的爆炸效果
    public LayerMask 植物图层; // 植物所在的图层

    /// <summary>
    /// Moves left by 速度 units per second; at the default 2000 and 60 fps that is about 33 units per
    /// frame, and it removes itself once x drops below -1000.
    /// </summary>
    void Update()
    {
        // 水平方向场景移动
        transform.Translate(Vector3.left * 速度 * Time.deltaTime);

        // 当对象移动超出屏幕左侧的一定距离时销毁
        if (transform.position.x < -1000f)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// The sweep below runs only on plant hits; any other contact returns after the layer check.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        // 判断是否碰到植物
        if (collision.gameObject.layer == LayerMask.NameToLayer("plant") || collision.gameObject.layer == LayerMask.NameToLayer("wallet") || collision.gameObject.layer == LayerMask.NameToLayer("umbrella"))
        {
            // Both effects spawn at the car's position; Destroy only takes effect at the end of
            // the frame, so the code below still runs.
            AudioManager.Instance.PlaycarSound();

            // 在碰撞点生成两个爆炸效果
            Instantiate(爆炸效果, transform.position, transform.rotation);

            // The second effect sits 100 units to the right of the first.
            Vector3 offset = new Vector3(100f, 0, 0); // 生成点偏移量
            Instantiate(爆炸效果1, transform.position + offset, transform.rotation);

            // 销毁对象
            Destroy(gameObject);
        }
        else
        {
            return; // 碰到的不是植物，不做处理
        }


        // 检测周围200范围内的对象
        Collider2D[] plantsHit = Physics2D.OverlapCircleAll(transform.position, 200f);
        // Any 樱桃南瓜 in range takes priority: its BOMB is called and the loop returns, so no plant
        // is destroyed on this contact.
        foreach (Collider2D plant in plantsHit)
        {
            // 如果检测到樱桃南瓜，立即调用它的 BOMB 方法，并停止进一步操作
            if (plant.CompareTag("樱桃南瓜"))
            {
                樱桃南瓜 cherryPumpkin = plant.gameObject.GetComponent<樱桃南瓜>();
                if (cherryPumpkin != null)
                {
                    cherryPumpkin.BOMB();
                }
                // Returns even when the tagged object lacks the 樱桃南瓜 component, which still skips
                // the plant sweep.
                return; // 停止后续所有操作
            }
        }

        // 如果没有检测到樱桃南瓜，再处理其他植物
        foreach (Collider2D plant in plantsHit)
        {
            // Objects on the plant, wallet and umbrella layers within 200 units are destroyed;
            // other layers are left alone.
            if (plant.gameObject.layer == LayerMask.NameToLayer("plant"))
            {
                Destroy(plant.gameObject);
            }
            if (plant.gameObject.layer == LayerMask.NameToLayer("wallet"))
            {
                Destroy(plant.gameObject);
            }
            if (plant.gameObject.layer == LayerMask.NameToLayer("umbrella"))
            {
                Destroy(plant.gameObject);
            }
        }
    }
}
