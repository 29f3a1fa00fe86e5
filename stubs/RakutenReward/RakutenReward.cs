// Stand-in for the reward SDK (RakutenReward): one in-memory session holding sign-in, points, unclaimed achievements and the UI flag; screens it would open print a line.
// ToastUtil, at the end, stands in for the separate toast plugin.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum RakutenRewardStatus { Offline, Online }

public interface IAchievementData
{
    string GetName();
    int GetPoint();
    bool GetIsCustom();
}

public static class RakutenRewardEventListener
{
    public static event Action<RakutenRewardStatus> NotifyStateChanged;
    public static event Action<IDictionary<string, object>> NotifyUserInfoChanged;
    public static event Action<IAchievementData> NotifyAchievement;
    internal static void Reset() { NotifyStateChanged = null; NotifyUserInfoChanged = null; NotifyAchievement = null; }
    internal static void StateChanged(RakutenRewardStatus s) => NotifyStateChanged?.Invoke(s);
    internal static void UserInfoChanged(IDictionary<string, object> info) => NotifyUserInfoChanged?.Invoke(info);
    internal static void Achievement(IAchievementData a) => NotifyAchievement?.Invoke(a);
}

public class RakutenReward
{
    const int MissionPoint = 10;
    static RakutenReward instance;
    RakutenRewardStatus status = RakutenRewardStatus.Offline;
    bool signedIn, uiEnabled = true;
    int point;
    readonly List<IAchievementData> unclaimed = new List<IAchievementData>();

    sealed class Achievement : IAchievementData
    {
        public string name; public int point; public bool custom;
        public string GetName() => name;
        public int GetPoint() => point;
        public bool GetIsCustom() => custom;
    }

    internal static void Reset() { instance = null; RakutenRewardEventListener.Reset(); }

    public static RakutenReward GetInstance()
    {
        if (instance == null) instance = new RakutenReward();
        instance.UpdateStatus();
        return instance;
    }

    void UpdateStatus()
    {
        var s = Application.internetReachability == NetworkReachability.NotReachable ? RakutenRewardStatus.Offline : RakutenRewardStatus.Online;
        if (s == status) return;
        status = s;
        RakutenRewardEventListener.StateChanged(s);
    }

    void UserInfoChanged() =>
        RakutenRewardEventListener.UserInfoChanged(new Dictionary<string, object> { { "unclaimedCount", unclaimed.Count }, { "point", point }, { "signin", signedIn } });

    public RakutenRewardStatus GetStatus() => status;
    public int GetUnclaimedCount() => unclaimed.Count;
    public int GetPoint() => point;
    public bool IsSignin() => signedIn;
    /// <summary>
    /// This is fixed at false here, so the opted-out path never runs; the SDK reports whether the
    /// user has actually opted out.
    /// </summary>
    public bool IsOptedOut() => false;
    public bool IsUIEnabled() => uiEnabled;
    public void SetUIEnabled(bool enabled) => uiEnabled = enabled;
    public string GetVersion() => "1.0.0";
    public void UpdateMissionList() => UpdateStatus();
    public void OpenPortal() => Engine.Output("reward: portal opened");

    public void OpenSignin()
    {
        Engine.Output("reward: sign-in opened");
        if (signedIn || status != RakutenRewardStatus.Online) return;
        signedIn = true;
        UserInfoChanged();
    }

    public void LogAction(string actionCode)
    {
        var a = new Achievement { name = actionCode, point = MissionPoint, custom = actionCode.Contains("CUSTOM") };
        unclaimed.Add(a);
        if (uiEnabled && !a.custom) Engine.Output("reward: mission achieved: " + a.name);
        UserInfoChanged();
        RakutenRewardEventListener.Achievement(a);
    }

    public void Claim(IAchievementData achievement)
    {
        if (!unclaimed.Remove(achievement)) return;
        point += achievement.GetPoint();
        UserInfoChanged();
    }
}

public static class ToastUtil
{
    public static void Toast(MonoBehaviour caller, string text) => Engine.Output("toast: " + text);
}
