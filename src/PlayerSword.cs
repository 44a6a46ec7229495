/*
 * Acts as a sword swing: while enabled it sweeps a ray from straight up through 90 degrees toward
 * the attack side and damages what it meets. OnEnable takes the side from PlayerController's body
 * state and the reach and height tolerance from the skin. Update turns the ray and casts it each
 * frame. The swing ends, resetting the angle and disabling the object, when it passes 90 degrees
 * or when the cast meets any collider.
 */
using UnityEngine;

public class PlayerSword : MonoBehaviour
{
	public LayerMask layerCast;
	private Ray2D ray;
	private const float SPEED_ROTATION = 9;
	private const float MAX_DEGREE = 90;
	private float degree = 0;
	private float RAY_LENGHT = 2;
	private float deltaY;
	private bool isAttackRight = true;
	
	private void OnEnable()
	{
		if(PlayerController.Instance.playerBodyState == GameSupport.PLAYER_BODY_STATE.ATTACK_LEFT)
		{
			transform.localPosition = new Vector3(-0.5f,0,0);
			isAttackRight = false;
		}
		else if(PlayerController.Instance.playerBodyState == GameSupport.PLAYER_BODY_STATE.ATTACK_RIGHT)
		{
			transform.localPosition = new Vector3(0.5f,0,0);
			isAttackRight = true;
		}
		// Reach and vertical tolerance are set again on every enable, so a skin change applies
		// from the next swing.
		if(PlayerController.Instance.playerSkin == GameSupport.PLAYER_SKIN.EDEN)
		{
			RAY_LENGHT = 2;
			deltaY = 0.75f;
		}
		else
		{
			RAY_LENGHT = 4;
			deltaY =1.3f;
		}
	}
	
	
	private void Update()
	{
		// Outside PLAYING the swing freezes at its current angle instead of advancing.
		if(GameManager.Instance.gameState != GameSupport.GAME_STATE.PLAYING)
			return;
		// The ray is rebuilt from straight up each frame, so the rotation below is absolute and
		// not added to last frame's.
		ray = new Ray2D (transform.position, Vector3.up);
		if(isAttackRight)
		{
			degree = degree + SPEED_ROTATION;
		}
		else
		{
			degree = degree - SPEED_ROTATION;
		}
		// Rotating about Vector3.back turns positive angles toward +x. Example: a right swing
		// casts at 9, 18, ... 90, then 99; at 99 the object is disabled but this frame's cast
		// still runs, giving 11 casts.
		ray.direction = Quaternion.AngleAxis(degree, Vector3.back) * ray.direction;
		Debug.DrawRay(ray.origin,ray.direction * RAY_LENGHT, Color.red);
		if(Mathf.Abs(degree) > MAX_DEGREE)
		{
			degree =0;
			gameObject.SetActive(false);
		}
		onCastObject (ray);
	}
	
