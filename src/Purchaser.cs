using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

using System;

/// <summary>
/// Purchaer.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so the store connection outlives this component and scene loads. Start skips
    /// initialization once it is set.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider; // The Unity Purchasing system.

    //Your product IDs. They should match the ids of your products in your store.
    public static string kProductIDConsumable = "consumable";
    public static string kProductIDNonConsumable = "melvavio.topscorer.removead";
    public static string kProductIDSubscription = "subscription";

    // Apple App Store-specific product identifier for the subscription product.
    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";

    // Google Play Store-specific product identifier subscription product.
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

    /// <summary>
    /// Set only when Start begins initialization. validate reads it to decide whether receipts are
    /// checked.
    /// </summary>
    private bool m_IsGooglePlayStoreSelected;
    private CrossPlatformValidator validator;

    public static Purchaser instance = null;
    /// <summary>
    /// onDone fires only after a validated non-consumable purchase. onClose fires whenever a
    /// purchase or restore flow ends, whatever the outcome.
    /// </summary>
    public delegate void onDoneDelegate();
    public onDoneDelegate onDone;
    public onDoneDelegate onClose;

    // Use this for initialization
    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
        instance = this;
    }

    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            m_IsGooglePlayStoreSelected = Application.platform == RuntimePlatform.Android;
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }
        // Receipts are checked against the store key data and this bundle identifier. A receipt
        // issued for another bundle fails validation.
        validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // Add the non-consumable product to sell / restore by way of its identifier.
        builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable);
        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    public bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void BuyConsumable()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDConsumable);
    }


    public void BuyNonConsumable()
    {
        // Buy the non-consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDNonConsumable);
        // Logged when the purchase is requested, even if BuyProductID starts nothing because the
        // store is not ready.
        GAManager.LogEvent("pay", "buy", "BuyNonConsumable", 1);
    }


    public void BuySubscription()
    {
        // Buy the subscription product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDSubscription);
    }


    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                DebugInfo(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                DebugInfo("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retry initiailization.
            DebugInfo("BuyProductID FAIL. Not initialized.");
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            DebugInfo("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            DebugInfo("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.

            apple.RestoreTransactions((result) =>
            {
              
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                DebugInfo("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                
                // Runs on the restore callback whether result is true or false. Restored products
                // arrive separately through ProcessPurchase.
                if (onClose != null)
                    onClose();

            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            DebugInfo("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        DebugInfo("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;

        // On Android the unlock is rebuilt from receipts at every initialization. The flag becomes
        // true only if some product has a receipt that validates, and false otherwise. Other
        // platforms leave the flag unchanged here.
        if (Application.platform == RuntimePlatform.Android)
        {
            Debug.Log("check googleplay items now " + controller.products.all.Length);
            bool buyed = false;
            foreach (Product p in controller.products.all)
            {
                Debug.Log("------------------------------------------------------------------------------------------------------");

                Debug.Log("item: >" + p.availableToPurchase + "  >" + p.hasReceipt);
                Debug.Log("recipt: >" + p.receipt);

                Debug.Log("------------------------------------------------------------------------------------------------------");
                if (p.availableToPurchase && p.hasReceipt && validate(p.receipt))
                    buyed = true;
            }

            Debug.Log("check item bought " + buyed);

            Cookie.isAuthorizedVersion = buyed;
        }
    }


    /// <summary>
    /// After a failure the controller stays null, so IsInitialized remains false and every buy or
    /// restore only logs.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        DebugInfo("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Every branch returns Complete, so the store never redelivers a purchase at the next launch,
    /// even when validation failed.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable, StringComparison.Ordinal))
        {
            DebugInfo(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            if (validate(args.purchasedProduct.receipt))
            {
            }
            else
                return PurchaseProcessingResult.Complete;
        }
        // Or ... a non-consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
        {
            DebugInfo(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            // Only a validated receipt unlocks. On failure the user sees the buyFail hint, and
            // onClose fires without onDone.
            if (validate(args.purchasedProduct.receipt))
            {
                DebugInfo("Purchase validate sucess !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
                onPurchaseSucess();
                GAManager.LogEvent("pay", "buySucess", "ValidateSucess", 1);
            }
            else
            {
                DebugInfo("Purchase validate Fail !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
                GameHint.create(LM.getText("buyFail"), Color.red);
                GAManager.LogEvent("pay", "buyFail", "ValidateFail", 1);

                if (onClose != null)
                    onClose();

                return PurchaseProcessingResult.Complete;
            }
        }
        // Or ... a subscription product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
        {
            DebugInfo(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Or ... an unknown product has been purchased by this user.
        else
        {
            // Unrecognized products are still completed, so they are not offered again.
            DebugInfo(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            GameHint.create(LM.getText("buyFail"), Color.red);
            GAManager.LogEvent("pay", "buyFail", "otherReason", 1);
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 

        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// The flag is set before onDone, so handlers such as ReplayView.refreshView already see the
    /// unlocked state. The banner is hidden before the callbacks run.
    /// </summary>
    void onPurchaseSucess()
    {
        Cookie.isAuthorizedVersion = true;
        GameHint.create(LM.getText("buySuccess"), Color.green);

        if (ADManager.instance != null)
            ADManager.instance.bannerVisible = false;

        if (onDone != null)
            onDone();

        if (onClose != null)
            onClose();
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        DebugInfo(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));

        GAManager.LogEvent("pay", "buyFail", failureReason.ToString(), 1);

        if (onClose != null)
            onClose();
    }

    /// <summary>
    /// Receipts are checked only on Google Play and Apple platforms. Every other platform treats
    /// any receipt as valid. Validate throws IAPSecurityException for a receipt it rejects, which
    /// yields false.
    /// </summary>
    private bool validate(string receipt)
    {
        // On Google Play, result has a single product ID.
        // On Apple stores, receipts contain multiple products.
        if (m_IsGooglePlayStoreSelected ||
            Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            try
            {
                IPurchaseReceipt[] result = validator.Validate(receipt);
                // For informational purposes, we list the receipt(s)
                Debug.Log("Receipt is valid. Contents:");
                foreach (IPurchaseReceipt productReceipt in result)
                {
                    Debug.Log(productReceipt.productID);
                    Debug.Log(productReceipt.purchaseDate);
                    Debug.Log(productReceipt.transactionID);

                    GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
                    if (null != google)
                    {
                        Debug.Log(google.purchaseState);
                        Debug.Log(google.purchaseToken);
                    }

                    AppleInAppPurchaseReceipt apple = productReceipt as AppleInAppPurchaseReceipt;
                    if (null != apple)
                    {
                        Debug.Log(apple.originalTransactionIdentifier);
                        Debug.Log(apple.subscriptionExpirationDate);
                        Debug.Log(apple.cancellationDate);
                        Debug.Log(apple.quantity);
                    }

                    // The result is decided inside the loop, as soon as the first listed receipt
                    // has been logged.
                    return true;
                }
            }
            catch (IAPSecurityException)
            {
                Debug.Log("Invalid receipt, not unlocking content");
                return false;
            }
        }
        return(true);
    }

    private void DebugInfo(string str)
    {
        Debug.Log(str);
    }
}
