/*
 * Binds a shop button to one purchase kind. It shows that kind's store price once purchasing is
 * initialized and hands presses to the shop manager.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using TMPro;

public class BuyScript : MonoBehaviour
{
    [SerializeField]
    EN_BUY_KIND KakinKind;
    [SerializeField]
    TextMeshProUGUI KakakuText;
    [SerializeField]
    ShopManagerScript ShopMSc;

    // Use this for initialization
    void Start()
    {
        ReDrawData();
    }

    public void ReDrawData()
    {
        // Before initialization the price text keeps what it already shows; ReDrawData is public
        // so it can be called again later.
        if(SingletonMonoBehaviour<Purchaser>.Instance.KakinInitOKFlg)
        {
            KakakuText.text = SingletonMonoBehaviour<Purchaser>.Instance.KakakuText[(int)KakinKind];
        }
    }

    public void BuyButtonOn()
    {
        // Passes the kind on and does not check initialization itself.
        ShopMSc.BuyButtonOn(KakinKind);
    }
}
