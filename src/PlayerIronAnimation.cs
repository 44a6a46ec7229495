/*
 * Drives the body and leg Spine skeletons of one player form and turns their animation events into
 * gameplay. Awake finds the two children by name. Start caches their animation states, subscribes
 * the handlers and hides both through OnRestart until OnShow plays 'income'. Callers pick
 * animations through OnSetAnimationBody/Leg, which map state enums to animation names depending on
 * PlayerController's current arms. Spine callbacks then close the loop: 'onatk' events swing the
 * sword or spawn gatling bullets, and completion callbacks return to idle, unlock control or end
 * the round, reading and writing the shared states on PlayerController.Instance.
 */
using UnityEngine;
using Spine.Unity;

public class PlayerIronAnimation : MonoBehaviour
{
	private SkeletonAnimation skeletonAnimationBody;
	private SkeletonAnimation skeletonAnimationLeg;
	private MeshRenderer meshRendererBody;
	private MeshRenderer meshRendererLeg;
	private Spine.AnimationState animationStateBody;
	private Spine.AnimationState animationStateLeg;
	private Spine.Skeleton skeletonBody;
	private Spine.Skeleton skeletonLeg;
	
	/// <summary>
	/// These strings must match event names defined in the Spine skeleton data; events that match
	/// none of them are ignored by the switches below.
	/// </summary>
	private const string SpineEventAttack = "onatk";
	private const string SpineEventOnDie = "ondie";
	private const string SpineEventFootStep = "footstep";
	private const string SpineEventOnWin = "onwin";
	
	/// <summary>
	/// Two muzzle points per side, mirrored on x; the attack event turns the pair for the current
	/// facing into world space and fires from both.
	/// </summary>
	private Vector3 localGatlingGunDownRight = new Vector3(0.85f, 0.6f, 0);
	private Vector3 localGatlingGunDownLeft = new Vector3(-0.85f, 0.6f, 0);
	private Vector3 localGatlingGunUpRight = new Vector3(1.7f, 0.87f, 0);
	private Vector3 localGatlingGunUpLeft = new Vector3(-1.7f, 0.87f, 0);

	/// <summary>
	/// Facing comes from the body skeleton's FlipX, where true means the player faces left. The
	/// leg's flip is set on its own and may differ.
	/// </summary>
	public bool isLeft
	{
		get{ return skeletonAnimationBody.Skeleton.FlipX;}
	}
	
	private void Awake()
	{
		skeletonAnimationBody = transform.Find ("PlayerIronBody").GetComponent<SkeletonAnimation>();
		skeletonAnimationLeg = transform.Find ("PlayerIronLeg").GetComponent<SkeletonAnimation>();
		meshRendererBody = transform.Find ("PlayerIronBody").GetComponent<MeshRenderer>();
		meshRendererLeg = transform.Find ("PlayerIronLeg").GetComponent<MeshRenderer>();
	}
	
	private void Start()
	{
		animationStateBody = skeletonAnimationBody.state;
		animationStateLeg = skeletonAnimationLeg.state;
		skeletonBody = skeletonAnimationBody.skeleton;
		skeletonLeg = skeletonAnimationLeg.skeleton;
		// Handlers are added once here, after Awake has found the components; OnRestart then keeps
		// both skeletons hidden until OnShow.
		animationStateBody.Complete += onCompleteEventBody;
		animationStateBody.Start += onStartEventBody;
		animationStateBody.Event += onHandleEventBody;
		animationStateLeg.Complete += onCompleteEventLeg;
		animationStateLeg.Event += onHandleEventLeg;
		OnRestart ();
	}

	private void onHandleEventLeg(Spine.TrackEntry trackEntry, Spine.Event evt)
	{
		// Each 'footstep' key on the leg plays a step sound, and 'onwin' starts the death
		// animation of the listed monsters.
		switch(evt.Data.Name)
		{
		case SpineEventFootStep:
			SoundManager.Instance.OnPlaySFX ("iron_footstep",1f);
			break;
		case SpineEventOnWin:
			ListMonsterHandle.Instance.OnPlayAnimationDead();
			break;
		}
	}

