/*
 * Registers every Collider2D on this object in its owner's MyColliders list so the owner can
 * toggle them; BaseTekiScript takes precedence when both owners are set.
 */
using UnityEngine;

public class TekiHitBaiScript : MonoBehaviour
{
    public BaseTekiScript MyBaseTekiScript;
    public StageTekiScript MyStageTekiScript;

    private void Awake()
    {
        Collider2D[] col = GetComponents<Collider2D>();

        if (MyBaseTekiScript != null)
        {
            for (int i = 0; i < col.Length; i++)
            {
                MyBaseTekiScript.MyColliders.Add(col[i]);
            }
        }
        else if(MyStageTekiScript != null)
        {
            for(int i = 0; i<col.Length; i++)
            {
                MyStageTekiScript.MyColliders.Add(col[i]);
            }
        }
    }
}
