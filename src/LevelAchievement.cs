using UnityEngine;

/// <summary>
/// Star badge of one level on the world map. MapHandle pools 20 of them from
/// ResourceMapHandle.prefabLevelAchievement and places each at its level; a locked level keeps its
/// badge hidden.
/// </summary>
public class LevelAchievement : MonoBehaviour
{
    /// <summary>
    /// The three stars, filled left to right by the level's star count (0-3).
    /// </summary>
    public SpriteRenderer[] starRenderer;
    /// <summary>
    /// Shown on boss levels only.
    /// </summary>
    public GameObject objBoss;

    /// <summary>
    /// map.levels[levelIndex] is the level's star count. The badge is active only when isUnlocked.
    /// </summary>
    public void OnSetData(Vector3 position, ModelMap map, int levelIndex, bool isBossLevel, bool isUnlocked)
    {
        transform.position = position;

        int stars = 0;
        if (map != null && map.levels != null && levelIndex >= 0 && levelIndex < map.levels.Count)
        {
            stars = map.levels[levelIndex];
        }

        for (int i = 0; i < starRenderer.Length; i++)
        {
            if (i < stars)
                starRenderer[i].sprite = ResourceMapHandle.Instance.spriteStar;
            else
                starRenderer[i].sprite = ResourceMapHandle.Instance.spriteStarDisable;
        }

        objBoss.SetActive(isBossLevel);
        gameObject.SetActive(isUnlocked);
    }

    public void OnHide()
    {
        gameObject.SetActive(false);
    }
}
