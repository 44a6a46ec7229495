/*
 * Shared base for pooled bullets. Awake caches components and a vertical band taken from the
 * camera bounds, OnSetBullet stores the start position, model, type and angle, and ShootingBullet
 * moves the bullet to that position and activates it. OnDisable resets the rotation. Awake needs
 * CameraHandle.Instance to exist already.
 */
using UnityEngine;
[RequireComponent(typeof(Rigidbody2D))]
public class BaseBulletHandler : MonoBehaviour {

    public GameSupport.BULLET_TYPE type;
    public ModelBullet modelBullet;
    public LayerMask layerCast;

    protected const int MAX_RENDER = 1000;
    protected float maxVertical;
    protected float minVertical;
    protected float heightPositonY;
    protected Vector3 startPos;

    protected SpriteRenderer spriteRenderer;
    protected Rigidbody2D rig;
    protected float eulerAngles;
    protected virtual void Awake() {
        spriteRenderer = GetComponent<SpriteRenderer>();
        rig = GetComponent<Rigidbody2D>();
        maxVertical = CameraHandle.Instance.maxY - 2.8f;
        minVertical = CameraHandle.Instance.minY + 2.5f;

        heightPositonY = Mathf.Abs(minVertical - maxVertical);
        rig.isKinematic = true;
    }

    protected virtual void OnDisable()
    {
        transform.localEulerAngles = Vector3.zero;
        eulerAngles = 0;
    }


    public virtual void OnSetBullet(Vector3 startPos, ModelBullet model, GameSupport.BULLET_TYPE type, GameSupport.PLAYER_ARMS playerArm, float eulerAngles = 0f)
    {
        
        this.startPos = startPos;
        this.eulerAngles = eulerAngles;
        transform.position = startPos;
        this.modelBullet = model;
        this.type = type;
    }

    public virtual void ShootingBullet(bool isRight) {
        transform.position = startPos;
        gameObject.SetActive(true);
    }

    protected void onReLayerBullet(Vector3 startPos)
    {
        // Maps height within the band to a sorting order: at minVertical, percent is 0 and the
        // order is 1000; at maxVertical, percent is 1 and the order is 100. Lower bullets
        // therefore draw in front.
        float percent = Mathf.Abs(startPos.y - minVertical) / heightPositonY;
        int sortingLayer = MAX_RENDER - (int)(percent * 900f);
        spriteRenderer.sortingOrder = sortingLayer;
    }
}
