/*
 * Shows the warning animation from its first frame with a looping warning sound, then after two
 * seconds hides it and stops the loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WarrningScript : MonoBehaviour
{
    public Animator MyAnimator;

    public void WarnningStart()
    {
        MyAnimator.gameObject.SetActive(true);
        MyAnimator.Play("Init", 0, 0);

        //サウンド
        SoundManager.Instance.PlaySE_Loop(EN_SE_SYSTEM.SE_WARRNING);

        StartCoroutine(WarrningEndCoro());
    }

    IEnumerator WarrningEndCoro()
    {
        yield return new WaitForSeconds(2);

        MyAnimator.gameObject.SetActive(false);

        //サウンド
        SoundManager.Instance.StopSE_Loop();
    }
}
