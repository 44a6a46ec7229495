/*
 * Runs an on-screen joystick. Pointer down and drag turn the touch point inside bgImg into
 * inputVector, capped at length 1, move the knob and enlarge the background. While moving, Update
 * maps the sign of the horizontal input to left or right run and facing on PlayerController.
 * Release zeroes the input, shrinks the background, recentres the knob, switches a run to the idle
 * pose on the same side and resets the UI through GamePlayUIHandle. Locking releases the stick
 * first and then disables the component, while unlocking re-enables it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GameSupport;

public class VirtualJoyStick : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{

    public Image bgImg;
    public Image joinstickImg;
    public Vector3 inputVector;

    public bool isLock = false;

    private bool isMoving = false;

    // Default
    private float xMove;
    private float yMove;

    /// <summary>
    /// This resting scale is applied at Start and on release; OnDrag sets the scale to 1 while the
    /// stick is touched.
    /// </summary>
    private Vector3 defaultStickBGScale = new Vector3(0.7f, 0.7f, 0.7f);

    // Start is called before the first frame update
    void Start()
    {
        bgImg.rectTransform.localScale = defaultStickBGScale;

        isLock = false;
    }

    /// <summary>
    /// The cosine of the angle to the x axis equals inputVector.x / |inputVector| whenever the
    /// vector is non-zero. Example: (0.6, 0.8) gives 0.6. A zero vector returns 0.
    /// </summary>
    public float MoveX
    {
        get
        {
            if (inputVector == Vector3.zero)
            {
                xMove = 0f;
                return xMove;
            }

            float angle = Vector3.Angle(inputVector, Vector3.right);

            xMove = Mathf.Cos(angle * Mathf.PI / 180f);

            return xMove;
        }
    }

    /// <summary>
    /// Gives the cosine of the angle to the up axis, which equals y / |inputVector|. Example: (0.6,
    /// 0.8) gives 0.8. A zero vector returns 0.
    /// </summary>
    public float MoveY
    {
        get
        {
            if (inputVector == Vector3.zero)
            {
                yMove = 0f;
                return yMove;
            }

            float angle = Vector3.Angle(inputVector, Vector3.up);

            yMove = Mathf.Cos(angle * Mathf.PI / 180f);

            return yMove;
        }
    }

    /// <summary>
    /// Lets other code start the stick with a pointer event it received itself, going through the
    /// normal press path.
    /// </summary>
    public void OnEnableJoyStick(PointerEventData ped)
    {
        OnPointerDown(ped);
    }

    public virtual void OnDrag(PointerEventData ped)
    {
        // Drags are ignored while locked, and outside the PLAYING and WIN states. The background
        // enlarges before the CHANGE_SKIN check, so during a skin change the stick grows but
        // inputVector and isMoving stay unchanged.
        if (!isLock)
        {
            if (GameManager.Instance.gameState != GAME_STATE.PLAYING && GameManager.Instance.gameState != GAME_STATE.WIN)
            {
                return;
            }

            bgImg.rectTransform.localScale = Vector3.one;

            if (PlayerController.Instance.playerBodyState == PLAYER_BODY_STATE.CHANGE_SKIN)
            {
                return;
            }

            Vector2 pos;

            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(bgImg.rectTransform, ped.position, ped.pressEventCamera, out pos))
            {
                // The local point is divided by the background size and doubled. Example: for a
                // width of 200, a point 50 from the pivot gives 0.25 × 2 = 0.5. A point 150 away
                // gives 1.5, which is then normalised down to length 1.
                pos.x = (pos.x / bgImg.rectTransform.sizeDelta.x);
                pos.y = (pos.y / bgImg.rectTransform.sizeDelta.y);

                inputVector = new Vector3(pos.x * 2, pos.y * 2);
                inputVector = (inputVector.magnitude > 1.0f) ? inputVector.normalized : inputVector;

                // The knob offset is the input times a third of the size. For 0.5 and a width of
                // 200, that is about 33.3.
                joinstickImg.rectTransform.anchoredPosition = new Vector3(inputVector.x * (bgImg.rectTransform.sizeDelta.x / 3), inputVector.y * (bgImg.rectTransform.sizeDelta.y / 3));
            }

            // This is set even when the point conversion fails; inputVector then keeps its
            // previous value.
            isMoving = true;
        }
    }

    private void Update()
    {
        // An x of 0 or less counts as left, so pure vertical input turns left. Nothing changes
        // while isMinOrMax is true. With the sword, the leg animation is not switched during an
        // attack, but the body facing still is.
        if (isMoving && !isLock)
        {
            if (inputVector.x <= 0 && !PlayerController.Instance.isMinOrMax)
            {
                PLAYER_ARMS playerArm = PlayerController.Instance.playerArms;

                if (playerArm != PLAYER_ARMS.SWORD)
                {
                    if (PlayerController.Instance.playerLegState != PLAYER_LEG_STATE.RUN_LEFT)
                    {
                        PlayerController.Instance.OnSetAnimationLeg(PLAYER_LEG_STATE.RUN_LEFT);
                    }

                    if (PlayerController.Instance.playerBodyState == PLAYER_BODY_STATE.IDE_RIGHT)
                    {
                        PlayerController.Instance.OnSetAnimationBody(PLAYER_BODY_STATE.IDE_LEFT);
                    }

                }
                else
                {
                    if (PlayerController.Instance.playerLegState != PLAYER_LEG_STATE.RUN_LEFT && !PlayerController.Instance.isAttacking)
                    {
                        PlayerController.Instance.OnSetAnimationLeg(PLAYER_LEG_STATE.RUN_LEFT);
                    }

                    if (PlayerController.Instance.playerBodyState == PLAYER_BODY_STATE.IDE_RIGHT)
                    {
                        PlayerController.Instance.OnSetAnimationBody(PLAYER_BODY_STATE.IDE_LEFT);
                    }
                }
            }
            else if (inputVector.x > 0 && !PlayerController.Instance.isMinOrMax)
            {
                PLAYER_ARMS playerArm = PlayerController.Instance.playerArms;

                if (playerArm != PLAYER_ARMS.SWORD)
                {
                    if (PlayerController.Instance.playerLegState != PLAYER_LEG_STATE.RUN_RIGHT)
                    {
                        PlayerController.Instance.OnSetAnimationLeg(PLAYER_LEG_STATE.RUN_RIGHT);
                    }

                    if (PlayerController.Instance.playerBodyState == PLAYER_BODY_STATE.IDE_LEFT)
                    {
                        PlayerController.Instance.OnSetAnimationBody(PLAYER_BODY_STATE.IDE_RIGHT);
                    }

                }
                else
                {
                    if (PlayerController.Instance.playerLegState != PLAYER_LEG_STATE.RUN_RIGHT && !PlayerController.Instance.isAttacking)
                    {
                        PlayerController.Instance.OnSetAnimationLeg(PLAYER_LEG_STATE.RUN_RIGHT);
                    }

                    if (PlayerController.Instance.playerBodyState == PLAYER_BODY_STATE.IDE_LEFT)
                    {
                        PlayerController.Instance.OnSetAnimationBody(PLAYER_BODY_STATE.IDE_RIGHT);
                    }
                }
            }
        }
    }

    public void OnPointerDown(PointerEventData ped)
    {
        // OnDrag runs first, so a tap with no movement already sets the input and the knob
        // position.
        OnDrag(ped);

        GamePlayUIHandle.Instance.OnChangeJoyStickColorA(1);
    }

    public void OnPointerUp(PointerEventData ped)
    {
        // A null event, as sent by OnPoiterUpJoyStick, skips resetting the input and visuals; only
        // the idle animation, isMoving and the UI reset still run.
        if (ped != null)
        {
            yMove = 0f;
            xMove = yMove;
            inputVector = Vector3.zero;

            bgImg.rectTransform.localScale = defaultStickBGScale;

            joinstickImg.rectTransform.localPosition = Vector3.zero;
        }

        if (PlayerController.Instance.playerLegState == PLAYER_LEG_STATE.RUN_LEFT)
        {
            PlayerController.Instance.OnSetAnimationLeg(PLAYER_LEG_STATE.IDE_LEFT);

            if (PlayerController.Instance.playerBodyState == PLAYER_BODY_STATE.IDE_RIGHT)
            {
                PlayerController.Instance.OnSetAnimationBody(PLAYER_BODY_STATE.IDE_LEFT);
            }
        }
        else if (PlayerController.Instance.playerLegState == PLAYER_LEG_STATE.RUN_RIGHT)
        {
            PlayerController.Instance.OnSetAnimationLeg(PLAYER_LEG_STATE.IDE_RIGHT);

            if (PlayerController.Instance.playerBodyState == PLAYER_BODY_STATE.IDE_LEFT)
            {
                PlayerController.Instance.OnSetAnimationBody(PLAYER_BODY_STATE.IDE_RIGHT);
            }
        }

        // Clearing isMoving stops Update from driving the run animations.
        isMoving = false;

        GamePlayUIHandle.Instance.SetDefaultJoyStick();
    }

    /// <summary>
    /// Passes a fresh non-null event to OnPointerUp, so the reset runs through that path as well,
    /// along with the idle pose and UI reset. The component is disabled only after that, which
    /// stops Update.
    /// </summary>
    public void OnLockJoyStick()
    {
        yMove = 0f;
        xMove = yMove;
        inputVector = Vector3.zero;

        bgImg.rectTransform.localScale = defaultStickBGScale;

        joinstickImg.rectTransform.localPosition = Vector3.zero;

        OnPointerUp(new PointerEventData(EventSystem.current));

        onDisableJoyStick();
    }

    public void OnUnlockJoyStick()
    {
        onEnableJoyStick();
    }

    public void OnPoiterUpJoyStick()
    {
        OnPointerUp(null);
    }

    /// <summary>
    /// Disabling the component stops Update, and isLock is the flag that OnDrag and Update check.
    /// </summary>
    private void onDisableJoyStick()
    {
        enabled = false;
        isLock = true;
    }

    private void onEnableJoyStick()
    {
        enabled = true;
        isLock = false;
    }
}
