/*
 * Drives a player drawn as two stacked Spine skeletons, a body child and a leg child, picking
 * animation names from the current arm and a requested left, right, idle, attack, appear or dead
 * state. Outside callers request states through OnSetAnimationBody, OnSetAnimationLeg, OnDropArm
 * and the show, hide, restart and win methods. onPlayAnimationBody and onPlayAnimationLeg are the
 * only places that call SetAnimation. Spine callbacks close the loop: the body's onatk event
 * spawns shots or beams at a bone or a fixed local offset, start events play sounds or move the
 * player, and complete events chain combo steps, weapon swaps, defeat and victory, or fall back to
 * idle through onResetLeg then onResetBody. Most shared state lives on PlayerController.Instance
 * (arm, body and leg states, attack flags and counters), which these methods both read and write,
 * and facing is kept as the body skeleton's FlipX, true meaning left.
 */
using Spine.Unity;
using Spine;
using UnityEngine;

/// <summary>
/// Needs child objects named PlayerBodyAnimation and PlayerLegAnimation, each carrying a
/// SkeletonAnimation and a MeshRenderer, because Awake looks them up by those exact names.
/// </summary>
public class PlayerAnimation : MonoBehaviour
{
    /// <summary>
    /// Layers that the nuclear gun's raycasts in onAttackNuclearGun test against; colliders on
    /// layers outside this mask are never reached by the beam.
    /// </summary>
    public LayerMask layerCast;

    /// <summary>
    /// Renderers of the two child skeletons; only their sortingOrder is read and written, through
    /// OnGetSortingLayerBody, OnGetSortingLayerLeg and OnSetLayer.
    /// </summary>
    private MeshRenderer meshRendererBody;
    private MeshRenderer meshRendererLeg;

    /// <summary>
    /// Body skeleton component; its Skeleton.FlipX doubles as the player's facing for isLeft, for
    /// onResetLeg and for every call that passes skeletonBody.FlipX along.
    /// </summary>
    private SkeletonAnimation skeletonAnimationBody;

    /// <summary>
    /// Cached in Start from the body component; the body handlers are attached to this state, and
    /// onPlayAnimationBody sets animations on its track 0.
    /// </summary>
    private Spine.AnimationState animationStateBody;
    private Skeleton skeletonBody;



    /// <summary>
    /// Leg skeleton, animated on its own so the legs can run or stand while the body idles, aims or
    /// attacks; onPlayAnimationLeg drives it.
    /// </summary>
    private SkeletonAnimation skeletonAnimationLeg;

    private Spine.AnimationState animationStateLeg;
    private Skeleton skeletonLeg;


    /// <summary>
    /// Spine event names compared in onHandleEventBody and onHandleEventLeg; they have to equal the
    /// event names in the skeleton data exactly, or the matching switch case never runs.
    /// </summary>
    private const string SpineEventAttack = "onatk";
    private const string SpineEventFootStep = "footstep";
    private const string SpineEventOnDie = "ondie";
    private const string SpineEventOnSound = "onsound";
    private const string SpinEventOnWin = "onwin";

    /// <summary>
    /// Bone looked up with FindBone for the muzzle of the pistols, shotgun, AWM and bazooka; the
    /// thunder gun uses the next constant instead. Both names must exist in the body skeleton,
    /// since the code reads WorldX from the result without checking it.
    /// </summary>
    private const string BoneAttackPositionGun = "bone18";

    private const string BoneAttackPositionThunderGun = "bone47";

    /// <summary>
    /// Fixed muzzle offsets in this object's local space, one per facing, turned into world
    /// positions with transform.TransformPoint; each left value is the right value with X negated.
    /// With this object at (2, 0, 0), unrotated and unscaled, localBowRight gives (2.61, 0.45, 0).
    /// </summary>
    private Vector3 localBowRight = new Vector3(0.61f, 0.45f, 0);

    private Vector3 localBowLeft = new Vector3(-0.61f, 0.45f, 0);


    /// <summary>
    /// AK47 shot origins, mirrored on X the same way; they are picked only by the body's FlipX and
    /// don't follow any animated bone.
    /// </summary>
    private Vector3 localAK47Right = new Vector3(1f, 0.3f, 0);

    private Vector3 localAK47Left = new Vector3(-1f, 0.3f, 0);

    /// <summary>
    /// Gatling origins sit on the object's own height (Y = 0) and 1.3 units out, farther than any
    /// other weapon offset here.
    /// </summary>
    private Vector3 localGatlingGunLeft = new Vector3(-1.3f, 0f, 0);

    private Vector3 localGatlingGunRight = new Vector3(1.3f, 0f, 0);


    /// <summary>
    /// Beam origins for the nuclear gun; onAttackNuclearGun casts its ray from whichever one
    /// matches the facing.
    /// </summary>
    private Vector3 localNuclearGunRight = new Vector3(0.9f, 0.35f, 0);


    private Vector3 localNuclearGunLeft = new Vector3(-0.9f, 0.35f, 0);


    /// <summary>
    /// Fire gun nozzle positions handed to PlayerController.Instance.OnBurningMonster on each
    /// onatk, chosen by facing.
    /// </summary>
    private Vector3 localFireGunRight = new Vector3(0.7f, 0.15f, 0);

    private Vector3 localFireGunLeft = new Vector3(-0.7f, 0.15f, 0);



    /// <summary>
    /// Reports facing from the body skeleton's FlipX: true when flipped, which matches what every
    /// *_LEFT state passes to the play helpers. The leg skeleton's flip isn't consulted.
    /// </summary>
    public bool isLeft
    {
        get
        {
            return skeletonAnimationBody.Skeleton.FlipX;
        }
    }

    /// <summary>
    /// Finds the two children by name; if either is missing, Transform.Find returns null and the
    /// chained GetComponent call fails, so the prefab has to keep those names.
    /// </summary>
    private void Awake()
    {
        skeletonAnimationBody = transform.Find("PlayerBodyAnimation").GetComponent<SkeletonAnimation>();

        skeletonAnimationLeg = transform.Find("PlayerLegAnimation").GetComponent<SkeletonAnimation>();

        // Renderers come from the same GameObjects as the SkeletonAnimation components, so sorting
        // order follows each skeleton.
        meshRendererBody = skeletonAnimationBody.transform.GetComponent<MeshRenderer>();
        meshRendererLeg = skeletonAnimationLeg.transform.GetComponent<MeshRenderer>();

    }

    /// <summary>
    /// Reads state and skeleton in Start, after the Awake of every object loaded with this one has
    /// run, then subscribes handlers before OnRestart requests the first animations so the start
    /// and complete callbacks of those animations are received.
    /// </summary>
    private void Start()
    {
        animationStateBody = skeletonAnimationBody.state;
        skeletonBody = skeletonAnimationBody.skeleton;

        animationStateLeg = skeletonAnimationLeg.state;
        skeletonLeg = skeletonAnimationLeg.skeleton;

        // The body gets complete, start and custom event handlers; the legs only get complete and
        // custom events, so a leg animation starting triggers nothing here.
        animationStateBody.Complete += onCompleteEventBody;
        animationStateBody.Start += onStartEventBody;

        animationStateBody.Event += onHandleEventBody;


        animationStateLeg.Complete += onCompleteEventLeg;


        animationStateLeg.Event += onHandleEventLeg;

        // Requests APPEAR on body and legs through PlayerController.Instance rather than calling
        // the local setters directly.
        OnRestart();

    }

    /// <summary>
    /// Detaches the handlers added in Start so Spine callbacks no longer reach this component after
    /// it is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        skeletonAnimationLeg.state.Complete -= onCompleteEventLeg;

        skeletonAnimationBody.state.Complete -= onCompleteEventBody;

        skeletonAnimationBody.state.Start -= onStartEventBody;