	private void onCompleteEventLeg(Spine.TrackEntry trackEntry)
	{
		// After the leg's entry animation the leg idles facing right, whatever side OnShow was
		// given.
		switch(trackEntry.Animation.Name)
		{
			case "income":
			PlayerController.Instance.OnSetAnimationLeg(GameSupport.PLAYER_LEG_STATE.IDE_RIGHT);
			break;
		}
	}
	
	private void onStartEventBody(Spine.TrackEntry trackEntry)
	{
		// Start callbacks fire as an animation begins, so the win jingle and the sword sound line
		// up with its first frame.
		switch(trackEntry.Animation.Name)
		{
		case "win":
			GamePlayUIHandle.Instance.OnLockJoyStick();
			SoundManager.Instance.OnStopBGM("bgm_ingame");
			SoundManager.Instance.OnPlaySFX("ig_victory",1f);
			break;
		case "hit":
			SoundManager.Instance.OnPlaySFX("katana",1f);
			break;
		}
	}
	
	private void onCompleteEventBody(Spine.TrackEntry trackEntry)
	{
		// The finished win animation ends the round: it reports the rank and returns before the
		// arms dispatch and the control unlock below.
		if(trackEntry.Animation.Name == "win")
		{
			GamePlayUIHandle.Instance.OnGameWin(GameAnalys.Instance.rank);
			PlayerController.Instance.OnGameWin();
			return;
		}
		switch(PlayerController.Instance.playerArms)
		{
		case GameSupport.PLAYER_ARMS.SWORD:
			onCompleteEventSword(trackEntry);
			break;
		case GameSupport.PLAYER_ARMS.GATLING_GUN:
			onCompleteEventGatling(trackEntry);
			break;
		}
		
		// Any other completed body animation unlocks control once the arms handler has run.
		GamePlayUIHandle.Instance.OnUnLockControl();
	}
	
	private void onCompleteEventGatling(Spine.TrackEntry trackEntry)
	{
		switch(trackEntry.Animation.Name)
		{
			case "income":
				if(!isLeft)
				{
					PlayerController.Instance.OnSetAnimationBody(GameSupport.PLAYER_BODY_STATE.IDE_RIGHT);
					PlayerController.Instance.OnSetAnimationLeg(GameSupport.PLAYER_LEG_STATE.IDE_RIGHT);
				}
				else
				{
					PlayerController.Instance.OnSetAnimationBody(GameSupport.PLAYER_BODY_STATE.IDE_LEFT);
					PlayerController.Instance.OnSetAnimationLeg(GameSupport.PLAYER_LEG_STATE.IDE_LEFT);
				}
				break;
			// 'atk' is played looping, so Complete fires at the end of every cycle; the pose is
			// reset only once the player has stopped attacking, otherwise the loop goes on.
			case "atk":
				if(!PlayerController.Instance.isAttacking)
				{
					onResetLeg();
					onResetBody();
				}
				break;
			case "use_gatling":
				if(isLeft)
				{
					PlayerController.Instance.OnSetAnimationBody(GameSupport.PLAYER_BODY_STATE.IDE_LEFT);
				}
				else
				{
					PlayerController.Instance.OnSetAnimationBody(GameSupport.PLAYER_BODY_STATE.IDE_RIGHT);
				}
				break;
			// If the game is not over, this calls OnShowPlayerAnimation and hides both skeletons;
			// otherwise it triggers game over.
			case "die":
				if(GameManager.Instance.gameState != GameSupport.GAME_STATE.GAMEOVER)
				{
					PlayerController.Instance.OnShowPlayerAnimation();
					skeletonAnimationLeg.gameObject.SetActive(false);
					skeletonAnimationBody.gameObject.SetActive(false);
				}
				else
				{
					PlayerController.Instance.OnGameOver();
				}
				break;
		}
	}
	
