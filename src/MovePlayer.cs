/*
 * Moves the player object inside margins taken from the camera bounds and scales and layers it by
 * height. Start waits until the end of the first frame to read CameraHandle's limits, and lockMove
 * stays true until they are set. Update then moves the player from the joystick axes while the
 * legs are running or while the player sits at a vertical limit. onReScale shrinks the player and
 * lowers its sorting order the higher it stands. OnMoveSword nudges the player during sword
 * attacks, and all movement ends with a clamp to the horizontal and vertical limits.
 */
using UnityEngine;
using System.Collections;
using SampleClassLibrary;

public class MovePlayer : MonoBehaviour
{
    private float maxHorizontal;
    private float maxVertical;
    private float minVertical;

    private float heightPositonY;
    private const int MAX_RENDER = 1000;

    private bool lockMove = true;
    /// <summary>
    /// True when the world Y is at or beyond either vertical limit. Update uses it to keep calling
    /// onMove there even when the legs are not running.
    /// </summary>
    public bool isMinOrMax => transform.position.y <= minVertical || transform.position.y >= maxVertical;

    private IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        // Horizontal limits are symmetric, ±maxHorizontal, taken from the background's maximum X
        // less 1.3. The vertical band is trimmed by 2.8 at the top and 2.5 at the bottom.
        maxHorizontal = CameraHandle.Instance.maxBGPositionX - 1.3f;
        maxVertical = CameraHandle.Instance.maxY - 2.8f;
        minVertical = CameraHandle.Instance.minY + 2.5f;
        heightPositonY = Mathf.Abs(minVertical - maxVertical);

