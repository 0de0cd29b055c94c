/*
 * Stores speed settings and gates Attack on canAttack; both branches only log.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public float moveSpeed = 5f;
	public float normalMoveSpeed = 5f;      // 正常速度
	public float slowedMoveSpeed = 2.5f;    // 减速后的速度
	public bool canAttack = false;   // 是否允许攻击

	public void Attack()
	{
		if (!canAttack)
		{
			Debug.Log("现在不能攻击！");
			return;
		}

		Debug.Log("玩家攻击了！");
	}
}