	private void onCompleteEventSword(Spine.TrackEntry trackEntry)
	{
		switch(trackEntry.Animation.Name)
		{
		// The sword entry only sets the body to idle here; the leg is switched by
		// onCompleteEventLeg.
		case "income":
			PlayerController.Instance.OnSetAnimationBody(GameSupport.PLAYER_BODY_STATE.IDE_RIGHT);
			GamePlayUIHandle.Instance.OnUnLockControl();
			break;
		case "use":
			if(isLeft)
			{
				PlayerController.Instance.OnSetAnimationBody(GameSupport.PLAYER_BODY_STATE.IDE_LEFT);
			}
			else
			{
				PlayerController.Instance.OnSetAnimationBody(GameSupport.PLAYER_BODY_STATE.IDE_RIGHT);
			}
			
			GamePlayUIHandle.Instance.OnUnLockControl();
			break;
		// A finished sword swing returns legs and then body to idle; the body must come second
		// because onResetBody picks its side from the leg state.
		case "hit":
			onResetLeg();
			onResetBody();
			GamePlayUIHandle.Instance.OnUnLockControl();
			break;
		case "die":
			if(GameManager.Instance.gameState != GameSupport.GAME_STATE.GAMEOVER)
			{
				PlayerController.Instance.OnShowPlayerAnimation();
				skeletonAnimationLeg.gameObject.SetActive(false);
				skeletonAnimationBody.gameObject.SetActive(false);
			}
			else
			{
				PlayerController.Instance.OnGameOver();
			}
			break;
		}
	}
	
	
	
	private void onHandleEventBody(Spine.TrackEntry trackEntry, Spine.Event evt)
	{
		switch(evt.Data.Name)
		{
		case SpineEventAttack:
			// The 'onatk' key frame is where the attack lands. Nothing happens unless the game is
			// PLAYING, so a swing that finishes after the round ends deals no damage and spawns no
			// bullets.
			switch(PlayerController.Instance.playerArms)
			{
			case GameSupport.PLAYER_ARMS.SWORD:
				if(GameManager.Instance.gameState != GameSupport.GAME_STATE.PLAYING)
					return;
				PlayerController.Instance.OnMoveSword();
				PlayerController.Instance.OnDetectMonster();
				break;
			case GameSupport.PLAYER_ARMS.GATLING_GUN:
				if(GameManager.Instance.gameState != GameSupport.GAME_STATE.PLAYING)
					return;
				Vector3 localGatlingGunUp =Vector3.zero;
				Vector3 localGatlingGunDown = Vector3.zero;
				// Local offsets are chosen for the facing and then transformed, so the bullets
				// leave the barrels wherever the player stands.
				if(skeletonBody.FlipX)
				{
					localGatlingGunUp = transform.TransformPoint(localGatlingGunUpLeft);
					localGatlingGunDown = transform.TransformPoint(localGatlingGunDownLeft);
				}
				else
				{
					localGatlingGunUp = transform.TransformPoint(localGatlingGunUpRight);
					localGatlingGunDown = transform.TransformPoint(localGatlingGunDownRight);
				}
				PlayerController.Instance.OnCreateBulletIron(localGatlingGunDown);
				PlayerController.Instance.OnCreateBulletIron(localGatlingGunUp);
				SoundManager.Instance.OnPlaySFX("gatling_gun",1f);
				PlayerController.Instance.OnCreateBuletCartouche(skeletonBody.FlipX);
				PlayerController.Instance.OnCreateBuletCartouche(skeletonBody.FlipX);
				break;
			}
			break;
		case SpineEventOnDie:
			SoundManager.Instance.OnPlaySFX("die",1f);
			break;
		}
	}

	#region Public Methods/ Func
	
	/// <summary>
	/// Shows both skeletons and plays the non-looping 'income' on each; their completion callbacks
	/// then switch to idle.
	/// </summary>
	public void OnShow(int layerBody, int layerLeg, bool _isLeft)
	{
		skeletonAnimationBody.gameObject.SetActive (true);
		skeletonAnimationLeg.gameObject.SetActive (true);
		onPlayAnimationLeg ("income", _isLeft, false);
		onPlayAnimationBody ("income", _isLeft, false);
		OnSetLayer (layerBody, layerLeg);
	}
	
	public void OnHide()
	{
		// Both parts die facing the body's current side; the body's 'die' completion then hides
		// the skeletons or ends the game.
		onPlayAnimationBody ("die", skeletonBody.FlipX, false);
		onPlayAnimationLeg ("die", skeletonBody.FlipX, false);
	}
	
	public void OnDropArm(GameSupport.PLAYER_ARMS type)
	{
		switch(type)
		{
		case GameSupport.PLAYER_ARMS.SWORD:
			onPlayAnimationBody("use", skeletonBody.FlipX, false);
			break;
		case GameSupport.PLAYER_ARMS.GATLING_GUN:
			onPlayAnimationBody("use_gatling", skeletonBody.FlipX, false);
			break;
		default:
			break;
		}
		
		// Control is unlocked at once here, and again when the drop animation completes.
		GamePlayUIHandle.Instance.OnUnLockControl();
	}
	
