// The reward SDK's sample: scene "Main" (its buttons, the two status texts and the object kept
// across scenes that shows custom missions with the claim dialog) and scene "Missions".
using UnityEngine;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    public static partial class Scenes
    {
        static void RewardMain()
        {
            Add<Main>("Main");
            var canvas = Canvas("Canvas");
            var events = Add<global::EventHandler>("EventHandler");
            Button(canvas.transform, events.OnClickPortal);
            Button(canvas.transform, events.OnClickMissionList);
            Button(canvas.transform, events.OnClickSessionStatus);
            Button(canvas.transform, events.OnClickUnclaimedCount);
            Button(canvas.transform, events.OnClickCurrentPoint);
            Button(canvas.transform, events.OnClickSigninStatus);
            Button(canvas.transform, events.OnClickRewardFeature);
            Button(canvas.transform, events.OnClickRewardUI);
            Button(canvas.transform, events.OnClickNotificationSwitch);
            Button(canvas.transform, events.OnClickSDKVersion);
            Button(canvas.transform, events.OnClickSignin);
            var status = Text(canvas.transform, "SessionStatusText");
            Comp<SessionStatusText>(status.gameObject).sessionStatusText = status;
            var unclaimed = Text(canvas.transform, "UnclaimedCountText");
            Comp<UnclaimedCountText>(unclaimed.gameObject).unclaimedCountText = unclaimed;
            MissionListObject();
        }

        /// <summary>MissionList with its notification canvas, whose claim dialog acts on this object.</summary>
        static void MissionListObject()
        {
            var root = Obj("MissionList");
            Comp<MissionList>(root);
            var notification = Comp<CustomNotification>(root);
            var canvas = Canvas("CustomNotificationCanvas");
            canvas.transform.SetParent(root.transform, false);
            var text = Text(canvas.transform, "CustomMissionText");
            Comp<CustomMissionText>(text.gameObject).customMissionText = text;
            notification.customNotificationCanvas = canvas.GetComponent<Canvas>();
            notification.customMissionText = text;
            var claim = Comp<ClaimHandler>(canvas);
            claim.gameObject = root;
            Button(canvas.transform, claim.OnClickClaim);
            Button(canvas.transform, claim.OnClickCancel);
        }

        static void Missions()
        {
            var canvas = Canvas("Canvas");
            var missions = Add<MissionEventHandler>("MissionEventHandler");
            Button(canvas.transform, missions.OnClickModal);
            Button(canvas.transform, missions.OnClickBanner);
            Button(canvas.transform, missions.OnClickCustom);
            Button(canvas.transform, missions.OnClickNone);
            Button(canvas.transform, Add<global::EventHandler>("EventHandler").OnClickBackButton);
        }
    }
}
