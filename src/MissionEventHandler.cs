/*
 * Four buttons, each logging its own fixed trigger code through RakutenReward.LogAction. They
 * differ only in the string they pass.
 */
using UnityEngine;

public class MissionEventHandler : MonoBehaviour
{

	public void OnClickModal()
	{
		string triggerID = string.Empty;
		// This overwrites the empty initial value, so only this literal reaches LogAction.
		triggerID = "YOUR_MODAL_ACTION_CODE";

		RakutenReward.GetInstance().LogAction(triggerID);
	}


	public void OnClickBanner()
	{
		string triggerID = string.Empty;
		triggerID = "YOUR_BANNER_ACTION_CODE";

		RakutenReward.GetInstance().LogAction(triggerID);
	}


	public void OnClickCustom()
	{
		string triggerID = string.Empty;
		triggerID = "YOUR_CUSTOM_ACTION_CODE";

		RakutenReward.GetInstance().LogAction(triggerID);
	}

	public void OnClickNone()
	{
		string triggerID = string.Empty;
		triggerID = "YOUR_NONE_ACTION_CODE";

		RakutenReward.GetInstance().LogAction(triggerID);
	}
}
