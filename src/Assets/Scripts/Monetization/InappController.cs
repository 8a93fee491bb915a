/*
 * Sets up Unity IAP with six consumable coin packs, each using the same ID on Google Play and the
 * Apple App Store. The store controller and extensions are kept in static fields, so
 * initialization runs once per session even across several instances. OnInitialized fills the pack
 * labels with fixed text. ProcessPurchase credits coins and sets the no-ads flag for any pack.
 * BuyConsumable does not use the store at all: it hands the request to MyAdsManager.PayProp.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class InappController : MonoBehaviour,
    IStoreListener

{
    /// <summary>
    /// Static, so a new instance of this component finds the store already initialized and skips
    /// setup.
    /// </summary>
    static private IStoreController m_StoreController;

    static private IExtensionProvider m_StoreExtensionProvider;

    private static string pack1Consumable = "com.lanbenex.insatiaio.pack1";
    private static string pack2Consumable = "com.lanbenex.insatiaio.pack2";
    private static string pack3Consumable = "com.lanbenex.insatiaio.pack3";
    private static string pack4Consumable = "com.lanbenex.insatiaio.pack4";
    private static string pack5Consumable = "com.lanbenex.insatiaio.pack5";
    private static string pack6Consumable = "com.lanbenex.insatiaio.pack6";

    private static string kProductIDNonConsumable = "com.lanbenex.insatiaio.noads";

    private static string kProductNameNoAds = "com.lanbenex.insatiaio.noads";

    public Text pack1Price;
    public Text pack2Price;
    public Text pack3Price;
    public Text pack4Price;
    public Text pack5Price;
    public Text pack6Price;

    public GameObject coinPanel;

    // Start is called before the first frame update
    void Start()
    {
        // Avoids starting a second initialization when an earlier instance already completed one.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }

    }
    public void InitializePurchasing()
    {
        // A second guard, because InitializePurchasing is public and can be called directly.
        if (IsInitialized())
        {
            return;
        }

        // Products added to this builder form the catalog that the store is asked to load.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        //600
        builder.AddProduct(pack1Consumable, ProductType.Consumable, new IDs
        {
            { pack1Consumable, GooglePlay.Name},
            { pack1Consumable, AppleAppStore.Name}
        });

        //1300
        builder.AddProduct(pack2Consumable, ProductType.Consumable, new IDs
        {
            { pack2Consumable, GooglePlay.Name},
            { pack2Consumable, AppleAppStore.Name}
        });

        //4200
        builder.AddProduct(pack3Consumable, ProductType.Consumable, new IDs
        {
            { pack3Consumable, GooglePlay.Name},
            { pack3Consumable, AppleAppStore.Name}
        });

        //9500
        builder.AddProduct(pack4Consumable, ProductType.Consumable, new IDs
        {
            { pack4Consumable, GooglePlay.Name},
            { pack4Consumable, AppleAppStore.Name}
        });

        //20000
        builder.AddProduct(pack5Consumable, ProductType.Consumable, new IDs
        {
            { pack5Consumable, GooglePlay.Name},
            { pack5Consumable, AppleAppStore.Name}
        });

        //56000
        builder.AddProduct(pack6Consumable, ProductType.Consumable, new IDs
        {
            { pack6Consumable, GooglePlay.Name},
            { pack6Consumable, AppleAppStore.Name}
        });
        // Initialization is asynchronous, and the result comes back through OnInitialized or
        // OnInitializeFailed on this object.
        UnityPurchasing.Initialize(this, builder);
    }
    bool IsInitialized()
    {
        // Both fields are set only in OnInitialized, so this stays false until the store has
        // loaded, and after a failed initialization.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }
    /// <summary>
    /// Pack numbers 1 to 6 map to PayProp indices 0 to 5, along with an amount and a label; for
    /// example, 3 sends index 2 with 12f. Any other number does nothing.
    /// </summary>
    public void BuyConsumable(int packNumber)
    {

        switch (packNumber)
        {
            case 1:
                MyAdsManager._instance.PayProp(0, 2f, "600蛇币");//2USD
              
                break;
            case 2:
                MyAdsManager._instance.PayProp(1, 4f, "1300蛇币");//4USD

                break;
            case 3:
                MyAdsManager._instance.PayProp(2, 12f, "4200蛇币");//12USD

                break;
            case 4:
                MyAdsManager._instance.PayProp(3, 24f, "9500蛇币");//24USD

                break;
            case 5:
                MyAdsManager._instance.PayProp(4, 48f, "20000蛇币");//48USD

                break;
            case 6:
                MyAdsManager._instance.PayProp(5, 96f, "56000蛇币");//96USD

                break;
            default:
                break;
        }
    }

    public void CloseCoinPanel()
    {
        // The check only skips a redundant SetActive call; the later call to PlayCommonInsert runs
        // either way.
        if (coinPanel.activeSelf == true)
        {
            coinPanel.SetActive(false);
        }
        // Closing the panel and opening it both call PlayCommonInsert.
        MyAdsManager._instance.PlayCommonInsert();
    }

    public void OpenCoinPanel()
    {
        Debug.Log("2020-----OpenCoinPanel-");
        if (coinPanel.activeSelf == false)
        {
            coinPanel.SetActive(true);
        }
        MyAdsManager._instance.PlayCommonInsert();
    }

    public void BuyNonConsumable()
    {
    }

    void BuyProductID(string productId)
    {

        // Any exception from the lookup or the purchase call is caught and logged, so it does not
        // reach the caller.
        try
        {
            if (IsInitialized())
            {
                // The lookup uses the store-independent ID that was registered with the builder.
                Product product = m_StoreController.products.WithID(productId);

                // The product is null when the ID is not in the loaded catalog;
                // availableToPurchase is false when the store reports it cannot be bought.
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // This only starts the purchase; the outcome arrives later in ProcessPurchase
                    // or OnPurchaseFailed.
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            // Only Apple builds reach this point, where the Apple extension is available.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // The callback only reports whether the restore request succeeded; restored
            // transactions are delivered through ProcessPurchase.
            apple.RestoreTransactions((result) =>
            {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    // 
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {

        // Setting both fields here makes IsInitialized return true from now on.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        // Each pack label gets fixed text instead of the store's price; labels for products not
        // matched here are left as they were.
        foreach (Product product in m_StoreController.products.all)
        {
            if (product.definition.id.Equals(pack1Consumable))
            {
                pack1Price.text = "视频获取";
            }
            else if (product.definition.id.Equals(pack2Consumable))
            {
                pack2Price.text = "视频获取";
            }
            else if (product.definition.id.Equals(pack3Consumable))
            {
                pack3Price.text = "暂未开启";
            }
            else if (product.definition.id.Equals(pack4Consumable))
            {
                pack4Price.text = "暂未开启";
            }
            else if (product.definition.id.Equals(pack5Consumable))
            {
                pack5Price.text = "暂未开启";
            }
            else if (product.definition.id.Equals(pack6Consumable))
            {
                pack6Price.text = "暂未开启";
            }


        }
    }


    /// <summary>
    /// A failure is only logged, and m_StoreController stays null, so the next Start on an instance
    /// tries to initialize again.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {

        // The comparison is ordinal and exact, so the ID must match character for character.
        if (String.Equals(args.purchasedProduct.definition.id, pack1Consumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // Adding to coinCountPlayerHas goes through its setter, which saves the new total and
            // refreshes the coin text; for pack 4 the total rises by 9500.
            Items.coinCountPlayerHas += 600;
            // Every pack also turns on the no-ads flag.
            Items.IsNoAds = true;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, pack2Consumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            Items.coinCountPlayerHas += 1300;
            Items.IsNoAds = true;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, pack3Consumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            Items.coinCountPlayerHas += 4200;
            Items.IsNoAds = true;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, pack4Consumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            Items.coinCountPlayerHas += 9500;
            Items.IsNoAds = true;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, pack5Consumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            Items.coinCountPlayerHas += 20000;
            Items.IsNoAds = true;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, pack6Consumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            Items.coinCountPlayerHas += 56000;
            Items.IsNoAds = true;
        }

        // Analytics are logged for any product ID, including one that matched none of the packs
        // and credited nothing.
        AnalyticLogManager.InnAppBuy(args.purchasedProduct.definition.id);
        // Complete tells Unity IAP the purchase is finished, so the store does not deliver it
        // again.
        return PurchaseProcessingResult.Complete;

    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // The failure log shows the store-specific ID rather than the shared product ID.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
