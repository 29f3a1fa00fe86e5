/*
 * Shows or hides a dialog canvas and sets its message. The canvas starts hidden and
 * DontDestroyOnLoad keeps it across scene loads. Each method does nothing when no canvas is
 * assigned.
 */
using UnityEngine;

public class CustomNotification : MonoBehaviour
{
	public Canvas customNotificationCanvas;
	public UnityEngine.UI.Text customMissionText;
	
	private void Start ()
	{
		DontDestroyOnLoad (this);
		if (customNotificationCanvas != null)
		{
			customNotificationCanvas.enabled = false;
		}
	}

	public void ShowCustomNotification (string text)
	{
		if (customNotificationCanvas != null)
		{
			customNotificationCanvas.enabled = true;
			// customMissionText must be assigned whenever the canvas is.
			customMissionText.text = text;
		}
	}

	public void HideCustomNotification ()
	{
		if (customNotificationCanvas != null)
		{
			customNotificationCanvas.enabled = false;
		}
	}
}
