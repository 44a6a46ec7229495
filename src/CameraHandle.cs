using UnityEngine;

/// <summary>
/// Game-play camera. It follows the player along x inside the level background and publishes the
/// world edges of the view (minCameraX/maxCameraX, minY/maxY) and of the background
/// (minBGPositionX/maxBGPositionX) that monsters, bullets, drops and the player are kept in.
/// </summary>
public class CameraHandle : MonoBehaviour
{
    public static CameraHandle Instance { get; private set; }

    /// <summary>
    /// World x of the background's left and right ends; the level is laid out around x = 0.
    /// </summary>
    public float minBGPositionX = -17.78f;
    public float maxBGPositionX = 17.78f;

    [HideInInspector]
    public float minCameraX;
    [HideInInspector]
    public float maxCameraX;
    [HideInInspector]
    public float minY;
    [HideInInspector]
    public float maxY;

    /// <summary>
    /// The game is laid out for a 16:9 landscape screen.
    /// </summary>
    private const float ASPECT = 16f / 9f;
    private const float DEFAULT_ORTHOGRAPHIC_SIZE = 5f;

    private Camera cameraGamePlay;
    private Vector3 startPosition;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        cameraGamePlay = GetComponent<Camera>();
        startPosition = transform.position;
        // The bounds are ready before any Start reads them.
        onUpdateBounds();
    }

    /// <summary>
    /// Follows after every Update has moved the player, so this frame's bounds match the view.
    /// </summary>
    void LateUpdate()
    {
        if (PlayerController.Instance == null)
            return;
        Vector3 pos = transform.position;
        pos.x = onClampCameraX(PlayerController.Instance.transform.position.x);
        transform.position = pos;
        onUpdateBounds();
    }

    public void OnRestartGame()
    {
        transform.position = startPosition;
        onUpdateBounds();
    }

    private float halfHeight
    {
        get { return cameraGamePlay != null ? cameraGamePlay.orthographicSize : DEFAULT_ORTHOGRAPHIC_SIZE; }
    }

    private float halfWidth
    {
        get { return halfHeight * ASPECT; }
    }

    /// <summary>
    /// Keeps the view inside the background; a background narrower than the view is centred.
    /// </summary>
    private float onClampCameraX(float x)
    {
        float min = minBGPositionX + halfWidth;
        float max = maxBGPositionX - halfWidth;
        if (min > max)
            return (minBGPositionX + maxBGPositionX) / 2f;
        if (x < min)
            return min;
        if (x > max)
            return max;
        return x;
    }

    private void onUpdateBounds()
    {
        Vector3 pos = transform.position;
        minCameraX = pos.x - halfWidth;
        maxCameraX = pos.x + halfWidth;
        minY = pos.y - halfHeight;
        maxY = pos.y + halfHeight;
    }
}
