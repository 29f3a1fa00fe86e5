/*
 * Keeps one object alive across scenes that listens to Rakuten Reward SDK events while it is
 * enabled. Custom achievements are stored and, when the SDK UI is enabled, shown through the
 * CustomNotification component on the same object; any other achievement gets a plain toast. State
 * and user-info events only write to the log.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionList : MonoBehaviour
{
    public IAchievementData customAchievementData;

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(this);//シーン移動しても存在するように
    }
    /* Rakuten Reward SDK */
    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable means the static events never call this
        // object while it is disabled or destroyed.
        RakutenRewardEventListener.NotifyStateChanged += NotifyStateChanged;
        RakutenRewardEventListener.NotifyUserInfoChanged += NotifyUserInfoChanged;
        RakutenRewardEventListener.NotifyAchievement += NotifyAchievement;
    }

    void OnDisable()
    {
        RakutenRewardEventListener.NotifyStateChanged -= NotifyStateChanged;
        RakutenRewardEventListener.NotifyUserInfoChanged -= NotifyUserInfoChanged;
        RakutenRewardEventListener.NotifyAchievement -= NotifyAchievement;
    }

    void NotifyStateChanged(RakutenRewardStatus status)
    {
        Debug.Log("# Status changed.");
    }

    void NotifyUserInfoChanged(IDictionary<string, object> userInfo)
    {
        // The value is converted to text and then parsed, so a missing key or a non-integer value
        // throws.
        int unclaimedCount = int.Parse(userInfo["unclaimedCount"].ToString());
        Debug.Log("# unclaimedCount: " + unclaimedCount);
    }

    void NotifyAchievement(IAchievementData achievementData)
    {
        if (achievementData.GetIsCustom())
        {
            // Only custom achievements are stored here, and each new one replaces the last.
            customAchievementData = achievementData;

            if (RakutenReward.GetInstance().IsUIEnabled())
            {
                string contents = achievementData.GetName() + ": " + achievementData.GetPoint() + " point";
                GetComponent<CustomNotification>().ShowCustomNotification(contents);
            }
            else
            {
                Debug.Log("# UI is disabled.");
            }
        }
        else
        {
            ToastUtil.Toast(this, "Mission achieved.");
        }
    }
}
