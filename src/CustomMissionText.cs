/*
 * Copies the given string into the assigned UI Text whenever showCustomMission is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomMissionText : MonoBehaviour
{
    public Text customMissionText;
    public void showCustomMission(string text)
    {
        customMissionText.text = text;
    }
}
