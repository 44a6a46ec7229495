/*
 * Plays a one-shot saliva animation and, after its Spine event, box-casts each frame on the side
 * it faces to hit the player with PlayerController.OnSaliva. Callers use OnSetData to activate and
 * place it, then OnPlay to pick the side and start. It deactivates itself when the animation
 * completes.
 */
using UnityEngine;
using DG.Tweening;
using Spine;
using Spine.Unity;

public class MonsterSalivaEffect : MonoBehaviour
{
    public LayerMask layerCast;

    [SpineAnimation]
    public string animationName;

    [SpineEvent]
    public string spineEventName;

    public Transform localLeft, localRight;

    private bool isAttackLeft;
    private bool isCatching;
    private SkeletonAnimation skeletonAnimation;
    private MeshRenderer meshRenderer;
    private RaycastHit2D hitObject;
    /// <summary>
    /// Width and height of the hit box that is checked at localLeft or localRight.
    /// </summary>
    private Vector2 sizeBoxCast = new Vector2(2.5f, 0.5f);

    private void Awake() {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        meshRenderer = GetComponent<MeshRenderer>();
    }

    // Use this for initialization
    void Start() {
        skeletonAnimation.state.Complete += onCompleteEvent;
        skeletonAnimation.state.Event += onEventHandle;
    }

    /// <summary>
    /// Stops detection and forgets the last hit, so the next use can catch again.
    /// </summary>
    private void OnDisable() {
        hitObject = new RaycastHit2D();
        isCatching = false;
    }


    // Update is called once per frame
    void Update() {
        if (!isCatching) {
            return;
        }

        if (isAttackLeft) {
            // A zero-distance box cast acts as an overlap test at the side point, limited to
            // layerCast.
            RaycastHit2D hit = Physics2D.BoxCast(localLeft.position, sizeBoxCast, 0, Vector2.zero, 0, layerCast);
            // A hit equal to the stored one is ignored, and OnSaliva is called only while the
            // player is not already salivated.
            if (hit.collider != null && hit != hitObject) {
                if (!PlayerController.Instance.isSaliva) {
                    PlayerController.Instance.OnSaliva();
                    hitObject = hit;
                }
            }
        }
        else {
            RaycastHit2D hit = Physics2D.BoxCast(localRight.position, sizeBoxCast, 0, Vector2.zero, 0, layerCast);
            if (hit.collider != null && hit != hitObject) {
                if (!PlayerController.Instance.isSaliva) {
                    PlayerController.Instance.OnSaliva();
                    hitObject = hit;
                }
            }
        }
    }

    void onEventHandle(TrackEntry trackEntry, Spine.Event evt) {
        string nameEvent = evt.Data.Name;
        // Detection starts only when the named event fires, not when the animation starts.
        if (nameEvent == spineEventName) {
            if (!isCatching) {
                isCatching = true;
            }
        }
    }

    void onCompleteEvent(TrackEntry trackEntry) {
        string trackName = trackEntry.Animation.Name;

        if (trackName == animationName) {
            // Finishing the configured animation disables the object, and OnDisable resets its
            // state.
            gameObject.SetActive(false);
        }
    }


    public void OnSetData(Vector3 startPos, int orderInLayer, Vector3 localScale) {
        gameObject.SetActive(true);
        transform.position = startPos;
        transform.localScale = localScale;
        meshRenderer.sortingOrder = orderInLayer;
    }

    /// <summary>
    /// Plays the animation once on track 0 and flips it for the left side; isAttackLeft also picks
    /// which side point Update casts from.
    /// </summary>
    public void OnPlay(bool isLeft) {
        isAttackLeft = isLeft;
        if (isLeft) {
            skeletonAnimation.state.SetAnimation(0, animationName, false);
            skeletonAnimation.skeleton.FlipX = true;
        }
        else {
            skeletonAnimation.state.SetAnimation(0, animationName, false);
            skeletonAnimation.skeleton.FlipX = false;
        }
    }
}
