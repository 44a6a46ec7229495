using GameSupport;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Stickman preview in the menus (equip panel, map). It plays the player's Spine clips by the same
/// names as PlayerAnimation: a weapon swap is the old weapon's drop clip, the new weapon's use clip,
/// then its idle loop. The stat previews play one clip and go back to the idle of the weapon held:
/// strength the weapon's attack, speed "run", HP "win".
/// </summary>
public class PlayerUIAnimation : MonoBehaviour
{
    public SkeletonGraphic skeletonGraphic;

    /// <summary>
    /// Weapon the preview holds; the stat previews return to its idle.
    /// </summary>
    PLAYER_ARMS currentArm = PLAYER_ARMS.SWORD;

    /// <summary>
    /// Callers pass the weapon held so far first and the new one second. With no previous weapon, or
    /// the same one, the drop clip is skipped.
    /// </summary>
    public void OnUseNewArm(PLAYER_ARMS oldArm, PLAYER_ARMS newArm)
    {
        if (newArm == PLAYER_ARMS.NONE)
            return;

        if (oldArm != PLAYER_ARMS.NONE && oldArm != newArm)
        {
            skeletonGraphic.AnimationState.SetAnimation(0, onGetDropName(oldArm), false);
            skeletonGraphic.AnimationState.AddAnimation(0, onGetUseName(newArm), false, 0);
        }
        else
        {
            skeletonGraphic.AnimationState.SetAnimation(0, onGetUseName(newArm), false);
        }
        skeletonGraphic.AnimationState.AddAnimation(0, onGetIdleName(newArm), true, 0);
        currentArm = newArm;
    }

    /// <summary>
    /// One attack with the weapon, then its idle loop. NONE means the weapon held.
    /// </summary>
    public void OnPlayAnimation(PLAYER_ARMS arm)
    {
        if (arm == PLAYER_ARMS.NONE)
            arm = currentArm;
        currentArm = arm;
        onPlayOnce(onGetAttackName(arm));
    }

    public void OnPlayAnimationStrong()
    {
        onPlayOnce(onGetAttackName(currentArm));
    }

    public void OnPlayAnimationSpeed()
    {
        onPlayOnce("run");
    }

    public void OnPlayAnimationHP()
    {
        onPlayOnce("win");
    }

    private void onPlayOnce(string animationName)
    {
        skeletonGraphic.AnimationState.SetAnimation(0, animationName, false);
        skeletonGraphic.AnimationState.AddAnimation(0, onGetIdleName(currentArm), true, 0);
    }

    private string onGetIdleName(PLAYER_ARMS arm)
    {
        switch (arm)
        {
            case PLAYER_ARMS.BOW: return "idle_bow";
            case PLAYER_ARMS.PISTOL: return "idle1";
            case PLAYER_ARMS.DUAL_PISTOL: return "idle_2pistol";
            case PLAYER_ARMS.AK47: return "idle_ak47";
            case PLAYER_ARMS.SHOTGUN: return "idle_shotgun";
            case PLAYER_ARMS.GATLING_GUN: return "idle_gatling";
            case PLAYER_ARMS.AWM_GUN: return "idle_awp";
            case PLAYER_ARMS.BAZOOKA: return "idle_bazoka";
            case PLAYER_ARMS.FIRE_GUN: return "idle_firegun";
            case PLAYER_ARMS.THUNDER_GUN: return "idle_thundergun";
            case PLAYER_ARMS.NUCLEAR_GUN: return "idle_laser";
            default: return "idle";
        }
    }

    /// <summary>
    /// "use_shortgun" is the shotgun clip's name as PlayerAnimation plays it.
    /// </summary>
    private string onGetUseName(PLAYER_ARMS arm)
    {
        switch (arm)
        {
            case PLAYER_ARMS.BOW: return "use_bow";
            case PLAYER_ARMS.PISTOL: return "use1";
            case PLAYER_ARMS.DUAL_PISTOL: return "use_2pistol";
            case PLAYER_ARMS.AK47: return "use_ak47";
            case PLAYER_ARMS.SHOTGUN: return "use_shortgun";
            case PLAYER_ARMS.GATLING_GUN: return "use_gatling";
            case PLAYER_ARMS.AWM_GUN: return "use_awp";
            case PLAYER_ARMS.BAZOOKA: return "use_bazoka";
            case PLAYER_ARMS.FIRE_GUN: return "use_firegun";
            case PLAYER_ARMS.THUNDER_GUN: return "use_thundergun";
            case PLAYER_ARMS.NUCLEAR_GUN: return "use_laser";
            default: return "use";
        }
    }

    private string onGetDropName(PLAYER_ARMS arm)
    {
        switch (arm)
        {
            case PLAYER_ARMS.BOW: return "drop_bow";
            case PLAYER_ARMS.PISTOL: return "drop1";
            case PLAYER_ARMS.DUAL_PISTOL: return "drop_2pistol";
            case PLAYER_ARMS.AK47: return "drop_ak47";
            case PLAYER_ARMS.SHOTGUN: return "drop_shotgun";
            case PLAYER_ARMS.GATLING_GUN: return "drop_gatling";
            case PLAYER_ARMS.AWM_GUN: return "drop_awp";
            case PLAYER_ARMS.BAZOOKA: return "drop_bazoka";
            case PLAYER_ARMS.FIRE_GUN: return "drop_firegun";
            case PLAYER_ARMS.THUNDER_GUN: return "drop_thundergun";
            case PLAYER_ARMS.NUCLEAR_GUN: return "drop_laser";
            default: return "drop";
        }
    }

    /// <summary>
    /// The sword's attack is "hit1"; the dual pistols use their downward shot.
    /// </summary>
    private string onGetAttackName(PLAYER_ARMS arm)
    {
        switch (arm)
        {
            case PLAYER_ARMS.BOW: return "atk_bow";
            case PLAYER_ARMS.PISTOL: return "atk1";
            case PLAYER_ARMS.DUAL_PISTOL: return "atk_2pistol_down";
            case PLAYER_ARMS.AK47: return "atk_ak47";
            case PLAYER_ARMS.SHOTGUN: return "atk_shotgun";
            case PLAYER_ARMS.GATLING_GUN: return "atk_gatling";
            case PLAYER_ARMS.AWM_GUN: return "atk_awp";
            case PLAYER_ARMS.BAZOOKA: return "atk_bazoka";
            case PLAYER_ARMS.FIRE_GUN: return "atk_firegun";
            case PLAYER_ARMS.THUNDER_GUN: return "atk_thundergun";
            case PLAYER_ARMS.NUCLEAR_GUN: return "atk_laser";
            default: return "hit1";
        }
    }
}
