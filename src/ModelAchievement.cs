/*
 * Holds one achievement's id, texts, step progress and unlock flag; gold and current steps are
 * ProtectedInteger values that only this class can replace.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ModelAchievement
{
    public string id;

    /// <summary>
    /// The name of the achievement.
    /// </summary>
    public string name;

    public string description;

    public ProtectedInteger gold { get; private set; }

    public ProtectedInteger currentSteps { get; private set; }

    public int totalSteps;

    public bool isUnlocked { get; set; }

    public ModelAchievement()
    {
        id = string.Empty;
        name = string.Empty;
        description = string.Empty;
        currentSteps = new ProtectedInteger (0);
        gold = new ProtectedInteger (0);
        totalSteps = 0;
        isUnlocked = false;
    }

    public void OnSetGold(){
        // The reward is looked up from DataManager by id, so id must be set before this call.
        gold.set(DataManager.OnGetGoldAchievement (this.id));
    }
}
