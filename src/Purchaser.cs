/*
 * Sells three consumable coin packs through Unity IAP. Start registers the three product IDs and
 * starts the store with this object as listener, and OnInitialized keeps the controller that the
 * three buy methods need through BuyProductID. When the store reports a purchase, ProcessPurchase
 * finds the product's place among the three IDs and uses that one index to pick the coin amount
 * from DataBase and the coin object shown in the celebration. The coins are saved to PlayerPrefs
 * and the cloud before anything is shown.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Coin purchases through the store.
/// </summary>
public class Purchaser : Singleton<Purchaser>, IStoreListener
{
    // Placeholders; each must match the consumable product ID registered in the stores.
    const string coin1ProductId = "YOUR_PRODUCT_ID_COIN_40";
    const string coin2ProductId = "YOUR_PRODUCT_ID_COIN_120";
    const string coin3ProductId = "YOUR_PRODUCT_ID_COIN_350";

    // The celebration shown after a paid purchase.
    public GameObject inAppEventAniObj;

    private IStoreController storeController;

    void Start()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(coin1ProductId, ProductType.Consumable);
        builder.AddProduct(coin2ProductId, ProductType.Consumable);
        builder.AddProduct(coin3ProductId, ProductType.Consumable);
        // Initialization runs asynchronously: the store later calls OnInitialized or
        // OnInitializeFailed on this object, and until OnInitialized runs, storeController stays
        // null.
        UnityPurchasing.Initialize(this, builder);
    }

    public void Coin1Buy()
    {
        BuyProductID(coin1ProductId);
    }

    public void Coin2Buy()
    {
        BuyProductID(coin2ProductId);
    }

    public void Coin3Buy()
    {
        BuyProductID(coin3ProductId);
    }

    void BuyProductID(string productId)
    {
        // A buy pressed before OnInitialized, or after a failed initialization, only logs and does
        // nothing.
        if (storeController == null)
        {
            Debug.Log("Purchase fail: store not initialized");
            return;
        }

        storeController.InitiatePurchase(productId);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("Store initialized");
        storeController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Store initialize fail: " + error);
    }

    /// <summary>
    /// A paid purchase: adds the coins, saves, and plays the celebration with the bought coin; the
    /// counter shows the new total when the coin lands.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        string productId = args.purchasedProduct.definition.id;
        // The position here (0, 1 or 2) indexes the coin amounts and the coin objects below, so
        // all three arrays must keep the same order; for example coin2ProductId gives index 1, so
        // DataBase.addCoin2 coins and Get120CoinObj.
        int index = Array.IndexOf(new string[] { coin1ProductId, coin2ProductId, coin3ProductId }, productId);

        if (index < 0)
        {
            Debug.Log("Purchase of unknown product: " + productId);
            // Complete marks the purchase as finished even though no coins are added for an
            // unknown product.
            return PurchaseProcessingResult.Complete;
        }

        int addCoin = new int[] { DataBase.addCoin1, DataBase.addCoin2, DataBase.addCoin3 }[index];
        Debug.Log("Purchase success: " + productId + ", coin +" + addCoin);

        // Saved at once under the same "Coin" key that ListManager reads for the coin counter, so
        // the coins are kept even if the celebration never plays.
        PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + addCoin);
        PlayerPrefs.Save();
        GPGSMng.GetInstance.SaveToCloud();

        GameObject eventObj = Instantiate(inAppEventAniObj);
        InAppEventAni eventAni = eventObj.GetComponent<InAppEventAni>();
        GameObject[] coinObjs = { eventAni.Get40CoinObj, eventAni.Get120CoinObj, eventAni.Get350CoinObj };

        // Only the bought coin is shown.
        for (int i = 0; i < coinObjs.Length; i++)
        {
            coinObjs[i].SetActive(i == index);
        }

        eventAni.aniObj = coinObjs[index];
        eventObj.SetActive(true);
        // The celebration is placed under the UI object that the current scene's manager
        // registered in its Start, such as ListManager, and centred there.
        eventObj.transform.SetParent(DataBase.GetInstance.curUiObj.transform);
        eventObj.transform.localPosition = new Vector3(0, 0);

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("Purchase fail: " + (product != null ? product.definition.id : "") + ", " + failureReason);
    }
}
