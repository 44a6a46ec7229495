/*
 * Drives one boss enemy with a Spine skeleton: a per-frame state machine walks it toward a target,
 * attacks or casts a bat-summoning skill, and flees off screen when the game is won. Update picks
 * the behaviour by game state and ticks the skill cooldown. onCheckMonsterState moves or waits by
 * bossState, and onCheckTargetPosition decides between skill, attack and turning around. Spine
 * start, event and complete callbacks move the boss to its next state. Every state change goes
 * through onSetMonsterAnimation, which stores bossState and plays the matching clip, so bossState
 * and the playing animation stay in step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossMoriaController : BossHandle
{
    /// <summary>
    /// Shared by all instances and built on the first complete callback; maps animation names to
    /// the case numbers used in onCompleteEvent's switch.
    /// </summary>
    private static Dictionary<string, int> animationCompleteMap;

    public BossMoriaController()
    {
    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Puts the skeleton back on the run clip so a reused boss does not start on whatever clip
        // it was disabled in.
        this.skeletonAnimation.AnimationName = "run";
    }

    protected override void Start()
    {
        base.Start();
    }

    private void Update()
    {
        // Only PLAYING, GAMEOVER and WIN do anything here; in any other game state only the skill
        // cooldown below advances.
        GameSupport.GAME_STATE gameState = GameManager.Instance.gameState;
        if (gameState != GameSupport.GAME_STATE.PLAYING)
        {
            if (gameState == GameSupport.GAME_STATE.GAMEOVER)
            {
                // On game over a walking boss stops and idles facing the same way; bosses in other
                // states are left as they are.
                if (this.bossState == GameSupport.BOSS_STATE.WALK_LEFT)
                {
                    this.onSetMonsterAnimation(GameSupport.BOSS_STATE.IDLE_LEFT, true);
                }
                else if (this.bossState == GameSupport.BOSS_STATE.WALK_RIGHT)
                {
                    this.onSetMonsterAnimation(GameSupport.BOSS_STATE.IDLE_RIGHT, true);
                }
            }
            else if (gameState == GameSupport.GAME_STATE.WIN)
            {
                // After a win the state machine keeps running, except while the boss is still
                // appearing or is in a fire or thunder death.
                if (this.bossState == GameSupport.BOSS_STATE.APPEAR_LEFT || this.bossState == GameSupport.BOSS_STATE.APPEAR_RIGHT || this.bossState == GameSupport.BOSS_STATE.DEAD_FIRE || this.bossState == GameSupport.BOSS_STATE.DEAD_THUNDER)
                {
                    return;
                }
                this.onBurningMonster();
                this.onCheckMonsterState();
            }
        }
        else
        {
            // The flag skips the normal chase logic but still allows the scripted run below.
            if (!this.isRunForYourLife)
            {
                this.onBurningMonster();
                this.onCheckMonsterState();
            }
            // Scripted escape at three times walk speed. With isRunToRight set the boss moves left
            // until x reaches leftHorizontalPos, otherwise right until rightHorizontalPos. At the
            // edge it plays quit1 once, and that clip's completion ends the level.
            if (this.isRunning)
            {
                if (this.isRunToRight)
                {
                    this.onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_LEFT, true);
                    base.transform.Translate(Vector3.left * this.speedMove * Time.deltaTime * 3f);
                    if (base.transform.position.x <= this.leftHorizontalPos)
                    {
                        this.isRunning = false;
                        this.onSetMonsterAnimation(GameSupport.BOSS_STATE.QUIT1_RIGHT, false);
                    }
                }
                else
                {
                    this.onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_RIGHT, true);
                    base.transform.Translate(Vector3.right * this.speedMove * Time.deltaTime * 3f);
                    if (base.transform.position.x >= this.rightHorizontalPos)
                    {
                        this.isRunning = false;
                        this.onSetMonsterAnimation(GameSupport.BOSS_STATE.QUIT1_LEFT, false);
                    }
                }
            }
        }
        // Runs in every game state: once the skill is spent, time builds up until skillCooldown,
        // then the skill is ready again. For example, a 6 s cooldown at 60 fps becomes ready after
        // about 360 frames.
        if (!this.canUsingSkill)
        {
            this.coolDown += Time.deltaTime;
            if (this.coolDown >= this.modelMonster.skillCoolDown)
            {
                this.coolDown = 0f;
                this.canUsingSkill = true;
            }
        }
    }

    public override void OnHit(int hp, bool fromRight, GameSupport.PLAYER_ARMS arm)
    {
        base.OnHit(hp, fromRight, arm);
    }

    public override void OnSetData(BossModel model, UnityEngine.Vector3 startPos, Transform _target)
    {
        base.OnSetData(model, startPos, _target);
    }

    /// <summary>
    /// Picks the next state when a non-looping clip ends, looked up by clip name. Names missing
    /// from the map are ignored. Nothing happens until modelMonster is set.
    /// </summary>
    protected override void onCompleteEvent(Spine.TrackEntry trackEntry)
    {
        if (this.modelMonster == null)
        {
            return;
        }
        string name = trackEntry.Animation.Name;
        if (name != null)
        {
            if (BossMoriaController.animationCompleteMap == null)
            {
                BossMoriaController.animationCompleteMap = new Dictionary<string, int>(10)
                {
                    { "atk", 0 },
                    { "hit", 1 },
                    { "hit_thunder", 2 },
                    { "die", 3 },
                    { "die_thunder", 4 },
                    { "die_fire", 5 },
                    { "skill", 6 },
                    { "income", 7 },
                    { "quit", 8 },
                    { "quit1", 9 }
                };
            }
            int animationIndex;
            if (BossMoriaController.animationCompleteMap.TryGetValue(name, out animationIndex))
            {
                switch (animationIndex)
                {
                    // Attack finished: go back to idle facing the side it attacked, and turn the
                    // collider back on after onSetMonsterAnimation turned it off for the attack.
                    case 0:
                        {
                            if (this.bossState == GameSupport.BOSS_STATE.ATTACK_LEFT)
                            {
                                this.onSetMonsterAnimation(GameSupport.BOSS_STATE.IDLE_LEFT, true);
                            }
                            else if (this.bossState == GameSupport.BOSS_STATE.ATTACK_RIGHT)
                            {
                                this.onSetMonsterAnimation(GameSupport.BOSS_STATE.IDLE_RIGHT, true);
                            }
                            this.onEnableCollider();
                            break;
                        }
                    // After a hit reaction the boss walks toward the target's side and both timers
                    // restart at their limits. A full timeCountFind lets onCheckTargetPosition
                    // turn the boss at once.
                    case 1:
                        {
                            if (base.transform.position.x <= this.targetTransform.position.x)
                            {
                                this.onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_RIGHT, true);
                            }
                            else
                            {
                                this.onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_LEFT, true);
                            }
                            this.timeCountFind = this.modelMonster.timeBeginFind;
                            this.timeCountAttack = this.modelMonster.timeDelayAttack;
                            break;
                        }
                    case 2:
                        {
                            if (base.transform.position.x <= this.targetTransform.position.x)
                            {
                                this.onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_RIGHT, true);
                            }
                            else
                            {
                                this.onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_LEFT, true);
                            }
                            this.timeCountFind = this.modelMonster.timeBeginFind;
                            this.timeCountAttack = this.modelMonster.timeDelayAttack;
                            break;
                        }
                    // Any of the three death clips ends in onDead.
                    case 3:
                        {
                            this.onDead();
                            break;
                        }
                    case 4:
                        {
                            this.onDead();
                            break;
                        }
                    case 5:
                        {
                            this.onDead();
                            break;
                        }
                    // Skill finished: like the hit case, plus the skill goes back on cooldown and
                    // the collider is turned back on.
                    case 6:
                        {
                            if (base.transform.position.x <= this.targetTransform.position.x)
                            {
                                this.onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_RIGHT, true);
                            }
                            else
                            {
                                this.onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_LEFT, true);
                            }
                            this.timeCountFind = this.modelMonster.timeBeginFind;
                            this.timeCountAttack = this.modelMonster.timeDelayAttack;
                            this.canUsingSkill = false;
                            this.onEnableCollider();
                            break;
                        }
                    // Entry clip finished: start walking toward the target and turn on target
                    // searching.
                    case 7:
                        {
                            if (base.transform.position.x <= this.targetTransform.position.x)
                            {
                                this.onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_RIGHT, true);
                            }
                            else
                            {
                                this.onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_LEFT, true);
                            }
                            this.findTarget = true;
                            break;
                        }
                    // quit only starts the scripted run in Update; quit1 also tells the player the
                    // game is won and deactivates the boss.
                    case 8:
                        {
                            this.isRunning = true;
                            break;
                        }
                    case 9:
                        {
                            this.isRunning = true;
                            PlayerController.Instance.OnSetStateGameWin();
                            base.gameObject.SetActive(false);
                            break;
                        }
                }
            }
        }
    }

    /// <summary>
    /// When a death clip starts, the combo check runs only if HP has really reached zero. The HP
    /// bar is hidden either way.
    /// </summary>
    protected override void onStartEvent(Spine.TrackEntry trackEntry)
    {
        string name = trackEntry.Animation.Name;
        if (name != null)
        {
            if (name == "die")
            {
                if (this.modelMonster.hp.get() <= 0f)
                {
                    ListMonsterHandle.Instance.OnCheckCombo();
                }
                this.onHideHP();
                return;
            }
            if (name == "die_fire")
            {
                if (this.modelMonster.hp.get() <= 0f)
                {
                    ListMonsterHandle.Instance.OnCheckCombo();
                }
                this.onHideHP();
                return;
            }
            if (name == "die_thunder")
            {
                if (this.modelMonster.hp.get() <= 0f)
                {
                    ListMonsterHandle.Instance.OnCheckCombo();
                }
                this.onHideHP();
                return;
            }
        }
    }

    /// <summary>
    /// Handles keyed events inside clips: the attack event deals damage at the moment of the swing,
    /// the dead event drops gold, and "onskill" summons bats.
    /// </summary>
    protected override void onHandleEvent(Spine.TrackEntry trackEntry, Spine.Event evt)
    {
        string name = evt.Data.Name;
        if (name != null)
        {
            if (name == BossHandle.SpineEventAttack)
            {
                this.onCheckAttackTarget();
                SoundManager.Instance.OnPlaySFX("z_atk_melee", 1f);
                return;
            }
            if (name == BossHandle.SpineEventOnDead)
            {
                if (this.modelMonster.hp.get() <= 0f)
                {
                    // The combo flag is passed along so the gold drop can depend on it.
                    this.onSpawGold(ListMonsterHandle.Instance.isCombo);
                }
                return;
            }
            if (name == "onskill")
            {
                // The skill spawns 2 bats, or 3 during wave 2. canUsingSkill is cleared here as
                // well as on the skill's completion, so the cooldown starts counting from the
                // cast.
                if (!ListMonsterHandle.Instance.isWave2)
                {
                    ListMonsterHandle.Instance.OnSpawnMonsterByType(2, GameSupport.MONSTER_TYPE.BAT);
                }
                else
                {
                    ListMonsterHandle.Instance.OnSpawnMonsterByType(3, GameSupport.MONSTER_TYPE.BAT);
                }
                this.canUsingSkill = false;
            }
        }
    }

    /// <summary>
    /// Deals damage of 50 × RageEmpower; a RageEmpower of 1.5 gives 75. A Player target is hit only
    /// if it is within modelMonster.distance and within half of deltaY vertically. Any other target
    /// is passed to EnergyContainerManager with no range check.
    /// </summary>
    private void onCheckAttackTarget()
    {
        // Resetting the find timer stops onCheckTargetPosition from turning the boss during the
        // timeBeginFind window after a swing.
        this.timeCountFind = 0f;
        if (this.targetTransform.tag == "Player")
        {
            float distance = Vector3.Distance(this.targetTransform.position, base.transform.position);
            if (distance < this.modelMonster.distance && Mathf.Abs(base.transform.position.y - this.targetPosition.y) <= this.modelMonster.deltaY / 2f)
            {
                PlayerController.Instance.OnHit(50f * this.RageEmpower);
                return;
            }
        }
        else
        {
            EnergyContainerManager.Instance.OnHit(this.targetTransform, 50f * this.RageEmpower);
        }
    }

    /// <summary>
    /// Runs once per frame from Update, after the base class's own check.
    /// </summary>
    protected override void onCheckMonsterState()
    {
        base.onCheckMonsterState();
        switch (this.bossState)
        {
            // Idle boss: once timeCountAttack passes timeDelayAttack, it looks at the target again
            // and the counter restarts from zero.
            case GameSupport.BOSS_STATE.IDLE_LEFT:
                this.timeCountAttack += Time.deltaTime;
                if (this.timeCountAttack > this.modelMonster.timeDelayAttack)
                {
                    this.onCheckTargetPosition();
                    this.timeCountAttack = 0f;
                    return;
                }
                break;
            case GameSupport.BOSS_STATE.IDLE_RIGHT:
                this.timeCountAttack += Time.deltaTime;
                if (this.timeCountAttack > this.modelMonster.timeDelayAttack)
                {
                    this.onCheckTargetPosition();
                    this.timeCountAttack = 0f;
                    return;
                }
                break;
            // Walking boss: step horizontally, fix its facing, steer vertically and check the
            // target, then advance the find timer used to delay turning.
            case GameSupport.BOSS_STATE.WALK_LEFT:
                this.onMoveLeft();
                this.onReScale();
                this.onFindTarget();
                this.timeCountFind += Time.deltaTime;
                return;
            case GameSupport.BOSS_STATE.WALK_RIGHT:
                this.onMoveRight();
                this.onReScale();
                this.onFindTarget();
                this.timeCountFind += Time.deltaTime;
                return;
            default:
                return;
        }
    }

    /// <summary>
    /// Called when the boss is near targetPosition but not lined up with it. An idle boss starts
    /// walking the way it faces. A walking boss whose find window has run out gets a reset timer.
    /// In every case it then steps vertically toward the target's y.
    /// </summary>
    protected override void onNotFoundTarget()
    {
        if (this.bossState == GameSupport.BOSS_STATE.IDLE_LEFT)
        {
            this.onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_LEFT, true);
        }
        else if (this.bossState == GameSupport.BOSS_STATE.IDLE_RIGHT)
        {
            this.onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_RIGHT, true);
        }
        else if (this.timeCountFind >= this.modelMonster.timeBeginFind)
        {
            this.timeCountFind = 0f;
        }
        if (base.transform.position.y - this.targetPosition.y <= 0f)
        {
            this.onMoveUp();
        }
        else
        {
            this.onMoveDown();
        }
    }

    protected override void onFoundTarget()
    {
        base.onFoundTarget();
    }

    public override void OnRunForYourLife()
    {
        base.OnRunForYourLife();
    }

    /// <summary>
    /// Horizontal step scaled by RageEmpower. It keeps moving while the x gap is larger than
    /// deltaX. Inside that gap it keeps moving only if it is still off by more than deltaY
    /// vertically and the find window has not run out. Otherwise it stands still while
    /// onCheckMonsterPositon runs.
    /// </summary>
    protected override void onMoveRight()
    {
        if (Mathf.Abs(base.transform.position.x - this.targetPosition.x) > this.modelMonster.deltaX)
        {
            base.transform.Translate(Vector3.right * this.speedMove * Time.deltaTime * this.RageEmpower);
        }
        else if (Mathf.Abs(base.transform.position.y - this.targetPosition.y) > this.modelMonster.deltaY && this.timeCountFind < this.modelMonster.timeBeginFind)
        {
            base.transform.Translate(Vector3.right * this.speedMove * Time.deltaTime * this.RageEmpower);
        }
        this.onCheckMonsterPositon();
    }

    protected override void onMoveLeft()
    {
        if (Mathf.Abs(base.transform.position.x - this.targetPosition.x) > this.modelMonster.deltaX)
        {
            base.transform.Translate(Vector3.left * this.speedMove * Time.deltaTime * this.RageEmpower);
        }
        else if (Mathf.Abs(base.transform.position.y - this.targetPosition.y) > this.modelMonster.deltaY && this.timeCountFind < this.modelMonster.timeBeginFind)
        {
            base.transform.Translate(Vector3.left * this.speedMove * Time.deltaTime * this.RageEmpower);
        }
        this.onCheckMonsterPositon();
    }

    /// <summary>
    /// Sets bossState before playing the clip. The second argument of onPlayAnimation is true for
    /// LEFT states, matching FlipX = true in onAppearMonster. States with no case, such as
    /// APPEAR_*, only change bossState.
    /// </summary>
    protected override void onSetMonsterAnimation(GameSupport.BOSS_STATE state, bool loop)
    {
        this.bossState = state;
        switch (state)
        {
            case GameSupport.BOSS_STATE.IDLE_LEFT:
                {
                    this.onPlayAnimation("idle", true, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.IDLE_RIGHT:
                {
                    this.onPlayAnimation("idle", false, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.WALK_LEFT:
                {
                    this.onPlayAnimation("run", true, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.WALK_RIGHT:
                {
                    this.onPlayAnimation("run", false, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.HIT_LEFT:
                {
                    this.onPlayAnimation("hit", true, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.HIT_RIGHT:
                {
                    this.onPlayAnimation("hit", false, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.HIT_LEFT_THUNDER:
                {
                    this.onPlayAnimation("hit_thunder", true, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.HIT_RIGHT_THUNDER:
                {
                    this.onPlayAnimation("hit_thunder", false, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.ATTACK_LEFT:
                {
                    // The collider stays off for the swing and the cast; onCompleteEvent turns it
                    // back on when "atk" or "skill" ends.
                    this.onDisableCollider();
                    this.onPlayAnimation("atk", true, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.ATTACK_RIGHT:
                {
                    this.onDisableCollider();
                    this.onPlayAnimation("atk", false, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.SKILL_LEFT:
                {
                    this.onDisableCollider();
                    this.onPlayAnimation("skill", true, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.SKILL_RIGHT:
                {
                    this.onDisableCollider();
                    this.onPlayAnimation("skill", false, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.DEAD:
                {
                    // Death clips reuse the current FlipX, so the boss dies facing the way it
                    // already faced.
                    this.onPlayAnimation("die", this.skeleton.FlipX, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.DEAD_THUNDER:
                {
                    this.onPlayAnimation("die_thunder", this.skeleton.FlipX, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.DEAD_FIRE:
                {
                    this.onPlayAnimation("die_fire", this.skeleton.FlipX, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.QUIT_LEFT:
                {
                    this.onPlayAnimation("quit", true, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.QUIT_RIGHT:
                {
                    this.onPlayAnimation("quit", false, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.QUIT1_LEFT:
                {
                    this.onPlayAnimation("quit1", true, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.QUIT1_RIGHT:
                {
                    this.onPlayAnimation("quit1", false, loop);
                    break;
                }
        }
    }

    /// <summary>
    /// Steps vertically only when the y gap is larger than deltaY, so small offsets do not make it
    /// jitter. It then always runs the target check.
    /// </summary>
    protected override void onFindTarget()
    {
        if (base.transform.position.y > this.targetPosition.y && Mathf.Abs(base.transform.position.y - this.targetPosition.y) > this.modelMonster.deltaY)
        {
            this.onMoveDown();
        }
        else if (base.transform.position.y < this.targetPosition.y && Mathf.Abs(base.transform.position.y - this.targetPosition.y) > this.modelMonster.deltaY)
        {
            this.onMoveUp();
        }
        this.onCheckTargetPosition();
    }

    /// <summary>
    /// A ready skill takes priority over everything else. Otherwise a boss within distance of the
    /// stored targetPosition refreshes that position from the live transform. It counts as found
    /// only if it is within deltaY/2 vertically and deltaX horizontally. targetPosition is
    /// refreshed only inside that range.
    /// </summary>
    protected override void onCheckTargetPosition()
    {
        if (!this.canUsingSkill)
        {
            if (Vector3.Distance(base.transform.position, this.targetPosition) <= this.modelMonster.distance)
            {
                this.targetPosition = this.targetTransform.position;
                if (Mathf.Abs(base.transform.position.y - this.targetPosition.y) < this.modelMonster.deltaY / 2f && Mathf.Abs(base.transform.position.x - this.targetPosition.x) < this.modelMonster.deltaX)
                {
                    this.onFoundTarget();
                }
                else
                {
                    this.onNotFoundTarget();
                }
                return;
            }
            // Turns toward the stored target position, but while walking away it keeps its
            // direction until timeCountFind reaches timeBeginFind. For example, at x=5 with the
            // target at x=8, walking left with 0.5 s of a 2 s window used, it keeps going left.
            if (base.transform.position.x <= this.targetPosition.x)
            {
                if (this.bossState == GameSupport.BOSS_STATE.WALK_LEFT && this.timeCountFind < this.modelMonster.timeBeginFind)
                {
                    return;
                }
                this.onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_RIGHT, true);
            }
            else if (base.transform.position.x > this.targetPosition.x)
            {
                if (this.bossState == GameSupport.BOSS_STATE.WALK_RIGHT && this.timeCountFind < this.modelMonster.timeBeginFind)
                {
                    return;
                }
                this.onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_LEFT, true);
            }
        }
        else
        {
            this.DoSkill();
        }
    }

    /// <summary>
    /// Faces the live target and plays the skill clip once. The bossState check stops the clip
    /// restarting on every frame before the "onskill" event clears canUsingSkill. When both x
    /// values are equal, nothing happens.
    /// </summary>
    private void DoSkill()
    {
        UnityEngine.Debug.Log("DoSkill()");
        if (base.transform.position.x < this.targetTransform.position.x)
        {
            if (this.bossState != GameSupport.BOSS_STATE.SKILL_RIGHT)
            {
                this.onSetMonsterAnimation(GameSupport.BOSS_STATE.SKILL_RIGHT, false);
            }
        }
        else if (base.transform.position.x > this.targetTransform.position.x && this.bossState != GameSupport.BOSS_STATE.SKILL_LEFT)
        {
            this.onSetMonsterAnimation(GameSupport.BOSS_STATE.SKILL_LEFT, false);
        }
    }

    /// <summary>
    /// Coroutine run on spawn. It captures the target position, waits until the end of the frame,
    /// then turns an APPEAR state into the matching walk with the right flip. Finally it enables
    /// the collider and target searching.
    /// </summary>
    protected override IEnumerator onAppearMonster()
    {
        this.targetPosition = this.targetTransform.position;
        yield return new WaitForEndOfFrame();
        if (this.bossState == GameSupport.BOSS_STATE.APPEAR_LEFT)
        {
            this.skeleton.FlipX = true;
            this.bossState = GameSupport.BOSS_STATE.WALK_LEFT;
            this.onPlayAnimation("run", true, true);
        }
        else if (this.bossState == GameSupport.BOSS_STATE.APPEAR_RIGHT)
        {
            this.skeleton.FlipX = false;
            this.bossState = GameSupport.BOSS_STATE.WALK_RIGHT;
            this.onPlayAnimation("run", false, true);
        }
        this.onEnableCollider();
        this.findTarget = true;
    }
}
