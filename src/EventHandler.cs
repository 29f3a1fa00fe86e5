/*
 * Main-screen buttons. Each one calls the RakutenReward singleton and then opens one of its
 * screens, loads a scene, or shows a returned value in a toast. The scenes "Missions" and "Main"
 * must be in the build for LoadScene to find them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EventHandler : MonoBehaviour
{
	public void OnClickPortal ()
	{
		RakutenReward.GetInstance().OpenPortal();
	}

	public void OnClickMissionList ()
	{
		SceneManager.LoadScene ("Missions");
	}

	public void OnClickSessionStatus ()
	{
		RakutenRewardStatus status = RakutenReward.GetInstance().GetStatus ();
		ToastUtil.Toast(this, "Status: " + status);
	}

	public void OnClickUnclaimedCount ()
	{
		int unclaimedCount = RakutenReward.GetInstance().GetUnclaimedCount ();
		ToastUtil.Toast(this, "Unclaimed count: " + unclaimedCount);
	}

	public void OnClickCurrentPoint ()
	{
		int point = RakutenReward.GetInstance().GetPoint ();
		ToastUtil.Toast(this, "Current Point: " + point);
	}

	public void OnClickSigninStatus ()
	{
		if (RakutenReward.GetInstance().IsSignin()) 
			ToastUtil.Toast(this, "Signin Status: True");
		else
			ToastUtil.Toast(this, "Signin Status: False");
		
	}

	public void OnClickRewardFeature ()
	{
		// The sense is reversed here: IsOptedOut returning true means the feature is shown as
		// disabled.
		if (RakutenReward.GetInstance().IsOptedOut()) 
			ToastUtil.Toast(this, "Reward Feature: Disabled");
		else
			ToastUtil.Toast(this, "Reward Feature: Enabled");
	}

	public void OnClickRewardUI ()
	{
		// Reads the same flag that OnClickNotificationSwitch toggles.
		if (RakutenReward.GetInstance().IsUIEnabled()) 
		    ToastUtil.Toast (this, "Reward UI: Enabled");
		else
			ToastUtil.Toast(this, "Reward UI: Disabled");
	}

	public void OnClickNotificationSwitch() 
	{
		// Reads the current state and writes its opposite, so each click flips it, and the toast
		// reports the new state.
		if(RakutenReward.GetInstance().IsUIEnabled()) 
		{
			RakutenReward.GetInstance().SetUIEnabled(false);
			ToastUtil.Toast (this, "Disabled Notification UI.");
		} 
		else 
		{
			RakutenReward.GetInstance().SetUIEnabled(true);
			ToastUtil.Toast (this, "Enabled Notification UI.");
		}
	}

	public void OnClickSDKVersion ()
	{
		string sdkVersion = RakutenReward.GetInstance().GetVersion ();
		ToastUtil.Toast(this, "Version: " + sdkVersion);
	}

	public void OnClickSignin ()
	{
		RakutenReward.GetInstance().OpenSignin ();	
	}

	public void OnClickBackButton ()
	{
		SceneManager.LoadScene ("Main");
	}

}
