/*
 * Refreshes one ground pattern. SetItem rolls once for the ground items and once for the floating
 * items, showing or hiding each group as a whole. It then resets every falling floor through
 * YukaFallScript.
 */
using UnityEngine;


public class GroundPatternScript : MonoBehaviour
{
    public GameObject[] ItemObj; // 地面のアイテム
    public GameObject[] Item2Obj; // 浮いてるアイテム

    public GameObject[] FallYukaObj; // 落ちる床
    public float OnRandom = 0.6f;
    public float OnRandom2 = 0.6f; // 浮いてるアイテムの出る確率
    
    public void SetItem()
    {
        SetItemRandom();
        SetFallYuka();
    }

    //落ちる床をリセット
    void SetFallYuka()
    {
        for (int i = 0; i < FallYukaObj.Length; i++)
        {
            FallYukaObj[i].GetComponent<YukaFallScript>().ResetYuka();
        }
    }

    // 地面アイテムをランダムに
    void SetItemRandom()
    {
        bool f = false;
        // 地面アイテム
        if (ItemObj.Length != 0)
        {
            if (OnRandom > 0)
            {
                // Example: OnRandom 0.6 shows the items when the roll is at most 0.6, about 60% of
                // the time; a value of 0 or below never shows them.
                if (Random.Range(0.0f, 1.0f) <= OnRandom)
                {
                    f = true;
                }
            }

            for (int i=0; i < ItemObj.Length; i++)
            {
                // Items are also set inactive on a failed roll, which clears any left active
                // earlier.
                ItemObj[i].SetActive(f);
                ItemObj[i].GetComponent<SetItemObjScript>().SetAnimeObj(f);
            }
        }

        f = false;
        // 浮いてるアイテム
        if (Item2Obj.Length != 0)
        {
            if (OnRandom2 > 0)
            {
                // The floating chance is scaled by GetItemKaku; for example, 0.6 times 0.5 gives
                // 0.3, and a product of 1 or more always shows the items.
                float RandF = OnRandom2 * RunGameManagerScript.Instance.GetItemKaku();
                float WaF = Random.Range(0.0f, 1.0f);

                if (WaF <= RandF)
                {
                    f = true;
                }
            }

            for(int i=0; i<Item2Obj.Length; i++)
            {
                Item2Obj[i].SetActive(f);
                Item2Obj[i].GetComponent<SetItemObjScript>().SetAnimeObj(f);
            }
        }
    }
}
