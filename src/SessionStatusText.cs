/*
 * Rewrites a UI Text every frame with the current Rakuten Reward session status.
 */
using UnityEngine;
using UnityEngine.UI;

public class SessionStatusText : MonoBehaviour
{
    public Text sessionStatusText;

    // Update is called once per frame
    void Update()
    {
        sessionStatusText.text = "Session Status: " + RakutenReward.GetInstance().GetStatus();
    }
}
