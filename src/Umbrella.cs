/*
 * Umbrella is a plant that reacts to trigger contacts: a "bullet3" bullet is replaced by a new pea
 * bullet at the same position and rotation, and a zombie is knocked 100 units to the right. From
 * the fifth zombie contact on, the bomb path runs instead: an effect appears above the umbrella,
 * the zombie is destroyed with ash left behind, and the umbrella destroys itself. Contacts set
 * IsAttack, which a 0.4-second coroutine clears.
 */
using System.Collections;
using UnityEngine;

public class Umbrella : plantbase
{
    [SerializeField]
    private float bulletSpeed; // 控制子弹的飞行速度
    [SerializeField]
    private GameObject afterHitPrefab; // 被攻击后的预制体
    [SerializeField]
    private GameObject huijin;
    private Animator anim;

    public GameObject peabulletPrefab;
    /// <summary>
    /// Only ever incremented, so it counts knockbacks over the umbrella's whole lifetime.
    /// </summary>
    private int zombieMoveCount = 0; // 用于记录预制体移动的次数
    private void Start()
    {
        anim = GetComponent<Animator>();
        
    }

    private void Awake()
    {
        totalHP = 300f; // 初始化总的血量为plantbase基类中生命值的值的总和300f
       
    }
    
	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("bullet3"))
		{
			// 播放攻击动画
			anim.SetBool("IsAttack", true);

			// Destroy is deferred to the end of the frame, so this transform's position and
			// rotation are still valid for the Instantiate below.
			Transform bulletTransform = other.transform;

			// 先销毁子弹
			Destroy(other.gameObject);

			// 立刻生成 PeaBulletPrefab 替代子弹（位置和旋转与原子弹一致）
			Instantiate(peabulletPrefab, bulletTransform.position, bulletTransform.rotation);

			// 重置攻击动画状态
			StartCoroutine(ResetIsAttack());
		}
		else if (other.CompareTag("zombie"))
		{
			if (zombieMoveCount < 5) // 预制体移动次数达到五次后不再弹开
			{
				// 播放攻击动画
				anim.SetBool("IsAttack", true);
				AudioManager.Instance.PlayboingSound();
				StartCoroutine(MoveZombieAndResetIsAttack(other.transform));
				zombieMoveCount++; // 记录预制体移动一次
			}
			
			// This is not an else: the contact that raises the count from 4 to 5 also enters here,
			// so the fifth zombie is both knocked back and bombed.
			if (zombieMoveCount >=5)
			{
				// 播放攻击动画
				anim.SetBool("IsAttack", true);
				AudioManager.Instance.PlayBombSound();
				StartCoroutine(DestroyUmbrellaAfterDelay(other.transform));
				// 生成预制体并设置位置在雨伞的正上方
				GameObject prefab = Instantiate(afterHitPrefab,
					new Vector3(transform.position.x, transform.position.y + yOffset, transform.position.z),
					Quaternion.identity);
				// With the default overallScale of 20, each axis is 20 / 6 ≈ 3.33.
				prefab.transform.localScale = Vector3.one * (overallScale / 6f);
				Destroy(prefab, destroyTime);
			}
			
		}
		
	}
       
        private IEnumerator MoveZombieAndResetIsAttack(Transform zombieTransform)
        {
	        // 这个地方的延迟和向右移动的距离将影响到出炸弹的时机
	        // 首先等待0.1秒
	        yield return new WaitForSeconds(0.1f);

	        // 将碰到雨伞的僵尸位置向右丢100个单位（僵尸可能已被别的植物消灭）
	        if (zombieTransform != null) zombieTransform.position += new Vector3(100f, 0f, 0f);

	        // 重置攻击动画状态
	        StartCoroutine(ResetIsAttack());
        }

        private IEnumerator DestroyUmbrellaAfterDelay(Transform zombieTransform)
		{
			// 这个地方的延迟和向右移动的距离将影响到出炸弹的时机
			// 首先等待0.1秒
			yield return new WaitForSeconds(0.1f);

			// 将碰到雨伞的僵尸位置向右丢100个单位（僵尸可能已被别的植物消灭）
			if (zombieTransform != null) zombieTransform.position += new Vector3(100f, 0f, 0f);

			// 等待0.5秒
			yield return new WaitForSeconds(0.5f);
			// 删除该僵尸
			if (zombieTransform != null) Destroy(zombieTransform.gameObject);
			// The zombie's destruction is also deferred, so the ash spawns at its knocked-back
			// position.
			if (zombieTransform != null) Instantiate(huijin, zombieTransform.position, Quaternion.identity);
			// 删除雨伞自身
			Destroy(gameObject);
			
			
		}


        private IEnumerator ResetIsAttack()
        {
	        // 等待0.4秒
	        yield return new WaitForSeconds(0.4f);
	        // 重置攻击动画状态
	        anim.SetBool("IsAttack", false);
        }
        [SerializeField]
        private float yOffset = 10f;
        [SerializeField]
        private float overallScale = 20f;
        [SerializeField]
        private float destroyTime = 0.8f;
        public override void BeAttack(float damage)
        {
	        // Starting from 300, three hits of 100 bring totalHP to 0 and destroy the umbrella.
	        totalHP -= damage;
	        if (totalHP <= 0)
	        {
		        Destroy(gameObject);
	        }
        }
}
