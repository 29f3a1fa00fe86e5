/*
 * Polls the Rakuten Reward unclaimed count every frame and writes it into a UI Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnclaimedCountText : MonoBehaviour {
    public Text unclaimedCountText;

    // Update is called once per frame
    void Update () {
        unclaimedCountText.text = "Unclaimed Count: " + RakutenReward.GetInstance().GetUnclaimedCount().ToString();
    }
}