        skeletonAnimationBody.state.Event -= onHandleEventBody;
    }

    /// <summary>
    /// Shows both parts facing _isLeft, applies sorting orders, then rebuilds the resting
    /// animations. The flip is written first because onResetLeg reads the body's FlipX to choose
    /// IDE_LEFT or IDE_RIGHT when no attack is held.
    /// </summary>
    public void OnShow(int bodyLayer, int legLayer, bool _isLeft)
    {
        skeletonAnimationBody.Skeleton.FlipX = _isLeft;
        skeletonAnimationBody.gameObject.SetActive(true);

        skeletonAnimationLeg.gameObject.SetActive(true);


        OnSetLayer(bodyLayer, legLayer);

        // Legs before body: onResetBody derives the body's idle side from playerLegState, which
        // onResetLeg has just updated. Example: _isLeft true with no attack held gives leg
        // IDE_LEFT, then body IDE_LEFT, then the current arm's idle animation flipped.
        onResetLeg();

        onResetBody();

    }

    /// <summary>
    /// Deactivates only the two child objects; this component and its cached references stay, so
    /// OnShow or OnRestart can bring the player back.
    /// </summary>
    public void OnHide()
    {
        skeletonAnimationBody.gameObject.SetActive(false);
        skeletonAnimationLeg.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reactivates both parts and requests APPEAR on both. In OnSetAnimationBody only the SWORD
    /// branch maps APPEAR to an animation (incom); its start moves the player to the origin and its
    /// completion in onCompleteEventSword starts the game.
    /// </summary>
    public void OnRestart()
    {
        skeletonAnimationBody.gameObject.SetActive(true);
        skeletonAnimationLeg.gameObject.SetActive(true);

        PlayerController.Instance.OnSetAnimationBody(GameSupport.PLAYER_BODY_STATE.APPEAR);

        PlayerController.Instance.OnSetAnimationLeg(GameSupport.PLAYER_LEG_STATE.APPEAR);
    }

    /// <summary>
    /// Same legs-then-body rebuild as OnShow without touching visibility, flip or sorting, so the
    /// player returns to idle, or to an idle stance on the held attack's side, with the current
    /// facing.
    /// </summary>
    public void OnResum()
    {
        onResetLeg();

        onResetBody();


    }

    /// <summary>
    /// Plays win once on both skeletons with the body's current facing; onStartEventBody then locks
    /// the joystick and swaps the music, and onCompleteEventBody reports the win when the body
    /// finishes. Only the body's completion is acted on, since the leg handler has no win case.
    /// </summary>
    public void OnGameWin()
    {

        onPlayAnimationBody("win", skeletonBody.FlipX, false);
        onPlayAnimationLeg("win", skeletonBody.FlipX, false);


    }

    /// <summary>
    /// Returns the renderer's sortingOrder, not a sorting layer; within one sorting layer a higher
    /// order draws on top.
    /// </summary>
    public int OnGetSortingLayerBody()
    {
        return meshRendererBody.sortingOrder;
    }

    public int OnGetSortingLayerLeg()
    {
        return meshRendererLeg.sortingOrder;
    }

    /// <summary>
    /// Writes the sortingOrder of the body and leg renderers; when both share a sorting layer, the
    /// larger value draws in front, so the body shows over the legs only when bodyLayer exceeds
    /// legLayer.
    /// </summary>
    public void OnSetLayer(int bodyLayer, int legLayer)
    {
        if (meshRendererBody.sortingOrder != bodyLayer && meshRendererLeg.sortingOrder != legLayer)
        {
            meshRendererBody.sortingOrder = bodyLayer;
            meshRendererLeg.sortingOrder = legLayer;
        }
    }

    /// <summary>
    /// Starts the put-away animation for the given arm, never looping. Its completion is caught in
    /// onCompleteEventBody by the drop substring and leads into onUseNewArm, which plays the
    /// take-out animation for whatever PlayerController.Instance.playerArms is at that moment, not
    /// for playerArm. An arm missing from this switch plays nothing, so no swap chain starts.
    /// </summary>
    public void OnDropArm(GameSupport.PLAYER_ARMS playerArm)
    {
        switch (playerArm)
        {
            case GameSupport.PLAYER_ARMS.SWORD:
                onPlayAnimationBody("drop", skeletonBody.FlipX, false);
                break;
            case GameSupport.PLAYER_ARMS.BOW:
                onPlayAnimationBody("drop_bow", skeletonBody.FlipX, false);
                break;
            case GameSupport.PLAYER_ARMS.PISTOL:
                onPlayAnimationBody("drop1", skeletonBody.FlipX, false);
                break;
            case GameSupport.PLAYER_ARMS.DUAL_PISTOL:
                onPlayAnimationBody("drop_2pistol", skeletonBody.FlipX, false);
                break;
            case GameSupport.PLAYER_ARMS.AK47:
                onPlayAnimationBody("drop_ak47", skeletonBody.FlipX, false);
                break;
            case GameSupport.PLAYER_ARMS.SHOTGUN:
                onPlayAnimationBody("drop_shotgun", skeletonBody.FlipX, false);
                break;
            case GameSupport.PLAYER_ARMS.GATLING_GUN:
                onPlayAnimationBody("drop_gatling", skeletonBody.FlipX, false);
                break;
            case GameSupport.PLAYER_ARMS.AWM_GUN:
                onPlayAnimationBody("drop_awp", skeletonBody.FlipX, false);
                break;
            case GameSupport.PLAYER_ARMS.BAZOOKA:
                onPlayAnimationBody("drop_bazoka", skeletonBody.FlipX, false);
                break;
            case GameSupport.PLAYER_ARMS.FIRE_GUN:
                onPlayAnimationBody("drop_firegun", skeletonBody.FlipX, false);
                break;
            case GameSupport.PLAYER_ARMS.THUNDER_GUN:
                onPlayAnimationBody("drop_thundergun", skeletonBody.FlipX, false);
                break;
            case GameSupport.PLAYER_ARMS.NUCLEAR_GUN:
                onPlayAnimationBody("drop_laser", skeletonBody.FlipX, false);
                break;
        }
    }

    /// <summary>
    /// Fires the AWM only while OnGetNumberBullet reports ammo; the AWM's ATTACK states play
    /// aim_awp instead, and atk_awp's completion in onCompleteEventAwmGun returns to idle. With
    /// zero bullets nothing is requested and the current animation continues.
    /// </summary>
    public void OnShootingAwmGun()
    {
        if (GamePlayUIHandle.Instance.OnGetNumberBullet(PlayerController.Instance.playerArms) > 0)
        {
            onPlayAnimationBody("atk_awp", skeletonBody.FlipX, false);
        }
    }

    /// <summary>
    /// Maps a leg state to a leg animation: LEFT states flip, RIGHT ones don't, idle and run loop,
    /// die plays once. States without a case, such as the attack or appear ones, leave the current
    /// leg animation alone.
    /// </summary>
    public void OnSetAnimationLeg(GameSupport.PLAYER_LEG_STATE state)
    {
        switch (state)
        {
            case GameSupport.PLAYER_LEG_STATE.IDE_LEFT:
                onPlayAnimationLeg("idle", true, true);
                break;

            case GameSupport.PLAYER_LEG_STATE.IDE_RIGHT:
                onPlayAnimationLeg("idle", false, true);
                break;

            case GameSupport.PLAYER_LEG_STATE.RUN_LEFT:
                onPlayAnimationLeg("run", true, true);
                break;

            case GameSupport.PLAYER_LEG_STATE.RUN_RIGHT:
                onPlayAnimationLeg("run", false, true);
                break;
            // Dead takes its direction from the body's facing through isLeft, since the state
            // itself carries no side.
            case GameSupport.PLAYER_LEG_STATE.DEAD:
                if (isLeft)
                {
                    onPlayAnimationLeg("die", true, false);
                }
                else
                {
                    onPlayAnimationLeg("die", false, false);
                }
                break;

            case GameSupport.PLAYER_LEG_STATE.STUN:
                onPlayAnimationLeg("stun", false, false);
                break;
        }
    }

    /// <summary>
    /// Chooses the body animation from the requested state and the current arm. Idles loop; attacks
    /// of single-shot arms (sword, bow, shotgun, AWM, bazooka, thunder gun) play once, and the rest
    /// loop because their onatk fires once per cycle and Spine raises Complete at every loop end,
    /// which the arm's complete handler uses to decide whether to go on. Ranged attacks start only
    /// while OnGetNumberBullet is positive; otherwise the player falls back to idle.
    /// </summary>
    public void OnSetAnimationBody(GameSupport.PLAYER_BODY_STATE state, bool loop = true)
    {
        // Dead is handled before the arm switch, so neither the arm nor an unknown arm value can
        // keep the die animation from playing; its completion ends the game in
        // onCompleteEventBody.
        if (state == GameSupport.PLAYER_BODY_STATE.DEAD)
        {
            if (isLeft)
            {
                onPlayAnimationBody("die", true, false);
            }
            else
            {
                onPlayAnimationBody("die", false, false);
            }

            return;
        }

        // The arm is read at call time, so changing playerArms before requesting a state picks the
        // new arm's animation names.
        switch (PlayerController.Instance.playerArms)
        {
            case GameSupport.PLAYER_ARMS.SWORD:
                switch (state)
                {
                    case GameSupport.PLAYER_BODY_STATE.IDE_LEFT:
                        onPlayAnimationBody("idle", true, true);
                        break;

                    case GameSupport.PLAYER_BODY_STATE.IDE_RIGHT:
                        onPlayAnimationBody("idle", false, true);
                        break;

                    case GameSupport.PLAYER_BODY_STATE.ATTACK_LEFT:
                        onPlayAnimationBody("hit1", true, false);
                        // Sword attacks also start hit1 on the legs, so the combo in
                        // onCompleteEventLeg runs alongside the body's combo.
                        onPlayAnimationLeg("hit1", true, false);
                        break;

                    case GameSupport.PLAYER_BODY_STATE.ATTACK_RIGHT:
                        onPlayAnimationBody("hit1", false, false);
                        onPlayAnimationLeg("hit1", false, false);
                        break;

                    // incom always plays unflipped; its start handler puts the player at the world
                    // origin and its completion sets right-facing idle and calls OnStartGame.
                    case GameSupport.PLAYER_BODY_STATE.APPEAR:
                        onPlayAnimationBody("incom", false, false);

                        onPlayAnimationLeg("incom", false, false);
                        break;

                    // A state the sword branch doesn't list logs an error and plays nothing.
                    default:
                        Debug.LogError("No state: " + state);
                        break;
                }

                break;
            case GameSupport.PLAYER_ARMS.BOW:
                switch (state)
                {
                    case GameSupport.PLAYER_BODY_STATE.IDE_LEFT:
                        onPlayAnimationBody("idle_bow", true, true);
                        break;

                    case GameSupport.PLAYER_BODY_STATE.IDE_RIGHT:
                        onPlayAnimationBody("idle_bow", false, true);
                        break;

                    case GameSupport.PLAYER_BODY_STATE.ATTACK_LEFT:
                        // The bow checks ammo when the attack starts; onHandleEventBody spawns the
                        // arrow without checking again. With no ammo, legs reset before the body
                        // because onResetBody picks its idle side from the leg state just set,
                        // then calls back into this method with that idle state.
                        if (GamePlayUIHandle.Instance.OnGetNumberBullet(PlayerController.Instance.playerArms) > 0)
                        {
                            onPlayAnimationBody("atk_bow", true, false);
                            // During ranged attacks the legs switch to looping idle on the firing
                            // side, so the player stands still while shooting.
                            onPlayAnimationLeg("idle", true, true);
                        }
                        else
                        {
                            onResetLeg();
                            onResetBody();
                        }

                        break;

                    case GameSupport.PLAYER_BODY_STATE.ATTACK_RIGHT:
                        if (GamePlayUIHandle.Instance.OnGetNumberBullet(PlayerController.Instance.playerArms) > 0)
                        {
                            onPlayAnimationBody("atk_bow", false, false);
                            onPlayAnimationLeg("idle", false, true);
                        }
                        else
                        {
                            onResetLeg();
                            onResetBody();
                        }
                        break;
                }
                break;
            case GameSupport.PLAYER_ARMS.PISTOL:
                switch (state)
                {
                    case GameSupport.PLAYER_BODY_STATE.IDE_LEFT:
                        onPlayAnimationBody("idle1", true, true);
                        break;
                    case GameSupport.PLAYER_BODY_STATE.IDE_RIGHT:
                        onPlayAnimationBody("idle1", false, true);
                        break;
                    case GameSupport.PLAYER_BODY_STATE.ATTACK_LEFT:
                        if (GamePlayUIHandle.Instance.OnGetNumberBullet(PlayerController.Instance.playerArms) > 0)
                        {
                            // atk1 loops; each cycle's onatk spawns a shot, and each completion in
                            // onCompleteEventPistol either lets the loop continue after new input
                            // or returns to idle.
                            onPlayAnimationBody("atk1", true, true);
                            onPlayAnimationLeg("idle", true, true);
                        }
                        else
                        {
                            onResetLeg();
                            onResetBody();
                        }

                        break;
                    case GameSupport.PLAYER_BODY_STATE.ATTACK_RIGHT:
                        if (GamePlayUIHandle.Instance.OnGetNumberBullet(PlayerController.Instance.playerArms) > 0)
                        {
                            onPlayAnimationBody("atk1", false, true);
                            onPlayAnimationLeg("idle", false, true);
                        }
                        else
                        {
                            onResetLeg();
                            onResetBody();
                        }

                        break;
                }

                break;

            case GameSupport.PLAYER_ARMS.DUAL_PISTOL:
                switch (state)
                {
                    case GameSupport.PLAYER_BODY_STATE.IDE_LEFT:
                        onPlayAnimationBody("idle_2pistol", true, true);
                        break;
                    case GameSupport.PLAYER_BODY_STATE.IDE_RIGHT:
                        onPlayAnimationBody("idle_2pistol", false, true);
                        break;
                    case GameSupport.PLAYER_BODY_STATE.ATTACK_LEFT:
                        if (GamePlayUIHandle.Instance.OnGetNumberBullet(PlayerController.Instance.playerArms) > 0)
                        {
                            // Dual pistol attacks start with the down pose;
                            // onCompleteEventTwoPistol alternates it with atk_2pistol_up while
                            // more input keeps arriving.
                            onPlayAnimationBody("atk_2pistol_down", true, true);
                            onPlayAnimationLeg("idle", true, true);
                        }
                        else
                        {
                            onResetLeg();
                            onResetBody();
                        }

                        break;
                    case GameSupport.PLAYER_BODY_STATE.ATTACK_RIGHT:
                        if (GamePlayUIHandle.Instance.OnGetNumberBullet(PlayerController.Instance.playerArms) > 0)
                        {
                            onPlayAnimationBody("atk_2pistol_down", false, true);
                            onPlayAnimationLeg("idle", false, true);
                        }
                        else
                        {
                            onResetLeg();
                            onResetBody();
                        }

                        break;
                }

                break;

            case GameSupport.PLAYER_ARMS.AK47:
                switch (state)
                {
                    case GameSupport.PLAYER_BODY_STATE.IDE_LEFT:
                        onPlayAnimationBody("idle_ak47", true, true);
                        break;
                    case GameSupport.PLAYER_BODY_STATE.IDE_RIGHT:
                        onPlayAnimationBody("idle_ak47", false, true);
                        break;
                    case GameSupport.PLAYER_BODY_STATE.ATTACK_LEFT:
                        if (GamePlayUIHandle.Instance.OnGetNumberBullet(PlayerController.Instance.playerArms) > 0)
                        {
                            // atk_ak47 loops so the gun keeps firing; onCompleteEventAK47 stops it
                            // when isAttacking drops or the ammo is gone.
                            onPlayAnimationBody("atk_ak47", true, true);
                            onPlayAnimationLeg("idle", true, true);

                        }
                        else
                        {
                            onResetLeg();
                            onResetBody();
                        }

                        break;
                    case GameSupport.PLAYER_BODY_STATE.ATTACK_RIGHT:
                        if (GamePlayUIHandle.Instance.OnGetNumberBullet(PlayerController.Instance.playerArms) > 0)
                        {
                            onPlayAnimationBody("atk_ak47", false, true);
                            onPlayAnimationLeg("idle", false, true);
                        }
                        else
                        {
                            onResetLeg();
                            onResetBody();
                        }

                        break;
                }
                break;

            case GameSupport.PLAYER_ARMS.SHOTGUN:
                switch (state)
                {
                    case GameSupport.PLAYER_BODY_STATE.IDE_LEFT:
                        onPlayAnimationBody("idle_shotgun", true, true);
                        break;
                    case GameSupport.PLAYER_BODY_STATE.IDE_RIGHT:
                        onPlayAnimationBody("idle_shotgun", false, true);
                        break;
                    case GameSupport.PLAYER_BODY_STATE.ATTACK_LEFT:

                        if (GamePlayUIHandle.Instance.OnGetNumberBullet(PlayerController.Instance.playerArms) > 0)
                        {
                            // One blast per request: atk_shotgun plays once and
                            // onCompleteEventShotGun returns to idle.
                            onPlayAnimationBody("atk_shotgun", true, false);
                            onPlayAnimationLeg("idle", true, true);

                        }
                        else
                        {
                            onResetLeg();
                            onResetBody();
                        }

                        break;
                    case GameSupport.PLAYER_BODY_STATE.ATTACK_RIGHT:
                        if (GamePlayUIHandle.Instance.OnGetNumberBullet(PlayerController.Instance.playerArms) > 0)
                        {
                            onPlayAnimationBody("atk_shotgun", false, false);
                            onPlayAnimationLeg("idle", false, true);

                        }
                        else
                        {
                            onResetLeg();
                            onResetBody();
                        }

                        break;

                    default:
                        Debug.LogError("No state: " + state);
                        break;
                }
                break;

            case GameSupport.PLAYER_ARMS.GATLING_GUN:
                switch (state)
                {
                    case GameSupport.PLAYER_BODY_STATE.IDE_LEFT:
                        onPlayAnimationBody("idle_gatling", true, true);
                        break;
                    case GameSupport.PLAYER_BODY_STATE.IDE_RIGHT:
                        onPlayAnimationBody("idle_gatling", false, true);
                        break;
                    case GameSupport.PLAYER_BODY_STATE.ATTACK_LEFT:
                        if (GamePlayUIHandle.Instance.OnGetNumberBullet(PlayerController.Instance.playerArms) > 0)
                        {
                            // atk_gatling loops until onCompleteEventGatlingGun sees isAttacking
                            // false, or an onatk finds the ammo empty.
                            onPlayAnimationBody("atk_gatling", true, true);
                            onPlayAnimationLeg("idle", true, true);

                        }
                        else
                        {
                            onResetLeg();
                            onResetBody();
                        }

                        break;
                    case GameSupport.PLAYER_BODY_STATE.ATTACK_RIGHT:
                        if (GamePlayUIHandle.Instance.OnGetNumberBullet(PlayerController.Instance.playerArms) > 0)
                        {
                            onPlayAnimationBody("atk_gatling", false, true);
                            onPlayAnimationLeg("idle", false, true);

                        }
                        else
                        {
                            onResetLeg();
                            onResetBody();
                        }

                        break;

                }
                break;

            case GameSupport.PLAYER_ARMS.AWM_GUN:
                switch (state)
                {
                    case GameSupport.PLAYER_BODY_STATE.IDE_LEFT:
                        onPlayAnimationBody("idle_awp", true, true);
                        break;
                    case GameSupport.PLAYER_BODY_STATE.IDE_RIGHT:
                        onPlayAnimationBody("idle_awp", false, true);
                        break;
                    case GameSupport.PLAYER_BODY_STATE.ATTACK_LEFT:
                        if (GamePlayUIHandle.Instance.OnGetNumberBullet(PlayerController.Instance.playerArms) > 0)
                        {
                            // Attacking with the AWM only aims; the shot animation comes from
                            // OnShootingAwmGun, and aim_awp has no case in onCompleteEventAwmGun.
                            onPlayAnimationBody("aim_awp", true, false);
                            onPlayAnimationLeg("idle", true, true);
                        }
                        else
                        {
                            onResetLeg();
                            onResetBody();
                        }

                        break;
                    case GameSupport.PLAYER_BODY_STATE.ATTACK_RIGHT:
                        if (GamePlayUIHandle.Instance.OnGetNumberBullet(PlayerController.Instance.playerArms) > 0)
                        {
                            onPlayAnimationBody("aim_awp", false, false);
                            onPlayAnimationLeg("idle", false, true);
                        }
                        else
                        {
                            onResetLeg();
                            onResetBody();
                        }

                        break;

                    default:
                        Debug.LogError("No state: " + state);
                        break;
                }

                break;

            case GameSupport.PLAYER_ARMS.BAZOOKA:
                switch (state)
                {
                    case GameSupport.PLAYER_BODY_STATE.IDE_LEFT:
                        onPlayAnimationBody("idle_bazoka", true, true);
                        break;
                    case GameSupport.PLAYER_BODY_STATE.IDE_RIGHT:
                        onPlayAnimationBody("idle_bazoka", false, true);
                        break;
                    case GameSupport.PLAYER_BODY_STATE.ATTACK_LEFT:
                        if (GamePlayUIHandle.Instance.OnGetNumberBullet(PlayerController.Instance.playerArms) > 0)
                        {
                            // Plays once; the rocket spawns on onatk and onCompleteEventBazoka
                            // returns to idle.
                            onPlayAnimationBody("atk_bazoka", true, false);
                            onPlayAnimationLeg("idle", true, true);
                        }
                        else
                        {
                            onResetLeg();
                            onResetBody();
                        }



                        break;
                    case GameSupport.PLAYER_BODY_STATE.ATTACK_RIGHT:
                        if (GamePlayUIHandle.Instance.OnGetNumberBullet(PlayerController.Instance.playerArms) > 0)
                        {
                            onPlayAnimationBody("atk_bazoka", false, false);
                            onPlayAnimationLeg("idle", false, true);
                        }
                        else
                        {
                            onResetLeg();
                            onResetBody();
                        }
                        break;

                    default:
                        Debug.LogError("No state: " + state);
                        break;
                }
                break;

            case GameSupport.PLAYER_ARMS.FIRE_GUN:
                switch (state)
                {
                    case GameSupport.PLAYER_BODY_STATE.IDE_LEFT:
                        onPlayAnimationBody("idle_firegun", true, true);
                        break;
                    case GameSupport.PLAYER_BODY_STATE.IDE_RIGHT:
                        onPlayAnimationBody("idle_firegun", false, true);
                        break;
                    case GameSupport.PLAYER_BODY_STATE.ATTACK_LEFT:
                        if (GamePlayUIHandle.Instance.OnGetNumberBullet(PlayerController.Instance.playerArms) > 0)
                        {
                            // atk_firegun loops; every onatk re-applies burning from the nozzle
                            // offset of the current facing.
                            onPlayAnimationBody("atk_firegun", true, true);
                            onPlayAnimationLeg("idle", true, true);
                        }
                        else
                        {
                            // Without ammo the burning effect is cancelled along with the reset,
                            // as in the onatk handler and onCompleteEventFireGun.
                            onResetLeg();
                            onResetBody();

                            PlayerController.Instance.OnCancelBurningMonster();
                        }

                        break;
                    case GameSupport.PLAYER_BODY_STATE.ATTACK_RIGHT:
                        if (GamePlayUIHandle.Instance.OnGetNumberBullet(PlayerController.Instance.playerArms) > 0)
                        {
                            onPlayAnimationBody("atk_firegun", false, true);
                            onPlayAnimationLeg("idle", false, true);
                        }
                        else
                        {
                            onResetLeg();
                            onResetBody();

                            PlayerController.Instance.OnCancelBurningMonster();
                        }

                        break;
                }
                break;

            case GameSupport.PLAYER_ARMS.THUNDER_GUN:
                switch (state)
                {
                    case GameSupport.PLAYER_BODY_STATE.IDE_LEFT:
                        onPlayAnimationBody("idle_thundergun", true, true);
                        break;
                    case GameSupport.PLAYER_BODY_STATE.IDE_RIGHT:
                        onPlayAnimationBody("idle_thundergun", false, true);
                        break;
                    case GameSupport.PLAYER_BODY_STATE.ATTACK_LEFT:
                        if (GamePlayUIHandle.Instance.OnGetNumberBullet(PlayerController.Instance.playerArms) > 0)
                        {
                            // Plays once; its onatk discharges from bone47's position and its
                            // completion cancels the discharge.
                            onPlayAnimationBody("atk_thundergun", true, false);
                            onPlayAnimationLeg("idle", true, true);
                        }
                        else
                        {
                            onResetLeg();
                            onResetBody();

                            // Zero ammo also cancels any discharge still in progress.
                            PlayerController.Instance.OnCancelDisChargingMonster();
                        }

                        break;
                    case GameSupport.PLAYER_BODY_STATE.ATTACK_RIGHT:
                        if (GamePlayUIHandle.Instance.OnGetNumberBullet(PlayerController.Instance.playerArms) > 0)
                        {
                            onPlayAnimationBody("atk_thundergun", false, false);
                            onPlayAnimationLeg("idle", false, true);
                        }
                        else
                        {
                            onResetLeg();
                            onResetBody();

                            PlayerController.Instance.OnCancelDisChargingMonster();
                        }

                        break;
                }
                break;

            case GameSupport.PLAYER_ARMS.NUCLEAR_GUN:
                switch (state)
                {
                    case GameSupport.PLAYER_BODY_STATE.IDE_LEFT:
                        onPlayAnimationBody("idle_laser", true, true);
                        break;
                    case GameSupport.PLAYER_BODY_STATE.IDE_RIGHT:
                        onPlayAnimationBody("idle_laser", false, true);
                        break;
                    case GameSupport.PLAYER_BODY_STATE.ATTACK_LEFT:
                        if (GamePlayUIHandle.Instance.OnGetNumberBullet(PlayerController.Instance.playerArms) > 0)
                        {
                            // atk_laser loops; each onatk casts one beam through
                            // onAttackNuclearGun.
                            onPlayAnimationBody("atk_laser", true, true);
                            onPlayAnimationLeg("idle", true, true);
                        }
                        else
                        {
                            onResetLeg();
                            onResetBody();
                        }

                        break;
                    case GameSupport.PLAYER_BODY_STATE.ATTACK_RIGHT:
                        if (GamePlayUIHandle.Instance.OnGetNumberBullet(PlayerController.Instance.playerArms) > 0)
                        {
                            onPlayAnimationBody("atk_laser", false, true);
                            onPlayAnimationLeg("idle", false, true);
                        }
                        else
                        {
                            onResetLeg();
                            onResetBody();
                        }

                        break;
                }

                break;

            // An arm value none of the cases match logs an error and plays nothing.
            default:
                Debug.LogError("No arm : " + PlayerController.Instance.playerArms);
                break;
        }
    }

    /// <summary>
    /// Handles custom events keyed in the body animations. onatk marks the frame where a hit or
    /// shot happens: the current arm decides where the projectile or effect starts, from a bone's
    /// world position or from a fixed local offset mirrored by facing. The other events play sounds
    /// or, for onwin, tell ListMonsterHandle to play monster deaths.
    /// </summary>
    private void onHandleEventBody(TrackEntry trackEntry, Spine.Event evt)
    {
        string evtName = evt.Data.Name;

        switch (evtName)
        {
            case SpineEventAttack:
                // The arm is read when the event fires, not when the animation started.
                switch (PlayerController.Instance.playerArms)
                {
                    case GameSupport.PLAYER_ARMS.SWORD:
                        // Sword hits call OnMoveSword and OnDetectMonster at the onatk frame
                        // rather than when the swing begins.
                        PlayerController.Instance.OnMoveSword();
                        PlayerController.Instance.OnDetectMonster();

                        break;
                    case GameSupport.PLAYER_ARMS.BOW:
                        Vector3 position;

                        // The bow's origin is the fixed offset for the current facing, not a bone.
                        if (skeletonBody.FlipX)
                        {
                            position = transform.TransformPoint(localBowLeft);
                        }
                        else
                        {
                            position = transform.TransformPoint(localBowRight);
                        }

                        PlayerController.Instance.OnCreateBullet(position);

                        SoundManager.Instance.OnPlaySFX("bow");
                        break;
                    case GameSupport.PLAYER_ARMS.PISTOL:

                        // Looping arms re-check ammo on every onatk because the animation keeps
                        // cycling; at zero no shot is created and the pose goes back to idle.
                        if (GamePlayUIHandle.Instance.OnGetNumberBullet(GameSupport.PLAYER_ARMS.PISTOL) > 0)
                        {
                            // Bone WorldX and WorldY are in the skeleton's own space, so they're
                            // converted with the body child's transform, not this object's, to get
                            // a world position that follows the animated muzzle.
                            Bone boneBone = skeletonBody.FindBone(BoneAttackPositionGun);

                            Vector3 positionGun = skeletonAnimationBody.transform.TransformPoint(new Vector3(boneBone.WorldX, boneBone.WorldY, 0));

                            PlayerController.Instance.OnCreateBullet(positionGun);
                            // Also requests a shell casing, passing the current facing.
                            PlayerController.Instance.OnCreateBuletCartouche(skeletonBody.FlipX);



                            SoundManager.Instance.OnPlaySFX("pistol");
                        }
                        else
                        {
                            onResetLeg();
                            onResetBody();
                        }
                        break;
                    case GameSupport.PLAYER_ARMS.DUAL_PISTOL:
                        if (GamePlayUIHandle.Instance.OnGetNumberBullet(GameSupport.PLAYER_ARMS.DUAL_PISTOL) > 0)
                        {
                            Bone boneBone = skeletonBody.FindBone(BoneAttackPositionGun);

                            // Both pistols share bone18, so each cycle spawns from wherever that
                            // bone sits on the current frame.
                            Vector3 positionGun = skeletonAnimationBody.transform.TransformPoint(new Vector3(boneBone.WorldX, boneBone.WorldY, 0));

                            PlayerController.Instance.OnCreateBullet(positionGun);
                            SoundManager.Instance.OnPlaySFX("pistol");
                            PlayerController.Instance.OnCreateBuletCartouche(skeletonBody.FlipX);
                        }
                        else
                        {
                            onResetLeg();
                            onResetBody();
                        }
                        break;

                    case GameSupport.PLAYER_ARMS.AK47:
                        if (GamePlayUIHandle.Instance.OnGetNumberBullet(GameSupport.PLAYER_ARMS.AK47) > 0)
                        {
                            Vector3 positionGun;

                            // The AK47 uses the fixed offsets rather than a bone.
                            if (skeletonBody.FlipX)
                            {
                                positionGun = transform.TransformPoint(localAK47Left);
                            }
                            else
                            {
                                positionGun = transform.TransformPoint(localAK47Right);
                            }

                            PlayerController.Instance.OnCreateBullet(positionGun);
                            SoundManager.Instance.OnPlaySFX("ak47");
                            PlayerController.Instance.OnCreateBuletCartouche(skeletonBody.FlipX);
                        }
                        else
                        {
                            onResetLeg();
                            onResetBody();
                        }
                        break;
                    case GameSupport.PLAYER_ARMS.SHOTGUN:
                        // No ammo check here; the shotgun's check happens once in
                        // OnSetAnimationBody before its single-play attack starts.
                        Bone boneBoneShotgun = skeletonBody.FindBone(BoneAttackPositionGun);

                        Vector3 positionGunShotgun = skeletonAnimationBody.transform.TransformPoint(new Vector3(boneBoneShotgun.WorldX, boneBoneShotgun.WorldY, 0));

                        PlayerController.Instance.OnCreateBullet(positionGunShotgun);
                        SoundManager.Instance.OnPlaySFX("shot_gun");
                        PlayerController.Instance.OnCreateBuletCartouche(skeletonBody.FlipX);
                        break;

                    case GameSupport.PLAYER_ARMS.GATLING_GUN:
                        if (GamePlayUIHandle.Instance.OnGetNumberBullet(GameSupport.PLAYER_ARMS.GATLING_GUN) > 0)
                        {
                            Vector3 positionGun;

                            if (skeletonBody.FlipX)
                            {
                                positionGun = transform.TransformPoint(localGatlingGunLeft);
                            }
                            else
                            {
                                positionGun = transform.TransformPoint(localGatlingGunRight);
                            }

                            PlayerController.Instance.OnCreateBullet(positionGun);
                            SoundManager.Instance.OnPlaySFX("gatling_gun");
                            PlayerController.Instance.OnCreateBuletCartouche(skeletonBody.FlipX);
                        }
                        else
                        {
                            onResetLeg();
                            onResetBody();
                        }
                        break;

                    case GameSupport.PLAYER_ARMS.AWM_GUN:
                        // The AWM's ammo check happens in OnShootingAwmGun before atk_awp is
                        // played.
                        Bone boneBoneAWMGun = skeletonBody.FindBone(BoneAttackPositionGun);

                        Vector3 positionGunAWMGun = skeletonAnimationBody.transform.TransformPoint(new Vector3(boneBoneAWMGun.WorldX, boneBoneAWMGun.WorldY, 0));

                        PlayerController.Instance.OnCreateBullet(positionGunAWMGun);
                        SoundManager.Instance.OnPlaySFX("awp");
                        PlayerController.Instance.OnCreateBuletCartouche(skeletonBody.FlipX);
                        break;

                    case GameSupport.PLAYER_ARMS.BAZOOKA:
                        // The bazooka requests no shell casing, unlike the other bone-positioned
                        // guns.
                        Bone boneBoneBazokaGun = skeletonBody.FindBone(BoneAttackPositionGun);

                        Vector3 positionGunBazokaGun = skeletonAnimationBody.transform.TransformPoint(new Vector3(boneBoneBazokaGun.WorldX, boneBoneBazokaGun.WorldY, 0));

                        PlayerController.Instance.OnCreateBullet(positionGunBazokaGun);
                        SoundManager.Instance.OnPlaySFX("bazooka");
                        break;

                    case GameSupport.PLAYER_ARMS.FIRE_GUN:
                        // Each cycle hands the nozzle position to OnBurningMonster instead of
                        // creating a bullet; when ammo runs out it resets and cancels burning.
                        if (GamePlayUIHandle.Instance.OnGetNumberBullet(GameSupport.PLAYER_ARMS.FIRE_GUN) > 0)
                        {
                            Vector3 fireGunPosition;

                            if (skeletonBody.FlipX)
                            {
                                fireGunPosition = transform.TransformPoint(localFireGunLeft);
                            }
                            else
                            {
                                fireGunPosition = transform.TransformPoint(localFireGunRight);
                            }

                            PlayerController.Instance.OnBurningMonster(fireGunPosition);
                        }
                        else
                        {
                            onResetLeg();
                            onResetBody();
                            PlayerController.Instance.OnCancelBurningMonster();
                        }


                        break;
                    case GameSupport.PLAYER_ARMS.THUNDER_GUN:
                        // The thunder gun takes its origin from BoneAttackPositionThunderGun
                        // rather than the shared gun bone.
                        Bone boneBoneThunderGun = skeletonBody.FindBone(BoneAttackPositionThunderGun);

                        Vector3 positionThunderGun = skeletonAnimationBody.transform.TransformPoint(new Vector3(boneBoneThunderGun.WorldX, boneBoneThunderGun.WorldY, 0));

                        PlayerController.Instance.OnDisChargingMonster(positionThunderGun);
                        SoundManager.Instance.OnPlaySFX("thunder_gun");
                        break;

                    case GameSupport.PLAYER_ARMS.NUCLEAR_GUN:
                        // The beam is cast inside onAttackNuclearGun from the same offsets, chosen
                        // again there by the flag passed in.
                        if (skeletonBody.FlipX)
                        {
                            Vector3 spawnPos = transform.TransformPoint(localNuclearGunLeft);

                            onAttackNuclearGun(true);
                        }
                        else
                        {
                            Vector3 spawnPos = transform.TransformPoint(localNuclearGunRight);
                            onAttackNuclearGun(false);
                        }

                        SoundManager.Instance.OnPlaySFX("laser_gun");

                        break;
                }

                // Runs after the arm switch on every onatk, whichever branch ran.
                GamePlayUIHandle.Instance.OnAttack(PlayerController.Instance.playerArms);
                break;
            // onsound and ondie only play a sound effect named in code, not taken from the event.
            case SpineEventOnSound:
                SoundManager.Instance.OnPlaySFX("z_hit1");
                break;
            case SpineEventOnDie:
                SoundManager.Instance.OnPlaySFX("die");
                break;
            // onwin fires during the win animation and starts the monsters' death animations.
            case SpinEventOnWin:
                ListMonsterHandle.Instance.OnPlayAnimationDead();
                break;
        }
    }

    /// <summary>
    /// Runs when a body animation begins, keyed by its name regardless of arm. win locks input and
    /// swaps music; incom sets this object's position to the world origin; each sword combo step
    /// plays the katana sound. onPlayAnimationBody skips SetAnimation for a name already reported
    /// as current, so a repeated request raises no new start here.
    /// </summary>
    private void onStartEventBody(TrackEntry trackEntry)
    {
        switch (trackEntry.Animation.Name)
        {
            case "win":
                GamePlayUIHandle.Instance.OnLockJoyStick();

                SoundManager.Instance.OnStopBGM("bgm_ingame");
                SoundManager.Instance.OnPlaySFX("ig_victory");

                break;
            case "incom":
                transform.position = Vector3.zero;
                break;
            case "hit1":
                SoundManager.Instance.OnPlaySFX("katana");
                break;
            case "hit2":
                SoundManager.Instance.OnPlaySFX("katana");
                break;
            case "hit3":
                SoundManager.Instance.OnPlaySFX("katana");
                break;

        }
    }

    /// <summary>
    /// Runs each time a body animation finishes, and for looping ones at the end of every cycle.
    /// Order matters: a name containing drop starts the take-out animation and nothing else runs;
    /// die ends the game; win reports the result; anything else goes to the current arm's handler
    /// and then OnUnLockControl.
    /// </summary>
    private void onCompleteEventBody(TrackEntry trackEntry)
    {
        // IndexOf("drop") >= 0 matches every name OnDropArm plays, such as drop1 or drop_ak47, and
        // would match any other name containing drop. OnUnLockControl is not called on this path.
        if (trackEntry.Animation.Name.IndexOf("drop") >= 0)
        {
            onUseNewArm();

        }
        else
        {
            // die returns before the arm switch, so control isn't unlocked after defeat.
            if (trackEntry.Animation.Name == "die")
            {
                PlayerController.Instance.OnGameOver();

                SoundManager.Instance.OnStopBGM("bgm_ingame");
                SoundManager.Instance.OnPlaySFX("ig_fail");
                return;
            }

            if (trackEntry.Animation.Name == "win")
            {
                GamePlayUIHandle.Instance.OnGameWin(GameAnalys.Instance.rank);

                //goi win
                PlayerController.Instance.OnGameWin();

                // Random.Range with int bounds excludes the upper bound, giving 0 to 99; <= 50
                // accepts 51 of those 100 values, so the ad request runs on about 51% of wins.
                int random = Random.Range(0, 100);
                if (random <= 50)
                {
                    // FindObjectOfType searches the loaded scene on each win and returns null when
                    // it finds no SDKManager, so the scene has to contain one.
                    FindObjectOfType<SDKManager>().ShowAdvertising(ShowAdvertisingCode._CHAPING, EventTypeCode._eventCodeIndex, "游戏胜利失败弹出广告", EventTypeCodeRewardADSCode.NONE);
                }

                return;
            }

            // Only the current arm's handler sees the name, so an arm-specific name such as
            // use_bow completing after the arm changed is ignored.
            switch (PlayerController.Instance.playerArms)
            {
                case GameSupport.PLAYER_ARMS.SWORD:
                    onCompleteEventSword(trackEntry);
                    break;
                case GameSupport.PLAYER_ARMS.BOW:
                    onCompleteEventBow(trackEntry);
                    break;
                case GameSupport.PLAYER_ARMS.PISTOL:
                    onCompleteEventPistol(trackEntry);
                    break;
                case GameSupport.PLAYER_ARMS.DUAL_PISTOL:
                    onCompleteEventTwoPistol(trackEntry);
                    break;
                case GameSupport.PLAYER_ARMS.AK47:
                    onCompleteEventAK47(trackEntry);
                    break;
                case GameSupport.PLAYER_ARMS.SHOTGUN:
                    onCompleteEventShotGun(trackEntry);
                    break;
                case GameSupport.PLAYER_ARMS.GATLING_GUN:
                    onCompleteEventGatlingGun(trackEntry);
                    break;
                case GameSupport.PLAYER_ARMS.AWM_GUN:
                    onCompleteEventAwmGun(trackEntry);
                    break;
                case GameSupport.PLAYER_ARMS.BAZOOKA:
                    onCompleteEventBazoka(trackEntry);
                    break;
                case GameSupport.PLAYER_ARMS.FIRE_GUN:
                    onCompleteEventFireGun(trackEntry);
                    break;
                case GameSupport.PLAYER_ARMS.THUNDER_GUN:
                    onCompleteEventThunderGun(trackEntry);
                    break;
                case GameSupport.PLAYER_ARMS.NUCLEAR_GUN:
                    onCompleEventNuclearGun(trackEntry);
                    break;
            }

            // Unlocks control after every other completion, including each cycle of a looping
            // attack.
            GamePlayUIHandle.Instance.OnUnLockControl();
        }
    }

    /// <summary>
    /// use_awp completing confirms the new arm with the current facing; atk_awp returns to idle and
    /// clears both attack flags.
    /// </summary>
    private void onCompleteEventAwmGun(TrackEntry trackEntry)
    {
        switch (trackEntry.Animation.Name)
        {
            case "use_awp":
                PlayerController.Instance.OnUseNewArmSuccess(skeletonBody.FlipX);
                break;

            case "atk_awp":

                onResetLeg();
                onResetBody();
                PlayerController.Instance.isAttackLeft = false;
                PlayerController.Instance.isAttackRight = false;
                break;
        }
    }

    /// <summary>
    /// The take-out name is spelled use_shortgun both here and in onUseNewArm; the two must match
    /// for the swap to complete.
    /// </summary>
    private void onCompleteEventShotGun(TrackEntry trackEntry)
    {
        switch (trackEntry.Animation.Name)
        {
            case "use_shortgun":
                PlayerController.Instance.OnUseNewArmSuccess(skeletonBody.FlipX);
                break;

            case "atk_shotgun":
                onResetLeg();
                onResetBody();
                PlayerController.Instance.isAttackLeft = false;
                PlayerController.Instance.isAttackRight = false;
                break;
        }
    }

    /// <summary>
    /// Same pattern as the shotgun: confirm the swap, or return to idle after the single shot.
    /// </summary>
    private void onCompleteEventBazoka(TrackEntry trackEntry)
    {
        switch (trackEntry.Animation.Name)
        {
            case "use_bazoka":
                PlayerController.Instance.OnUseNewArmSuccess(skeletonBody.FlipX);
                break;

            case "atk_bazoka":
                onResetLeg();
                onResetBody();
                PlayerController.Instance.isAttackLeft = false;
                PlayerController.Instance.isAttackRight = false;
                break;
        }
    }

    /// <summary>
    /// Each completed cycle of atk_laser resets to idle and clears the flags, so the beam stops
    /// after one cycle unless the attack state is requested again.
    /// </summary>
    private void onCompleEventNuclearGun(TrackEntry trackEntry)
    {
        switch (trackEntry.Animation.Name)
        {
            case "use_laser":
                PlayerController.Instance.OnUseNewArmSuccess(skeletonBody.FlipX);
                break;

            case "atk_laser":
                onResetLeg();
                onResetBody();
                PlayerController.Instance.isAttackLeft = false;
                PlayerController.Instance.isAttackRight = false;
                break;
        }
    }

    /// <summary>
    /// Alternates atk_2pistol_down and atk_2pistol_up while attack input was counted during the
    /// last cycle. Each switch zeroes both counters, so another cycle needs new input. Example:
    /// countAttackLeft is 3 when down completes, so counters become 0 and up plays; if nothing
    /// raises them before up completes, the player returns to idle.
    /// </summary>
    private void onCompleteEventTwoPistol(TrackEntry trackEntry)
    {
        switch (trackEntry.Animation.Name)
        {
            case "use_2pistol":
                PlayerController.Instance.OnUseNewArmSuccess(skeletonBody.FlipX);
                break;
            case "atk_2pistol_down":
                if (PlayerController.Instance.countAttackLeft > 0 || PlayerController.Instance.countAttackRight > 0)
                {
                    PlayerController.Instance.countAttackLeft = 0;
                    PlayerController.Instance.countAttackRight = 0;

                    // Uses the default loop of true.
                    onPlayAnimationBody("atk_2pistol_up", skeletonBody.FlipX);
                }
                else
                {
                    onResetLeg();
                    onResetBody();
                    PlayerController.Instance.isAttackLeft = false;
                    PlayerController.Instance.isAttackRight = false;

                }
                break;
            case "atk_2pistol_up":
                if (PlayerController.Instance.countAttackLeft > 0 || PlayerController.Instance.countAttackRight > 0)
                {
                    PlayerController.Instance.countAttackLeft = 0;
                    PlayerController.Instance.countAttackRight = 0;

                    onPlayAnimationBody("atk_2pistol_down", skeletonBody.FlipX, true);
                }
                else
                {
                    onResetLeg();
                    onResetBody();
                    PlayerController.Instance.isAttackLeft = false;
                    PlayerController.Instance.isAttackRight = false;

                }

                break;
        }
    }

    /// <summary>
    /// Keeps the gatling looping while isAttacking; once it is false, the resets return to idle,
    /// and onResetBody clears the flag for the side of its attack state.
    /// </summary>
    private void onCompleteEventGatlingGun(TrackEntry trackEntry)
    {
        switch (trackEntry.Animation.Name)
        {
            case "use_gatling":
                PlayerController.Instance.OnUseNewArmSuccess(skeletonBody.FlipX);
                break;
            case "atk_gatling":
                if (!PlayerController.Instance.isAttacking)
                {
                    onResetLeg();
                    onResetBody();
                }
                break;
        }
    }

    /// <summary>
    /// The single-play thunder attack ends with idle, cleared flags and the discharge cancelled.
    /// </summary>
    private void onCompleteEventThunderGun(TrackEntry trackEntry)
    {
        switch (trackEntry.Animation.Name)
        {
            case "use_thundergun":
                PlayerController.Instance.OnUseNewArmSuccess(skeletonBody.FlipX);
                break;
            case "atk_thundergun":
                onResetLeg();
                onResetBody();
                PlayerController.Instance.isAttackLeft = false;
                PlayerController.Instance.isAttackRight = false;
                PlayerController.Instance.OnCancelDisChargingMonster();

                break;
        }
    }

    /// <summary>
    /// The fire gun stops only when isAttacking is false, also cancelling burning; while attacking,
    /// the loop continues and ammo is checked by onatk.
    /// </summary>
    private void onCompleteEventFireGun(TrackEntry trackEntry)
    {
        switch (trackEntry.Animation.Name)
        {
            case "use_firegun":
                PlayerController.Instance.OnUseNewArmSuccess(skeletonBody.FlipX);
                break;
            case "atk_firegun":
                if (!PlayerController.Instance.isAttacking)
                {
                    onResetLeg();
                    onResetBody();
                    PlayerController.Instance.OnCancelBurningMonster();
                    PlayerController.Instance.isAttackLeft = false;
                    PlayerController.Instance.isAttackLeft = false;
                }

                break;
        }
    }

    /// <summary>
    /// Returns to idle when input ends or, while input is still held, once AK47 ammo is zero or
    /// below; otherwise the loop just continues.
    /// </summary>
    private void onCompleteEventAK47(TrackEntry trackEntry)
    {
        switch (trackEntry.Animation.Name)
        {
            case "use_ak47":
                PlayerController.Instance.OnUseNewArmSuccess(skeletonBody.FlipX);
                break;
            case "atk_ak47":
                if (!PlayerController.Instance.isAttacking)
                {
                    onResetLeg();
                    onResetBody();
                    PlayerController.Instance.isAttackLeft = false;
                    PlayerController.Instance.isAttackLeft = false;
                }
                else
                {
                    if (GamePlayUIHandle.Instance.OnGetNumberBullet(GameSupport.PLAYER_ARMS.AK47) <= 0)
                    {
                        onResetLeg();
                        onResetBody();
                        PlayerController.Instance.isAttackLeft = false;
                        PlayerController.Instance.isAttackLeft = false;
                    }
                }

                break;
        }
    }

    /// <summary>
    /// use_bow confirms the swap; atk_bow, which plays once, returns to idle.
    /// </summary>
    private void onCompleteEventBow(TrackEntry trackEntry)
    {
        switch (trackEntry.Animation.Name)
        {
            case "use_bow":
                PlayerController.Instance.OnUseNewArmSuccess(skeletonBody.FlipX);
                break;
            case "atk_bow":
                onResetLeg();
                onResetBody();
                PlayerController.Instance.isAttackLeft = false;
                PlayerController.Instance.isAttackRight = false;
                break;
        }
    }

    /// <summary>
    /// Drives the three-step sword combo from the attack counters. hit1 moves on to hit2 when
    /// either counter is above 0, hit2 to hit3 when either is above 1, and hit3 always ends.
    /// Example: countAttackRight 2 with body state ATTACK_RIGHT plays hit1, hit2, hit3 unflipped,
    /// then idle; with 1 the combo ends after hit2. The counters aren't changed here.
    /// </summary>
    private void onCompleteEventSword(TrackEntry trackEntry)
    {
        switch (trackEntry.Animation.Name)
        {
            case "hit1":
                if (PlayerController.Instance.countAttackLeft > 0 || PlayerController.Instance.countAttackRight > 0)
                {
                    // Direction comes from playerBodyState; if it isn't an attack state, no step
                    // plays and nothing resets.
                    if (PlayerController.Instance.playerBodyState == GameSupport.PLAYER_BODY_STATE.ATTACK_LEFT)
                    {
                        onPlayAnimationBody("hit2", true, false);
                    }
                    else if (PlayerController.Instance.playerBodyState == GameSupport.PLAYER_BODY_STATE.ATTACK_RIGHT)
                    {
                        onPlayAnimationBody("hit2", false, false);
                    }
                }
                else
                {
                    onResetLeg();
                    onResetBody();
                    PlayerController.Instance.isAttackLeft = false;
                    PlayerController.Instance.isAttackRight = false;
                }
                break;

            case "hit2":
                if (PlayerController.Instance.countAttackLeft > 1 || PlayerController.Instance.countAttackRight > 1)
                {
                    if (PlayerController.Instance.playerBodyState == GameSupport.PLAYER_BODY_STATE.ATTACK_LEFT)
                    {
                        onPlayAnimationBody("hit3", true, false);
                    }
                    else if (PlayerController.Instance.playerBodyState == GameSupport.PLAYER_BODY_STATE.ATTACK_RIGHT)
                    {
                        onPlayAnimationBody("hit3", false, false);
                    }

                }
                else
                {
                    onResetLeg();
                    onResetBody();
                    PlayerController.Instance.isAttackLeft = false;
                    PlayerController.Instance.isAttackRight = false;
                }
                break;

            case "hit3":
                onResetLeg();
                onResetBody();
                PlayerController.Instance.isAttackLeft = false;
                PlayerController.Instance.isAttackRight = false;
                break;

            // The sword's take-out animation is named plain use.
            case "use":
                PlayerController.Instance.OnUseNewArmSuccess(skeletonBody.FlipX);
                break;

            // incom reaches this handler only while the arm is SWORD, since onCompleteEventBody
            // routes by arm. Both states are set to right-facing idle before the resets so those
            // pick the right-side idle animations, then OnStartGame is called.
            case "incom":
                PlayerController.Instance.playerLegState = GameSupport.PLAYER_LEG_STATE.IDE_RIGHT;
                PlayerController.Instance.playerBodyState = GameSupport.PLAYER_BODY_STATE.IDE_RIGHT;
                onResetLeg();
                onResetBody();
                PlayerController.Instance.isAttackLeft = false;
                PlayerController.Instance.isAttackRight = false;
                PlayerController.Instance.OnStartGame();
                break;
        }
    }

    /// <summary>
    /// atk1 keeps looping while input arrived during the last cycle, zeroing the counters so the
    /// next cycle needs fresh input; no SetAnimation is needed because the loop carries on by
    /// itself.
    /// </summary>
    private void onCompleteEventPistol(TrackEntry trackEntry)
    {
        switch (trackEntry.Animation.Name)
        {
            case "use1":
                PlayerController.Instance.OnUseNewArmSuccess(skeletonBody.FlipX);
                break;

            case "atk1":
                if (PlayerController.Instance.countAttackLeft > 0 || PlayerController.Instance.countAttackRight > 0)
                {
                    PlayerController.Instance.countAttackLeft = 0;
                    PlayerController.Instance.countAttackRight = 0;
                }
                else
                {
                    onResetLeg();
                    onResetBody();
                    PlayerController.Instance.isAttackLeft = false;
                    PlayerController.Instance.isAttackRight = false;
                }
                break;
        }
    }

    /// <summary>
    /// Only footstep is handled, and the sound effect played shares the event's name.
    /// </summary>
    private void onHandleEventLeg(TrackEntry trackEntry, Spine.Event evt)
    {
        string evtName = evt.Data.Name;

        switch (evtName)
        {
            case SpineEventFootStep:
                SoundManager.Instance.OnPlaySFX(SpineEventFootStep);
                break;
        }
    }

    /// <summary>
    /// Mirrors the sword combo on the legs with the same counter thresholds, using playerLegState
    /// for direction and resetting only the legs when it ends. Body and legs decide separately,
    /// each reading the counters when its own animation completes.
    /// </summary>
    private void onCompleteEventLeg(TrackEntry trackEntry)
    {
        switch (trackEntry.Animation.Name)
        {
            case "hit1":


                if (PlayerController.Instance.countAttackLeft > 0 || PlayerController.Instance.countAttackRight > 0)
                {
                    if (PlayerController.Instance.playerLegState == GameSupport.PLAYER_LEG_STATE.ATTACK_LEFT)
                    {
                        onPlayAnimationLeg("hit2", true, false);
                    }
                    else if (PlayerController.Instance.playerLegState == GameSupport.PLAYER_LEG_STATE.ATTACK_RIGHT)
                    {
                        onPlayAnimationLeg("hit2", false, false);
                    }
                }
                else
                {
                    onResetLeg();
                }
                break;

            case "hit2":
                if (PlayerController.Instance.countAttackLeft > 1 || PlayerController.Instance.countAttackRight > 1)
                {
                    if (PlayerController.Instance.playerLegState == GameSupport.PLAYER_LEG_STATE.ATTACK_LEFT)
                    {
                        onPlayAnimationLeg("hit3", true, false);
                    }
                    else if (PlayerController.Instance.playerLegState == GameSupport.PLAYER_LEG_STATE.ATTACK_RIGHT)
                    {
                        onPlayAnimationLeg("hit3", false, false);
                    }

                }
                else
                {
                    onResetLeg();
                }
                break;

            case "hit3":
                onResetLeg();
                break;
        }

    }

    /// <summary>
    /// Fires an instant beam: a 2D raycast of up to 1000 units from the facing offset along world
    /// left or right, against layerCast. Each hit whose object's X lies strictly between minCameraX
    /// and maxCameraX takes the laser's damage, as a MonsterHandle if it has one, else as a
    /// BossHandle; other hits are ignored. Example: bounds -8 and 8 with a monster at X 9 means it
    /// is skipped though the ray reaches it.
    /// </summary>
    private void onAttackNuclearGun(bool isLeft)
    {
        // Damage is looked up once per beam, before any hit is processed.
        ModelBullet modelBullet = GameManager.Instance.OnGetModelBullet(GameSupport.PLAYER_ARMS.NUCLEAR_GUN);

        if (isLeft)
        {
            var ray = new Ray2D((Vector2)transform.TransformPoint(localNuclearGunLeft), Vector2.left);
            // DrawRay only draws in the editor's Scene view and has no effect on hits.
            Debug.DrawRay(ray.origin, ray.direction * 1000, Color.red);


            // RaycastAll returns every collider on the line, so one beam can hit several targets;
            // an empty array skips the loop.
            RaycastHit2D[] hits = Physics2D.RaycastAll(ray.origin, Vector2.left, 1000, layerCast);

            if (hits.Length > 0)
            {
                for (int i = 0; i < hits.Length; i++)
                {
                    if (hits[i].collider != null)
                    {
                        // Both camera bounds are strict comparisons, so a target exactly on a
                        // bound is not hit.
                        if (hits[i].transform.position.x < CameraHandle.Instance.maxCameraX)
                        {
                            if (hits[i].transform.position.x > CameraHandle.Instance.minCameraX)
                            {
                                MonsterHandle monsterHandle = hits[i].transform.GetComponent<MonsterHandle>();

                                if (monsterHandle != null)
                                {
                                    monsterHandle.OnHitNuclearGun(modelBullet.damage, false);
                                }
                                else
                                {
                                    BossHandle bossHandle = hits[i].transform.GetComponent<BossHandle>();

                                    if (bossHandle != null)
                                    {
                                        bossHandle.OnHitNuclearGun(modelBullet.damage, false);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Right-facing beam starts at localNuclearGunRight and travels along Vector2.right;
            // the rest matches the left branch.
            var ray = new Ray2D((Vector2)transform.TransformPoint(localNuclearGunRight), Vector2.right);
            Debug.DrawRay(ray.origin, ray.direction * 1000, Color.red);

            RaycastHit2D[] hits = Physics2D.RaycastAll(ray.origin, Vector2.right, 1000, layerCast);

            if (hits.Length > 0)
            {
                for (int i = 0; i < hits.Length; i++)
                {
                    if (hits[i].collider != null)
                    {
                        if (hits[i].transform.position.x < CameraHandle.Instance.maxCameraX)
                        {
                            if (hits[i].transform.position.x > CameraHandle.Instance.minCameraX)
                            {
                                MonsterHandle monsterHandle = hits[i].transform.GetComponent<MonsterHandle>();

                                if (monsterHandle != null)
                                {
                                    // The rightward beam passes true as the extra argument; the
                                    // leftward beam passes false.
                                    monsterHandle.OnHitNuclearGun(modelBullet.damage, true);
                                }
                                else
                                {
                                    BossHandle bossHandle = hits[i].transform.GetComponent<BossHandle>();

                                    if (bossHandle != null)
                                    {
                                        bossHandle.OnHitNuclearGun(modelBullet.damage, true);
                                    }
                                }

                            }
                        }

                    }
                }
            }
        }
    }

    /// <summary>
    /// Plays the take-out animation of the current arm once, with the current facing; its
    /// completion in that arm's handler calls OnUseNewArmSuccess. Names here must equal the case
    /// labels there, such as use1 for the pistol and use for the sword.
    /// </summary>
    private void onUseNewArm()
    {
        switch (PlayerController.Instance.playerArms)
        {
            case GameSupport.PLAYER_ARMS.SWORD:
                onPlayAnimationBody("use", skeletonBody.FlipX, false);
                break;
            case GameSupport.PLAYER_ARMS.BOW:
                onPlayAnimationBody("use_bow", skeletonBody.FlipX, false);
                break;
            case GameSupport.PLAYER_ARMS.PISTOL:
                onPlayAnimationBody("use1", skeletonBody.FlipX, false);
                break;
            case GameSupport.PLAYER_ARMS.DUAL_PISTOL:
                onPlayAnimationBody("use_2pistol", skeletonBody.FlipX, false);
                break;
            case GameSupport.PLAYER_ARMS.AK47:
                onPlayAnimationBody("use_ak47", skeletonBody.FlipX, false);
                break;
            case GameSupport.PLAYER_ARMS.SHOTGUN:
                onPlayAnimationBody("use_shortgun", skeletonBody.FlipX, false);
                break;
            case GameSupport.PLAYER_ARMS.GATLING_GUN:
                onPlayAnimationBody("use_gatling", skeletonBody.FlipX, false);
                break;
            case GameSupport.PLAYER_ARMS.AWM_GUN:
                onPlayAnimationBody("use_awp", skeletonBody.FlipX, false);
                break;
            case GameSupport.PLAYER_ARMS.BAZOOKA:
                onPlayAnimationBody("use_bazoka", skeletonBody.FlipX, false);
                break;
            case GameSupport.PLAYER_ARMS.FIRE_GUN:
                onPlayAnimationBody("use_firegun", skeletonBody.FlipX, false);
                break;
            case GameSupport.PLAYER_ARMS.THUNDER_GUN:
                onPlayAnimationBody("use_thundergun", skeletonBody.FlipX, false);
                break;
            case GameSupport.PLAYER_ARMS.NUCLEAR_GUN:
                onPlayAnimationBody("use_laser", skeletonBody.FlipX, false);
                break;
        }
    }

    /// <summary>
    /// Ends any body attack and picks an idle body state from the legs, then plays it. ATTACK_LEFT
    /// clears the left counter and flag; ATTACK_RIGHT clears the right ones and sets IDE_RIGHT. A
    /// run or idle leg state then picks the side: RUN_LEFT or IDE_LEFT gives IDE_LEFT, RUN_RIGHT or
    /// IDE_RIGHT gives IDE_RIGHT. Call onResetLeg first so the leg state is current.
    /// </summary>
    private void onResetBody()
    {
        switch (PlayerController.Instance.playerBodyState)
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

        if (PlayerController.Instance.playerLegState == GameSupport.PLAYER_LEG_STATE.RUN_LEFT ||
           PlayerController.Instance.playerLegState == GameSupport.PLAYER_LEG_STATE.IDE_LEFT)
        {
            PlayerController.Instance.playerBodyState = GameSupport.PLAYER_BODY_STATE.IDE_LEFT;
        }
        else if (PlayerController.Instance.playerLegState == GameSupport.PLAYER_LEG_STATE.RUN_RIGHT
            || PlayerController.Instance.playerLegState == GameSupport.PLAYER_LEG_STATE.IDE_RIGHT)
        {
            PlayerController.Instance.playerBodyState = GameSupport.PLAYER_BODY_STATE.IDE_RIGHT;
        }

        // Goes back through OnSetAnimationBody, so the idle name follows the current arm, such as
        // idle_gatling.
        OnSetAnimationBody(PlayerController.Instance.playerBodyState);
    }

    /// <summary>
    /// Chooses a resting leg state. While isAttacking, an attack leg state becomes idle on the same
    /// side and a run state is kept; otherwise the legs idle toward the body's facing. Example: not
    /// attacking with body FlipX true gives IDE_LEFT, so idle plays flipped and looping.
    /// </summary>
    private void onResetLeg()
    {
        if (PlayerController.Instance.isAttacking)
        {
            switch (PlayerController.Instance.playerLegState)
            {
                case GameSupport.PLAYER_LEG_STATE.ATTACK_LEFT:
                    PlayerController.Instance.playerLegState = GameSupport.PLAYER_LEG_STATE.IDE_LEFT;
                    break;
                case GameSupport.PLAYER_LEG_STATE.ATTACK_RIGHT:
                    PlayerController.Instance.playerLegState = GameSupport.PLAYER_LEG_STATE.IDE_RIGHT;
                    break;
            }

            OnSetAnimationLeg(PlayerController.Instance.playerLegState);
        }
        else
        {
            if (skeletonAnimationBody.Skeleton.FlipX)
            {
                PlayerController.Instance.playerLegState = GameSupport.PLAYER_LEG_STATE.IDE_LEFT;
            }
            else
            {
                PlayerController.Instance.playerLegState = GameSupport.PLAYER_LEG_STATE.IDE_RIGHT;
            }

            OnSetAnimationLeg(PlayerController.Instance.playerLegState);
        }
    }

    /// <summary>
    /// Sole body SetAnimation call. A name already reported by skeletonAnimationBody.AnimationName
    /// isn't restarted, so re-requesting a running loop keeps its timing; a new name first snaps
    /// bones to the setup pose and clears tracks so no pose from the old animation carries over,
    /// then plays on track 0. Facing is applied in both cases.
    /// </summary>
    private void onPlayAnimationBody(string animationName, bool FlipX, bool loop = true)
    {
        if (skeletonAnimationBody.AnimationName != animationName)
        {
            skeletonAnimationBody.Skeleton.SetToSetupPose();
            animationStateBody.ClearTracks();
            animationStateBody.SetAnimation(0, animationName, loop);
        }

        skeletonBody.FlipX = FlipX;
    }

    /// <summary>
    /// Leg counterpart without the setup-pose reset or track clearing, so the new animation starts
    /// from the current pose; FlipX is written only when it differs.
    /// </summary>
    private void onPlayAnimationLeg(string animationName, bool FlipX, bool loop = true)
    {
        if (skeletonAnimationLeg.AnimationName != animationName)
        {
            animationStateLeg.SetAnimation(0, animationName, loop);
        }

        if (skeletonLeg.FlipX != FlipX)
        {
            skeletonLeg.FlipX = FlipX;
        }
    }
}
