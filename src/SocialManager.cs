using System;
using System.Collections.Generic;
using UnityEngine;
using GameSupport;

/// <summary>
/// Achievements, kept by the game itself: the platform's sign-in and achievement service is not
/// used. Progress of each achievement is saved in PlayerPrefs under "ACH_" + id; whether its gold
/// was claimed is AchievementItem's pref under the id itself. The first instance survives scene
/// loads and later copies destroy themselves.
/// </summary>
public class SocialManager : MonoBehaviour
{
    public static SocialManager Instance { get; private set; }

    /// <summary>
    /// The achievements in display order. Every increment comes from a boss kill (BossHandle), by
    /// the weapon that made it.
    /// </summary>
    public List<ModelAchievement> ListModelAchievement { get; private set; }

    const string KEY_PROGRESS = "ACH_";

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        ListModelAchievement = new List<ModelAchievement>();
        onAddAchievement(AchievementID.KILL_USING_SWORD, "刀锋战士", "用武士刀击败 5 个首领", 5);
        onAddAchievement(AchievementID.KILL_BY_WEAPONS, "枪械大师", "用枪械击败 20 个首领", 20);
        onAddAchievement(AchievementID.NEVER_FOUND, "无影枪手", "用手枪击败 3 个首领", 3);
        onAddAchievement(AchievementID.WOODSMAN, "伐木工", "用AK47击败 3 个首领", 3);
        onAddAchievement(AchievementID.FIRST_ASSAULTER, "首位突击手", "第一次用格林机关枪击败首领", 1);
        onAddAchievement(AchievementID.FIRST_SNIPER, "首位狙击手", "第一次用狙击枪击败首领", 1);
        onAddAchievement(AchievementID.WORLD_EXPLOSION, "世界爆炸", "用火箭筒击败 3 个首领", 3);
        onAddAchievement(AchievementID.GOD_OF_THUNDER, "雷神", "用电击枪击败 3 个首领", 3);
        OnUpdateAchievement();
    }

    /// <summary>
    /// Adds steps to an achievement; progress stops at its total, which unlocks it. callback (may
    /// be null) receives false for an unknown id.
    /// </summary>
    public void OnIncrementAchievement(string achievementId, int steps, Action<bool> callback)
    {
        ModelAchievement model = ListModelAchievement.Find(x => x.id == achievementId);
        if (model == null)
        {
            Debug.Log("OnIncrementAchievement: unknown achievement " + achievementId);
            if (callback != null)
            {
                callback(false);
            }
            return;
        }

        int current = Math.Min(onGetSavedSteps(achievementId) + steps, model.totalSteps);
        GameSupportUI.OnSetIntPlayerPrefs(KEY_PROGRESS + achievementId, current);
        onSetProgress(model, current);
        Debug.Log("Achievement " + achievementId + " " + current + "/" + model.totalSteps);
        if (callback != null)
        {
            callback(true);
        }
    }

    /// <summary>
    /// Reloads every achievement's progress from the saved data, before the list is drawn.
    /// </summary>
    public void OnUpdateAchievement()
    {
        for (int i = 0; i < ListModelAchievement.Count; i++)
        {
            ModelAchievement model = ListModelAchievement[i];
            onSetProgress(model, onGetSavedSteps(model.id));
        }
    }

    void onAddAchievement(string id, string name, string description, int totalSteps)
    {
        ModelAchievement model = new ModelAchievement();
        model.id = id;
        model.name = name;
        model.description = description;
        model.totalSteps = totalSteps;
        // The gold is looked up by id, so the id is set first.
        model.OnSetGold();
        ListModelAchievement.Add(model);
    }

    int onGetSavedSteps(string id)
    {
        return PlayerPrefs.GetInt(KEY_PROGRESS + id, 0);
    }

    void onSetProgress(ModelAchievement model, int steps)
    {
        model.currentSteps.set(steps);
        model.isUnlocked = steps >= model.totalSteps;
    }
}