        onReScale();
        // Unlocked only after the bounds exist, so Update never runs onMove against zero limits.
        // OnLockMove and OnUnLockMove toggle the same flag later.
        lockMove = false;
    }

    private void Update()
    {
        if (!lockMove)
        {
            if (GameManager.Instance.gameState == GameSupport.GAME_STATE.PLAYING
                || GameManager.Instance.gameState == GameSupport.GAME_STATE.WIN)
            {
                if (PlayerController.Instance.playerLegState == GameSupport.PLAYER_LEG_STATE.RUN_LEFT
                    || PlayerController.Instance.playerLegState == GameSupport.PLAYER_LEG_STATE.RUN_RIGHT)
                {
                    onMove();
                    onReScale();
                }
                else if (isMinOrMax)
                {
                    Debug.Log("WTF");
                    onMove();
                    onReScale();
                }
            }
        }
    }

    /// <summary>
    /// Shifts the player by 0.15 times the joystick per call, not scaled by frame time. During
    /// ATTACK_LEFT a positive xMove is negated, so the X step always goes left: xMove 0.6 gives
    /// -0.09. ATTACK_RIGHT mirrors this, so xMove -0.6 gives +0.09. Other body states only
    /// re-clamp.
    /// </summary>
    public void OnMoveSword()
    {
        switch (PlayerController.Instance.playerBodyState)
        {
            case GameSupport.PLAYER_BODY_STATE.ATTACK_LEFT:
                if (GamePlayUIHandle.Instance.xMove > 0)
                {
                    var posNextInverse = new Vector3(
                        transform.localPosition.x + (0.15f * -GamePlayUIHandle.Instance.xMove),
                        transform.localPosition.y + (0.15f * GamePlayUIHandle.Instance.yMove));
                    transform.localPosition = new Vector3(posNextInverse.x, posNextInverse.y, transform.localPosition.z);
                }
                else
                {
                    var posNext = new Vector3(transform.localPosition.x + (0.15f * GamePlayUIHandle.Instance.xMove),
                        transform.localPosition.y + (0.15f * GamePlayUIHandle.Instance.yMove));
                    transform.localPosition = new Vector3(posNext.x, posNext.y, transform.localPosition.z);
                }

                break;
            case GameSupport.PLAYER_BODY_STATE.ATTACK_RIGHT:
                if (GamePlayUIHandle.Instance.xMove < 0)
                {
                    var posNextInverse = new Vector3(
                        transform.localPosition.x + (0.15f * -GamePlayUIHandle.Instance.xMove),
                        transform.localPosition.y + (0.15f * GamePlayUIHandle.Instance.yMove));
                    transform.localPosition = new Vector3(posNextInverse.x, posNextInverse.y, transform.localPosition.z);
                }
                else
                {
                    var posNext = new Vector3(transform.localPosition.x + (0.15f * GamePlayUIHandle.Instance.xMove),
                        transform.localPosition.y + (0.15f * GamePlayUIHandle.Instance.yMove));
                    transform.localPosition = new Vector3(posNext.x, posNext.y, transform.localPosition.z);
                }

                break;
        }

        onCheckPlayerPosition();
    }


    public void onReScale()
    {
        // Height is expressed as 0 at minVertical and 1 at maxVertical. For example, with limits
        // -2 and 2 and local Y at 0, the rate is 0.5, the scale is 0.85 and the order is 1000 -
        // 450 = 550.
        var rateValuePosY = Mathf.Abs(transform.localPosition.y - minVertical) / heightPositonY;
        // Scale falls from 1 at the bottom to 0.7 at the top, and the sorting order falls from
        // 1000 to 100.
        transform.localScale = Vector3.one - new Vector3(0.3f, 0.3f, 0.3f) * rateValuePosY;

        var orderLayer = MAX_RENDER - (int) (rateValuePosY * 900f);
        var armLayer = orderLayer;
        PlayerController.Instance.OnSetLayer(orderLayer, armLayer);
    }

    public void OnLockMove()
    {
        lockMove = true;
    }

    public void OnUnLockMove()
    {
        lockMove = false;
    }

    private void onMove()
    {
        // Inside the band the step is the joystick vector times frame time times the summed
        // saliva, base, arm and item speeds, and the result is then clamped.
        if ((transform.position.y < maxVertical) && (transform.position.y > minVertical))
        {
            var moveVertical = new Vector3(GamePlayUIHandle.Instance.xMove, GamePlayUIHandle.Instance.yMove, 0);
            var deltaSpeed = PlayerController.Instance.modelPlayer.deltaSpeedSaliva.get()
                             + PlayerController.Instance.modelPlayer.speed.get()
                             + PlayerController.Instance.deltaSpeedArm
                             + PlayerController.Instance.modelPlayer.deltaSpeedItem.get();
            transform.localPosition += moveVertical * Time.deltaTime * deltaSpeed;
            onCheckPlayerPosition();
        }
        else if (transform.position.y <= minVertical)
        {
            // At the bottom limit, movement is still allowed unless the stick pushes down at -0.8
            // or lower. In that case the legs switch to idle on the side the body faces, and the
            // method returns early if they are already idle there.
            if ((GamePlayUIHandle.Instance.yMove) > -0.8f)
            {
                var moveVerticalUp = new Vector3(GamePlayUIHandle.Instance.xMove, GamePlayUIHandle.Instance.yMove, 0);
                var deltaSpeed = PlayerController.Instance.modelPlayer.deltaSpeedSaliva.get()
                                 + PlayerController.Instance.modelPlayer.speed.get()
                                 + PlayerController.Instance.deltaSpeedArm
                                 + PlayerController.Instance.modelPlayer.deltaSpeedItem.get();
                transform.localPosition += moveVerticalUp * Time.deltaTime * deltaSpeed;
                onCheckPlayerPosition();
            }
            else
            {
                if (PlayerController.Instance.isBodyLeft)
                {
                    if (PlayerController.Instance.playerLegState == GameSupport.PLAYER_LEG_STATE.IDE_LEFT)
                    {
                        return;
                    }

                    PlayerController.Instance.OnSetAnimationLeg(GameSupport.PLAYER_LEG_STATE.IDE_LEFT);
                }
                else
                {
                    if (PlayerController.Instance.playerLegState == GameSupport.PLAYER_LEG_STATE.IDE_RIGHT)
                    {
                        return;
                    }

                    PlayerController.Instance.OnSetAnimationLeg(GameSupport.PLAYER_LEG_STATE.IDE_RIGHT);
                }
            }
        }
        else if (transform.position.y >= maxVertical)
        {
            // The top limit mirrors the bottom one: movement is blocked only for a yMove of 0.8 or
            // more.
            if ((GamePlayUIHandle.Instance.yMove) < 0.8f)
            {
                var moveVerticalDown = new Vector3(GamePlayUIHandle.Instance.xMove, GamePlayUIHandle.Instance.yMove, 0);
                var deltaSpeed = PlayerController.Instance.modelPlayer.deltaSpeedSaliva.get()
                                 + PlayerController.Instance.modelPlayer.speed.get()
                                 + PlayerController.Instance.deltaSpeedArm
                                 + PlayerController.Instance.modelPlayer.deltaSpeedItem.get();
                transform.localPosition += moveVerticalDown * Time.deltaTime * deltaSpeed;
                onCheckPlayerPosition();
            }
            else
            {
                if (PlayerController.Instance.isBodyLeft)
                {
                    if (PlayerController.Instance.playerLegState == GameSupport.PLAYER_LEG_STATE.IDE_LEFT)
                    {
                        return;
                    }

                    PlayerController.Instance.OnSetAnimationLeg(GameSupport.PLAYER_LEG_STATE.IDE_LEFT);
                }
                else
                {
                    if (PlayerController.Instance.playerLegState == GameSupport.PLAYER_LEG_STATE.IDE_RIGHT)
                    {
                        return;
                    }

                    PlayerController.Instance.OnSetAnimationLeg(GameSupport.PLAYER_LEG_STATE.IDE_RIGHT);
                }
            }
        }
    }

    /// <summary>
    /// Clamps local X to ±maxHorizontal. It puts Y back 0.01 inside whichever vertical limit it
    /// crossed, so a clamped player is left inside the band onMove checks. The two-argument Vector3
    /// sets Z to 0.
    /// </summary>
    private void onCheckPlayerPosition()
    {
        if (transform.localPosition.x > maxHorizontal)
        {
            transform.localPosition = new Vector3(maxHorizontal, transform.localPosition.y);
        }
        else if (transform.localPosition.x < -maxHorizontal)
        {
            transform.localPosition = new Vector3(-maxHorizontal, transform.localPosition.y);
        }

        if (transform.localPosition.y > maxVertical)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, maxVertical - 0.01f);
        }
        else if (transform.localPosition.y < minVertical)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, minVertical + 0.01f);
        }
    }
}
