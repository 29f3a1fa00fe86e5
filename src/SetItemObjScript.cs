/*
 * Spawns a pickup effect on this item when SetAnimeObj(true) is called, choosing the effect pool
 * from ItemKind and placing the instance at the item's local origin. Gold and silver coins get
 * their own effect only while the stage's count of that coin is under its cap. Otherwise, and for
 * any kind not listed, the bronze coin pool is used.
 */
using UnityEngine;

// アイテム類をトリガーに取った時　エフェクト発生スクリプト
public class SetItemObjScript : MonoBehaviour
{
    /// <summary>
    /// アイテムの種類
    /// </summary>
    public EN_DROP_ITEM_KIND ItemKind;

    /// <summary>
    /// ゲームマネージャ
    /// </summary>
    private RunGameManagerScript RGManager;

    /// <summary>
    /// RGManager is only set here, so Start must have run before SetAnimeObj is called.
    /// </summary>
    private void Start()
    {
        RGManager = RunGameManagerScript.Instance;
    }

    /// <summary>
    /// アニメ表示のON/OFF
    /// </summary>
    /// <param name="tb"></param>
    public void SetAnimeObj(bool tb)
    {
        // Passing false does nothing; there is no branch that hides an effect.
        if (tb)
        {
            Vector3 v = Vector3.zero;

            GameObject go = null;

            // 使用するエフェクトのプール番号
            int pool_no = (int)EN_POOL_OBJ.COIN_BRONZE;

            if (ItemKind == EN_DROP_ITEM_KIND.COIN_GOLD || ItemKind == EN_DROP_ITEM_KIND.COIN_SILVER)
            {
                int coin_num;
                int coin_max;
                int coin_pool_no;

                if (ItemKind == EN_DROP_ITEM_KIND.COIN_GOLD)
                {
                    coin_num = RGManager.GetStageGCoinNum;
                    coin_max = 10;
                    coin_pool_no = (int)EN_POOL_OBJ.COIN_GOLD;
                }
                else
                {
                    coin_num = RGManager.GetStageSCoinNum;
                    coin_max = 30;
                    coin_pool_no = (int)EN_POOL_OBJ.COIN_SILVER;
                }

                // 上限未満ならコイン用エフェクト
                if (coin_num < coin_max)
                {
                    // For example, with 9 gold coins taken 9 < 10 picks the gold effect, while
                    // with 10 the bronze pool chosen above is kept.
                    pool_no = coin_pool_no;
                }
            }
            else if (ItemKind == EN_DROP_ITEM_KIND.HANI_UP)
            {
                pool_no = (int)EN_POOL_OBJ.HANI_ZANGEKI_ITEM;
            }
            else if (ItemKind == EN_DROP_ITEM_KIND.RENSHA_UP)
            {
                pool_no = (int)EN_POOL_OBJ.RENGEKI_ITEM;
            }

            // The instance is parented to this item and its local position is set to zero, so it
            // appears on the item; a null result from the pool skips the placement.
            go = RGManager.PlayerPoolObj[pool_no].GetInstance(this.gameObject.transform);
            if (go != null)
            {
                go.transform.localPosition = v;
            }
        }
    }
}
