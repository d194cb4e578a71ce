using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Starts the store with the non-consumable product "fullgame", tells whether a product has a receipt, and
/// raises OnPurchaseNonConsumable when a purchase completes.
/// </summary>
public class PurchaseManager : MonoBehaviour, IStoreListener
{
    public delegate void OnSuccessNonConsumable(PurchaseEventArgs args);
    public static event OnSuccessNonConsumable OnPurchaseNonConsumable;
    static IStoreController m_StoreController;

    void Awake()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct("fullgame", ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (OnPurchaseNonConsumable != null)
        {
            OnPurchaseNonConsumable(args);
        }
        return PurchaseProcessingResult.Complete;
    }

    public static bool CheckBuyState(string id)
    {
        Product product = m_StoreController.products.WithID(id);
        return product != null && product.hasReceipt;
    }
}
