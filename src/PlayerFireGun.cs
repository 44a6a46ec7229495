/*
 * Deals flame damage each frame along a short horizontal ray while its GameObject is active.
 * OnAttack turns on the object and its bullet effect and sets the side. Update then casts toward
 * that side and ignites every monster or boss the ray crosses that is not already burning, using
 * the bullet model's damage. OnCancleAttack turns both off, which stops Update and so stops the
 * damage.
 */
using UnityEngine;

public class PlayerFireGun : MonoBehaviour
{
	public FireBulletEffect bulletEffect;
	public LayerMask layerCast;
	public bool isBurning
	{
		get{ return bulletEffect.isBurning; }
	}

	/// <summary>
	/// Mirrored local muzzle offsets; TransformPoint turns them into world points that follow the
	/// player.
	/// </summary>
	private Vector3 startPosRight = new Vector3 (0.65f, 0.2f, 0);
	private Vector3 startPosLeft = new Vector3 (-0.65f, 0.2f, 0);
	private float distance = 3f;
	public bool isAttackLeft;

	private void Update()
	{
		if(isAttackLeft)
		{
			Ray2D ray = new Ray2D (transform.TransformPoint (startPosLeft), Vector2.left);
			// RaycastAll returns every collider on layerCast within 3 units, so one frame can
			// ignite several targets.
			RaycastHit2D[] hit = Physics2D.RaycastAll(ray.origin, ray.direction, distance, layerCast);
			if(hit.Length>0)
			{
				for(int i=0; i<hit.Length;i++)
				{
					if(hit[i].collider != null)
					{
						MonsterHandle monster = hit[i].transform.GetComponent<MonsterHandle>();
						// Skipping targets that are already burning keeps OnBurning from being
						// applied again on every frame of contact.
						if(monster!=null && !monster.isBurning)
						{
							monster.OnBurning(bulletEffect.modelBullet.damage);
						}
						BossHandle boss = hit[i].transform.GetComponent<BossHandle>();
						if(boss!=null && !boss.isBurning)
						{
							boss.OnBurning(bulletEffect.modelBullet.damage);
						}
					}

				}
			}
		}
		else
		{
			Ray2D ray = new Ray2D (transform.TransformPoint (startPosRight), Vector2.right);
			RaycastHit2D[] hit = Physics2D.RaycastAll(ray.origin, ray.direction, distance, layerCast);
			if(hit.Length>0)
			{
				for(int i=0; i<hit.Length;i++)
				{
					if(hit[i].collider != null)
					{
						MonsterHandle monster = hit[i].transform.GetComponent<MonsterHandle>();
						if(monster!=null && !monster.isBurning)
						{
							monster.OnBurning(bulletEffect.modelBullet.damage);
						}
						BossHandle boss = hit[i].transform.GetComponent<BossHandle>();
						if(boss!=null && !boss.isBurning)
						{
							boss.OnBurning(bulletEffect.modelBullet.damage);
						}
					}

				}
			}
		}
	}

	
	
	public void OnSetData(ModelBullet modelBullet)
	{
		bulletEffect.OnSetData (modelBullet);
	}
	
	public void OnAttack(bool isLeft, Vector3 startPos)
	{
		gameObject.SetActive (true);
		bulletEffect.gameObject.SetActive (true);
		bulletEffect.OnAttack (isLeft, startPos);
		isAttackLeft = isLeft;
	}

	public void OnCancleAttack()
	{
		bulletEffect.gameObject.SetActive (false);
		gameObject.SetActive (false);
	}
}