	public void OnGameWin()
	{
		onPlayAnimationBody ("win", skeletonBody.FlipX, false);
		onPlayAnimationLeg ("win", skeletonBody.FlipX, false);
	}
	
	public int OnGetSortingLayerLeg()
	{
		return meshRendererLeg.sortingOrder;
	}
	
	public int OnGetSortingLayerBody()
	{
		return meshRendererBody.sortingOrder;
	}
	
	public void OnSetLayer(int bodyLayer, int legLayer)
	{
		meshRendererBody.sortingOrder = bodyLayer;
		meshRendererLeg.sortingOrder = legLayer;
	}
	
	/// <summary>
	/// Maps leg states to looping animations, with FlipX true for the left states. DEAD plays 'die'
	/// once on the current facing; states not listed, such as the leg attack states, leave the leg
	/// as it is.
	/// </summary>
	public void OnSetAnimationLeg(GameSupport.PLAYER_LEG_STATE state)
	{	
		switch (state)
		{
		case GameSupport.PLAYER_LEG_STATE.IDE_LEFT:
			onPlayAnimationLeg ("idle", true);
			break;
		case GameSupport.PLAYER_LEG_STATE.IDE_RIGHT:
			onPlayAnimationLeg ("idle", false);
			break;
		case GameSupport.PLAYER_LEG_STATE.RUN_LEFT:
			onPlayAnimationLeg ("run", true);
			break;
		case GameSupport.PLAYER_LEG_STATE.RUN_RIGHT:
			onPlayAnimationLeg ("run", false);
			break;
		case GameSupport.PLAYER_LEG_STATE.DEAD:
			if(isLeft)
			{
				onPlayAnimationLeg("die", true, false);
			}
			else
			{
				onPlayAnimationLeg("die", false, false);
			}
			break;
		}
	}
	
	public void OnSetAnimationBody(GameSupport.PLAYER_BODY_STATE state, bool loop = true)
	{
		// DEAD is checked before the arms switch, so both weapons share the same death animation.
		if(state == GameSupport.PLAYER_BODY_STATE.DEAD)
		{
			if(isLeft)
			{
				onPlayAnimationBody("die", true, false);
			}
			else
			{
				onPlayAnimationBody("die", false, false);
			}
			return;
		}
		switch(PlayerController.Instance.playerArms)
		{
		case GameSupport.PLAYER_ARMS.SWORD:
			switch(state)
			{
			case GameSupport.PLAYER_BODY_STATE.IDE_LEFT:
				onPlayAnimationBody("idle", true);
				break;
			case GameSupport.PLAYER_BODY_STATE.IDE_RIGHT:
				onPlayAnimationBody("idle", false);
				break;
			case GameSupport.PLAYER_BODY_STATE.ATTACK_LEFT:
				// A sword swing drives body and leg together, both non-looping, so its completion
				// can reset both.
				onPlayAnimationBody("hit", true, false);
				onPlayAnimationLeg("hit", true, false);
				break;
			case GameSupport.PLAYER_BODY_STATE.ATTACK_RIGHT:
				onPlayAnimationBody("hit", false, false);
				onPlayAnimationLeg("hit", false, false);
				break;
			}
			break;
		case GameSupport.PLAYER_ARMS.GATLING_GUN:
			switch(state)
			{
			case GameSupport.PLAYER_BODY_STATE.IDE_LEFT:
				onPlayAnimationBody("idle_gatling", true);
				break;
			case GameSupport.PLAYER_BODY_STATE.IDE_RIGHT:
				onPlayAnimationBody("idle_gatling", false);
				break;
			case GameSupport.PLAYER_BODY_STATE.ATTACK_LEFT:
				// The gatling attack loops on the body only; the legs keep running or idling under
				// it.
				onPlayAnimationBody("atk", true);
				break;
			case GameSupport.PLAYER_BODY_STATE.ATTACK_RIGHT:
				onPlayAnimationBody("atk", false);
				break;
			}
			break;
		}
	}
	
