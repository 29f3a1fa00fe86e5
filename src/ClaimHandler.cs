/*
 * Claim-dialog buttons: both hide the notification, and Claim also passes the mission data held on
 * the same object to RakutenReward.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ClaimHandler : MonoBehaviour
{

	/// <summary>
	/// This field hides the inherited gameObject, so the handlers act on the object assigned in the
	/// Inspector. That object must carry CustomNotification and MissionList.
	/// </summary>
	public GameObject gameObject;

	public void OnClickClaim ()
	{
		gameObject.GetComponent<CustomNotification>().HideCustomNotification();
		RakutenReward.GetInstance().Claim(gameObject.GetComponent<MissionList>().customAchievementData);
	}

	public void OnClickCancel ()
	{
		gameObject.GetComponent<CustomNotification>().HideCustomNotification();
	}
}
