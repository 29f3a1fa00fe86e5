/*
 * Relays the attack animation event to the assigned enemy scripts, calling both when both are set.
 */
using UnityEngine;

public class TekiAniEvent : MonoBehaviour
{
    public BaseTekiScript BaseTekiSc;
    public StageTekiScript StageTekiSc;

    private void AtkEvent()
    {
        if (BaseTekiSc != null)
        {
            BaseTekiSc.MyTekiSc.AtkStart();
        }

        if (StageTekiSc != null)
        {
            StageTekiSc.AtkStart();
        }
    }
}