	private void onCastObject(Ray2D ray)
	{
		RaycastHit2D[] hit = Physics2D.RaycastAll(ray.origin, ray.direction * RAY_LENGHT, RAY_LENGHT, layerCast);
		if(hit.Length>0)
		{
			for(int i=0; i<hit.Length;i++)
			{
				if(hit[i].collider != null)
				{
					Vector3 pos = hit[i].transform.position;
					// Only targets whose pivot lies within deltaY of the sword's height count;
					// others on the ray are passed over.
					if(Mathf.Abs(pos.y-transform.position.y)<deltaY)
					{
						MonsterHandle monster = hit[i].transform.GetComponent<MonsterHandle>();
						// A live bat or appearing monster takes no damage but still reaches the
						// break below, which ends the swing.
						if(monster!=null && monster.modelMonster.hp.get()>0)
						{
							if(PlayerController.Instance.isAttackLeft)
							{
								int damage ;
								if(PlayerController.Instance.playerSkin == GameSupport.PLAYER_SKIN.EDEN)
								{
									// Example: sword damage 20 and strength 5 give 25.
									damage = (int)(GameManager.Instance.modelSword.damage + PlayerController.Instance.modelPlayer.strong.get());

								}
								else
								{
									// Non-EDEN skins use ten times the (upgraded) sword damage instead
									// of sword damage plus strength.
									damage = (int)GameManager.Instance.modelSword.damage*10;
								}

								
								if(monster.modelMonster.type != GameSupport.MONSTER_TYPE.BAT && monster.monsterState != GameSupport.MONSTER_STATE.APPEAR_LEFT && monster.monsterState != GameSupport.MONSTER_STATE.APPEAR_RIGHT )
								{
									monster.OnHit (damage, false, GameSupport.PLAYER_ARMS.SWORD);
									// The target is pushed a quarter unit toward the attack side
									// after the hit.
									monster.transform.position = monster.transform.position + Vector3.left * 0.25f;
									EffectManager.Instance.OnExplosion(GameSupport.BULLET_TYPE.BOW, monster.transform.position, PlayerController.Instance.OnGetSortingLayerBody());
								}
							}
							else
							{	
								int damage ;
								if(PlayerController.Instance.playerSkin == GameSupport.PLAYER_SKIN.EDEN)
								{
									damage = (int)(GameManager.Instance.modelSword.damage + PlayerController.Instance.modelPlayer.strong.get());
									
								}
								else
								{
									// The cast binds before the multiplication, so it truncates
									// the damage itself and not the product.
									damage = (int)GameManager.Instance.modelSword.damage*10;
								}
								
								if(monster.modelMonster.type != GameSupport.MONSTER_TYPE.BAT && monster.monsterState != GameSupport.MONSTER_STATE.APPEAR_LEFT && monster.monsterState != GameSupport.MONSTER_STATE.APPEAR_RIGHT)
								{
									monster.OnHit(damage, true, GameSupport.PLAYER_ARMS.SWORD);
									monster.transform.position = monster.transform.position + Vector3.right * 0.25f;
									EffectManager.Instance.OnExplosion(GameSupport.BULLET_TYPE.BOW, monster.transform.position, PlayerController.Instance.OnGetSortingLayerBody());
								}
							}
							// The first live monster ends the cast and the swing, so a swing hits at
							// most one monster.
							break;
						}
						BossHandle boss = hit[i].transform.GetComponent<BossHandle>();
						// Bosses have no bat or appear filter and a shorter 0.1 push, and no break
						// follows, so later hits in the same cast are still checked.
						if(boss!=null && boss.modelMonster.hp.get()>0)
						{
							if(PlayerController.Instance.isAttackLeft)
							{
								int damage ;
								if(PlayerController.Instance.playerSkin == GameSupport.PLAYER_SKIN.EDEN)
								{
									damage = (int)(GameManager.Instance.modelSword.damage + PlayerController.Instance.modelPlayer.strong.get());
									
								}
								else
								{
									damage = (int)GameManager.Instance.modelSword.damage*10;
								}
								boss.OnHit (damage, false, GameSupport.PLAYER_ARMS.SWORD);
								
								boss.transform.position = boss.transform.position + Vector3.left * 0.1f;
								EffectManager.Instance.OnExplosion(GameSupport.BULLET_TYPE.BOW, boss.transform.position, PlayerController.Instance.OnGetSortingLayerBody());
							}
							else
							{
								int damage ;
								if(PlayerController.Instance.playerSkin == GameSupport.PLAYER_SKIN.EDEN)
								{
									damage = (int)(GameManager.Instance.modelSword.damage + PlayerController.Instance.modelPlayer.strong.get());
									
								}
								else
								{
									damage = (int)GameManager.Instance.modelSword.damage*10;
								}
								boss.OnHit(damage, true, GameSupport.PLAYER_ARMS.SWORD);
								
								boss.transform.position = boss.transform.position + Vector3.right * 0.1f;
								EffectManager.Instance.OnExplosion(GameSupport.BULLET_TYPE.BOW, boss.transform.position, PlayerController.Instance.OnGetSortingLayerBody());
							}
						}
					}
				}
			}
			// Any collider found by the cast, whether it was damaged or not, ends the swing here.
			degree = 0;
			gameObject.SetActive(false);
		}
	}
}
