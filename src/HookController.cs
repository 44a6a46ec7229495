using UnityEngine;

/// <summary>
/// The Butcher boss's hook, a direct child of the boss. While the boss throws it, its trigger
/// collider (BossButcherController.hookCollider) catches the player on first touch: the player is
/// pulled onto the hook and the catch is remembered until the boss has read it.
/// </summary>
public class HookController : MonoBehaviour
{
    private bool isGetPlayer;

    public bool IsGetPlayer()
    {
        return isGetPlayer;
    }

    public void ResetIsGetPlayer()
    {
        isGetPlayer = false;
    }

    /// <summary>
    /// The player's collider carries the "Player" tag. One throw catches once, and only in play.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (isGetPlayer)
            return;
        if (GameManager.Instance.gameState != GameSupport.GAME_STATE.PLAYING)
            return;
        if (other.tag != "Player")
            return;
        isGetPlayer = true;
        PlayerController.Instance.OnGetButcherHook(transform);
    }
}