	public void OnResum()
	{
		onResetLeg ();
		onResetBody ();
	}

	public void OnRestart()
	{
		skeletonAnimationBody.gameObject.SetActive (false);
		skeletonAnimationLeg.gameObject.SetActive (false);
	}
	
	#endregion
	
	#region Main Func

	private void onResetLeg()
	{
		// While attacking, an attack leg state falls back to idle on the same side and running
		// states are kept; otherwise the leg idles toward the body's facing. Example: ATTACK_LEFT
		// becomes IDE_LEFT, while RUN_RIGHT stays RUN_RIGHT.
		if (PlayerController.Instance.isAttacking) {
			switch(PlayerController.Instance.playerLegState)
			{
			case GameSupport.PLAYER_LEG_STATE.ATTACK_LEFT:
				PlayerController.Instance.playerLegState = GameSupport.PLAYER_LEG_STATE.IDE_LEFT;
				break;
			case GameSupport.PLAYER_LEG_STATE.ATTACK_RIGHT:
				PlayerController.Instance.playerLegState = GameSupport.PLAYER_LEG_STATE.IDE_RIGHT;
				break;
			}
			OnSetAnimationLeg (PlayerController.Instance.playerLegState);
		} else {
			if (skeletonAnimationBody.Skeleton.FlipX) {
				PlayerController.Instance.playerLegState = GameSupport.PLAYER_LEG_STATE.IDE_LEFT;
			} else {
				PlayerController.Instance.playerLegState = GameSupport.PLAYER_LEG_STATE.IDE_RIGHT;
			}
			OnSetAnimationLeg (PlayerController.Instance.playerLegState);
		}
	}
	
	private void onResetBody()
	{
		// Clears the attack counters of the side that just attacked; only the right side also sets
		// the body state to idle here.
		switch(PlayerController.Instance.playerBodyState)
		{
		case GameSupport.PLAYER_BODY_STATE.ATTACK_LEFT:
			PlayerController.Instance.countAttackLeft = 0;
			PlayerController.Instance.isAttackLeft = false;
			break;
		case GameSupport.PLAYER_BODY_STATE.ATTACK_RIGHT:
			PlayerController.Instance.countAttackRight = 0;
			PlayerController.Instance.isAttackRight = false;
			PlayerController.Instance.playerBodyState = GameSupport.PLAYER_BODY_STATE.IDE_RIGHT;
			break;
		}
		
		// The body then takes its side from the leg state. Example: body ATTACK_LEFT with leg
		// RUN_RIGHT ends as IDE_RIGHT. With a leg state outside these four, the body state keeps
		// its value.
		if(PlayerController.Instance.playerLegState == GameSupport.PLAYER_LEG_STATE.RUN_LEFT || PlayerController.Instance.playerLegState == GameSupport.PLAYER_LEG_STATE.IDE_LEFT)
		{
			PlayerController.Instance.playerBodyState = GameSupport.PLAYER_BODY_STATE.IDE_LEFT;
		}
		else if(PlayerController.Instance.playerLegState == GameSupport.PLAYER_LEG_STATE.RUN_RIGHT || PlayerController.Instance.playerLegState == GameSupport.PLAYER_LEG_STATE.IDE_RIGHT)
		{
			PlayerController.Instance.playerBodyState = GameSupport.PLAYER_BODY_STATE.IDE_RIGHT;
		}
		
		OnSetAnimationBody(PlayerController.Instance.playerBodyState);
	}
	
	private void onPlayAnimationBody(string animationName, bool FlipX, bool loop = true)
	{
		// SetAnimation runs only when the name changes, so repeated idle or run requests do not
		// restart the clip; asking for the animation already playing keeps it running and ignores
		// loop. The flip is always applied.
		if(skeletonAnimationBody.AnimationName != animationName)
		{
			animationStateBody.SetAnimation(0, animationName, loop);
		}
		skeletonBody.FlipX = FlipX;
	}
	
	private void onPlayAnimationLeg(string animationName, bool FlipX, bool loop = true)
	{
		if(skeletonAnimationLeg.AnimationName != animationName)
		{
			animationStateLeg.SetAnimation(0, animationName, loop);
		}
		if(skeletonLeg.FlipX != FlipX)
		{
			skeletonLeg.FlipX = FlipX;
		}
	}
	#endregion
}
