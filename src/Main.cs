/*
 * Creates the RakutenReward instance at Start. While enabled, it listens to two static events:
 * user-info changes refresh the mission list and state changes are logged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class Main : MonoBehaviour
{
	private void Start()
	{
		RakutenReward.GetInstance();
	}

	private void OnEnable ()
	{
		RakutenRewardEventListener.NotifyUserInfoChanged += NotifyUserInfoChanged;	// User情報に変更があれば呼ばれる。
		RakutenRewardEventListener.NotifyStateChanged += NotifyStateChanged;
	}

	/// <summary>
	/// Removing the handlers here mirrors OnEnable. Otherwise the static events would keep
	/// referencing and calling a disabled or destroyed object.
	/// </summary>
	private void OnDisable ()
	{
		RakutenRewardEventListener.NotifyUserInfoChanged -= NotifyUserInfoChanged;
		RakutenRewardEventListener.NotifyStateChanged -= NotifyStateChanged;
	}

	private void NotifyUserInfoChanged (IDictionary<string, object> userInfo)
	{
		RakutenReward.GetInstance().UpdateMissionList();
	}

	private void NotifyStateChanged (RakutenRewardStatus status)
	{
		Debug.Log("# Status changed: "+status);
	}
}
