/*
 * In-app purchases over UnityEngine.Purchasing: PurchaserInit (called on every result screen)
 * initialises the store once, fills KakakuText with each EN_BUY_KIND's price and sets
 * KakinInitOKFlg. A paid purchase grants its kind: the point pack adds points, HP and
 * jump raise their level by one, remove-ads sets DelAdsFlg and destroys the banner; then the data
 * is saved and an open shop is redrawn.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Handles in-app purchases as a game-long singleton. PurchaserInit registers every id in
/// ProductIds as a consumable and starts store initialisation. OnInitialized stores the controller
/// and extensions, fills KakakuText by index and raises KakinInitOKFlg. The Buy methods go through
/// BuyProductID, and the store then calls ProcessPurchase. ProcessPurchase maps the id back to an
/// EN_BUY_KIND by its array index, grants it, saves, and redraws any open shop.
/// </summary>
public class Purchaser : SingletonMonoBehaviour<Purchaser>, IStoreListener
{
    /// <summary>
    /// Order must follow EN_BUY_KIND, since ids are looked up by (int)kind and mapped back by array
    /// index.
    /// </summary>
    static readonly string[] ProductIds = { "point_s", "hp_up", "jump_up", "del_ads" };
    const decimal PointPackNum = 1000;

    private IStoreController m_StoreController;
    private IExtensionProvider m_StoreExtensionProvider;

    [HideInInspector] public bool KakinInitOKFlg;
    /// <summary>
    /// Filled in the same index order as ProductIds once the store initialises.
    /// </summary>
    [HideInInspector] public string[] KakakuText = new string[(int)EN_BUY_KIND.MAX_COUNT];

    void Awake()
    {
        if (this != Instance)
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this);
        KakinInitOKFlg = false;
    }

    public void PurchaserInit()
    {
        // Returns only once both the controller and the extensions are set. A second call made
        // before OnInitialized runs starts initialisation again.
        if (IsInitialized()) { return; }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (string id in ProductIds)
        {
            // All four ids are registered as Consumable, including the level raises and ad
            // removal.
            builder.AddProduct(id, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void Buy_Point_S_Consumable() { BuyProductID(EN_BUY_KIND.POINT_S); }
    public void Buy_HpUp_Consumable() { BuyProductID(EN_BUY_KIND.HP_UP); }
    public void Buy_JumpUp_Consumable() { BuyProductID(EN_BUY_KIND.JUMP_UP); }
    public void Buy_DelAds_Consumable() { BuyProductID(EN_BUY_KIND.DEL_ADS); }

    void BuyProductID(EN_BUY_KIND kind)
    {
        // When the store is not ready, this starts initialisation and drops the purchase, so the
        // player has to press again.
        if (!IsInitialized())
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
            PurchaserInit();
            return;
        }

        Product product = m_StoreController.products.WithID(ProductIds[(int)kind]);
        if (product != null && product.availableToPurchase)
        {
            m_StoreController.InitiatePurchase(product);
        }
        else
        {
            Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
        }
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // The result is only logged, and any restored purchases arrive through ProcessPurchase.
        m_StoreExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions((result) =>
        {
            Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
        });
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        for (int i = 0; i < ProductIds.Length; i++)
        {
            Product product = controller.products.WithID(ProductIds[i]);
            // A product missing from the store leaves an empty price string.
            KakakuText[i] = product != null ? product.metadata.localizedPriceString : "";
        }
        KakinInitOKFlg = true;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        string id = args.purchasedProduct.definition.id;
        PlayerDataManagerScript PDataMSc = SingletonMonoBehaviour<PlayerDataManagerScript>.Instance;
        // An unknown id gives -1, which matches no case and falls to default. That returns
        // Complete without saving.
        int kind = Array.IndexOf(ProductIds, id);
        switch ((EN_BUY_KIND)kind)
        {
            case EN_BUY_KIND.POINT_S:
                PDataMSc.AddPoint(PointPackNum);
                break;
            case EN_BUY_KIND.HP_UP:
                // Reads the current HP level from GameData.LvData and writes it back raised by
                // one. For example, level 3 becomes 4.
                PDataMSc.SetLvData(EN_LV_KIND.HP, PDataMSc.GameData.LvData[(int)EN_LV_KIND.HP] + 1);
                break;
            case EN_BUY_KIND.JUMP_UP:
                PDataMSc.SetLvData(EN_LV_KIND.JUMP, PDataMSc.GameData.LvData[(int)EN_LV_KIND.JUMP] + 1);
                break;
            case EN_BUY_KIND.DEL_ADS:
                // The flag is set straight on GameData and persisted by the SaveData call below.
                PDataMSc.GameData.DelAdsFlg = true;
                SingletonMonoBehaviour<AdManager>.Instance.DestroyBanner();
                break;
            default:
                Debug.Log("ProcessPurchase: FAIL. Unrecognized product: " + id);
                return PurchaseProcessingResult.Complete;
        }
        PDataMSc.SaveData();

        // Finds an open shop in the scene. When none is open, nothing is redrawn.
        ShopManagerScript shop = FindObjectOfType<ShopManagerScript>();
        if (shop != null)
        {
            shop.ReDrawBuyObj();
        }
        // Complete marks the purchase as handled, so the store does not deliver it again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("OnPurchaseFailed: " + (product != null ? product.definition.id : "") + ", PurchaseFailureReason: " + failureReason);
    }
}
