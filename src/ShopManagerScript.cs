/*
 * Runs the purchase panel opened from the result screen. ReDrawBuyObj shows or hides purchase
 * entries from saved upgrade levels and dims the ad-removal entry once it is owned, and the button
 * handlers pass the chosen product to the purchaser singleton. A 0.1 second timer in Update blocks
 * repeated taps. BackButtonOn saves, hands control back to ResultManagerScript.KakinClose and
 * hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ShopManagerScript : MonoBehaviour {

	//パワーアップ関係のオブジェクト
	[SerializeField] private ResultManagerScript ResultManagerSc;

	//ポイント関係
	[SerializeField] private BuyScript[] BuySc;
	private PlayerDataManagerScript PDataMSc;
	private Purchaser Purch;
	[SerializeField] private TextMeshProUGUI PointText;
	[SerializeField] private GameObject FukuGenObj;

	/// <summary>
	/// Set by a purchase or restore tap; Update counts ButtonTouchCt down by frame time and clears
	/// the flag at zero, e.g. 0.1 s at 30 fps lasts about three frames.
	/// </summary>
	private bool ButtonTouchFlg;
	private float ButtonTouchCt;

	[SerializeField] private CanvasGroup DelAdsCanvas;

	void Awake(){
		Purch = SingletonMonoBehaviour<Purchaser>.Instance;
		PDataMSc = SingletonMonoBehaviour<PlayerDataManagerScript>.Instance;
	}

	void Start () {
		ReDrawBuyObj ();


		SingletonMonoBehaviour<GameManagerScript>.Instance.BackButtonAction = BackButtonOn;


		SetPointNumLabel ();

        ButtonTouchFlg = false;
        ButtonTouchCt = 0f;
	}

	//更新処理
	void Update(){
        //タッチしたら０．１秒間連続しないようにする
        if (ButtonTouchFlg && ButtonTouchCt > 0f)
        {
            ButtonTouchCt -= Time.deltaTime;
            if (ButtonTouchCt <= 0f)
            {
                ButtonTouchFlg = false;
            }
        }
	}
	//ポイント表示
	private void SetPointNumLabel(){
		PointText.text = string.Format("{0:#,##0}", PDataMSc.GameData.Point);
	}

	//課金ボタンの買取ボタン判断
	public void ReDrawBuyObj()
	{
		// Entries 1 and 2 stay purchasable while LvData[3] and LvData[4] are below 4.
		if (PDataMSc.GameData.LvData[3] < 4){
			BuySc [1].gameObject.SetActive (true);
		} else {
			BuySc [1].gameObject.SetActive (false);
		}
		if (PDataMSc.GameData.LvData[4] < 4){
			BuySc [2].gameObject.SetActive (true);
		} else {
			BuySc [2].gameObject.SetActive (false);
		}

		if (PDataMSc.GameData.DelAdsFlg == true) {
			DelAdsCanvas.alpha = 0.5f;
		} else {
			DelAdsCanvas.alpha = 1.0f;
		}
        FukuGenObj.SetActive(false);

        SetPointNumLabel();

	}

	public void FukuGenButtonOn()
	{
        if (ButtonTouchFlg)
        {
            return;
        }
        ButtonTouchFlg = true;
        ButtonTouchCt = 0.1f;
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
        Purch.RestorePurchases();
	}

	public void BuyButtonOn(EN_BUY_KIND kakin_kind)
	{
		Debug.Log("BuyButtonOn ButtonTouchFlg = " + ButtonTouchFlg);
        if (ButtonTouchFlg)
        {
            return;
        }

		// Ad removal is ignored once owned; this return comes before the tap timer starts.
		if (PDataMSc.GameData.DelAdsFlg == true && kakin_kind == EN_BUY_KIND.DEL_ADS) {
			return;
		}


        ButtonTouchFlg = true;
        ButtonTouchCt = 0.1f;

        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);

        //Webを開くとLoadされるのでデータ保存して置く
        PDataMSc.WebWaitFlg = true;


        //課金起動    商品ID（エディターで編集する文字列）
        if (kakin_kind == EN_BUY_KIND.DEL_ADS)
        {
			Purch.Buy_DelAds_Consumable();
        }
        else if (kakin_kind == EN_BUY_KIND.POINT_S)
        {
			Debug.Log("ポイント課金");
			Purch.Buy_Point_S_Consumable();
        }
		else if (kakin_kind == EN_BUY_KIND.HP_UP)
		{
			Purch.Buy_HpUp_Consumable();
		}
		else if (kakin_kind == EN_BUY_KIND.JUMP_UP)
		{
			Purch.Buy_JumpUp_Consumable();
		}
		
	}
	
	public void BackButtonOn()
	{
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
        PDataMSc.SaveData();    //バッグ
		// KakinClose redraws the points, unlocks the result buttons and restores the title back
		// action before the panel hides.
		ResultManagerSc.KakinClose ();
		this.gameObject.SetActive (false);
	}
}
