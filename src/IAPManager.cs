using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Main class for Unity IAP support
/// </summary>
public class IAPManager : IStoreListener
{
    private static IAPManager instance;

    private ConfigurationBuilder m_builder;
    private IStoreController m_StoreController;
    private IExtensionProvider m_StoreExtensionProvider;

    public static IAPManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new IAPManager();
            }
            return instance;
        }
    }

    public IAPManager()
    {
        m_builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // product
        m_builder.AddProduct(Balance.NoAdsId, ProductType.NonConsumable);

        // initialize
        Initialize();
    }

    /// <summary>
    /// Initialize Unity IAP
    /// </summary>
    public void Initialize()
    {
        if (!IsInitialized())
        {
            UnityPurchasing.Initialize(this, m_builder);
        }
    }

    /// <summary>
    /// Check is initialized
    /// </summary>
    public bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    // Purchase Products

    public void BuyNoAds()
    {
        if (m_StoreController != null)
        {
            Debug.Log("UNITY IAP: " + m_StoreController.products.WithID(Balance.NoAdsId).metadata.localizedPrice);
            m_StoreController.InitiatePurchase(Balance.NoAdsId);
        }
    }

    // This should only be called once.
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, Balance.NoAdsId, StringComparison.Ordinal))
        {
            PlayerData.IsPaid = true;
            ADSManager.Action_IsPayer();
            ActionController.AfterPurchasing(args.purchasedProduct.definition.id, (double)args.purchasedProduct.metadata.localizedPrice);
        }

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    /// <summary>
    /// Restore purchase
    /// </summary>
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ...
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }
}
