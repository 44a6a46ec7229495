using GameSupport;
using UnityEngine;

/// <summary>
/// Thunder gun discharge, the sibling of PlayerFireGun: each attack event shows the bolt effect
/// and casts one ray along the attack side; the first live monster or boss it crosses is shocked,
/// and that shock chains to every other monster and the boss on screen.
/// </summary>
public class PlayerThunderGun : MonoBehaviour
{
	public ThunderBulletEffect bulletEffect;
	public LayerMask layerCast;
	public bool isDischarging
	{
		get{ return bulletEffect.isDischarging; }
	}

	private float distance = 5f;
	public bool isAttackLeft;

	/// <summary>
	/// The component is activated before the effect starts; the side is kept for the ray.
	/// </summary>
	public void OnAttack(bool isAttackLeft, Vector3 startPos)
	{
		gameObject.SetActive (true);
		bulletEffect.gameObject.SetActive (true);
		bulletEffect.OnAttack (isAttackLeft, startPos);
		this.isAttackLeft = isAttackLeft;
		onDischarge (startPos);
	}

	/// <summary>
	/// The effect is stopped and hidden before the holder.
	/// </summary>
	public void OnCancelAttack()
	{
		bulletEffect.OnCancelAttack ();
		bulletEffect.gameObject.SetActive (false);
		gameObject.SetActive (false);
	}

	private void onDischarge(Vector3 startPos)
	{
		ModelBullet modelBullet = GameManager.Instance.OnGetModelBullet (PLAYER_ARMS.THUNDER_GUN);
		if (modelBullet == null)
			return;
		Ray2D ray = new Ray2D (startPos, isAttackLeft ? Vector2.left : Vector2.right);
		RaycastHit2D[] hit = Physics2D.RaycastAll (ray.origin, ray.direction, distance, layerCast);
		// Hits come nearest first; only the first shockable target is struck, because the shock
		// itself spreads to the rest.
		for (int i = 0; i < hit.Length; i++)
		{
			if (hit[i].collider == null)
				continue;
			MonsterHandle monster = hit[i].transform.GetComponent<MonsterHandle> ();
			if (monster != null && monster.modelMonster.hp.get () > 0
				&& monster.monsterState != MONSTER_STATE.APPEAR_LEFT && monster.monsterState != MONSTER_STATE.APPEAR_RIGHT
				&& monster.monsterState != MONSTER_STATE.DEAD && monster.monsterState != MONSTER_STATE.DEAD_FIRE
				&& monster.monsterState != MONSTER_STATE.DEAD_THUNDER)
			{
				monster.OnElectricShocking (modelBullet.damage, true);
				return;
			}
			BossHandle boss = hit[i].transform.GetComponent<BossHandle> ();
			if (boss != null && boss.modelMonster.hp.get () > 0
				&& boss.bossState != BOSS_STATE.DEAD && boss.bossState != BOSS_STATE.DEAD_FIRE
				&& boss.bossState != BOSS_STATE.DEAD_THUNDER)
			{
				boss.OnElectricShocking (modelBullet.damage, true);
				return;
			}
		}
	}
}
