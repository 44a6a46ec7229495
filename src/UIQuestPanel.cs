using UnityEngine;

/// <summary>
/// The home screen's quest panel, holding the daily mission list.
/// </summary>
public class UIQuestPanel : MonoBehaviour
{
    public UIMissionHandle missionPanel;

    /// <summary>
    /// Opens the panel with the missions filled from the current data.
    /// </summary>
    public void OnShow()
    {
        gameObject.SetActive(true);
        missionPanel.OnShow();
    }

    public void OnHide()
    {
        missionPanel.onHide();
        gameObject.SetActive(false);
    }
}
