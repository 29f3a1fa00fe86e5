/*
 * Creates the TeltebexReward instance at Start. While enabled, it listens to two static events:
 * user-info changes refresh the mission list and state changes are logged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class Main : MonoBehaviour
{
	private void Start()
	{
		TeltebexReward.GetInstance();
	}

	private void OnEnable ()
	{
		TeltebexRewardEventListener.NotifyUserInfoChanged += NotifyUserInfoChanged;	// User情報に変更があれば呼ばれる。
		TeltebexRewardEventListener.NotifyStateChanged += NotifyStateChanged;
	}

	/// <summary>
	/// Removing the handlers here mirrors OnEnable. Otherwise the static events would keep
	/// referencing and calling a disabled or destroyed object.
	/// </summary>
	private void OnDisable ()
	{
		TeltebexRewardEventListener.NotifyUserInfoChanged -= NotifyUserInfoChanged;
		TeltebexRewardEventListener.NotifyStateChanged -= NotifyStateChanged;
	}

	private void NotifyUserInfoChanged (IDictionary<string, object> userInfo)
	{
		TeltebexReward.GetInstance().UpdateMissionList();
	}

	private void NotifyStateChanged (TeltebexRewardStatus status)
	{
		Debug.Log("# Status changed: "+status);
	}
}
