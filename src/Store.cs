using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

public class Store : MonoBehaviour, IStoreListener
{
    public VirtualCurrency[] currencies;
    public ConsumableProduct[] consumableProducts;
    public NonConsumableProduct[] nonConsumableProducts;
    public SubscriptionProduct[] subscriptionProducts;

    public static bool isRemoveAd;
    public static Store Instance;
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    public delegate void PurchaseComplete(string id, bool success);

    public static PurchaseComplete OnPurchaseComplete;

    public delegate void StoreInitialized();

    public static StoreInitialized OnStoreInitialized;

    public const string DEFAULT_VIRTUAL_CURENCY = "VIRTUAL_CURRENCY";
    public const string DEFAULT_REMOVE_AD = "iw_no_ads";

    private string waitProductIdToBuy = "";

    private void Awake()
    {
    }

    // Start is called before the first frame update
    private void Start()
    {
    }

    public void InitializePurchasing()
    {
    }

    private bool IsInitialized()
    {
        return false;
    }

    public static void Buy(string id)
    {
    }

    public static void GiveProduct(string id, int amount)
    {
    }

    public static void Restore()
    {
    }

    public int GetItemPrice(string id)
    {
        return 0;
    }

    public static int GetBalance(string id)
    {
        return 0;
    }

    public bool IsPurchasedRemoveAd()
    {
        return false;
    }

    public static void BuyRemoveAd()
    {
    }

    public bool IsPurchased(string id)
    {
        return false;
    }

    private void BuyProductID(string productId)
    {
    }

    private void WaitforToFinishInitialization(string productId)
    {
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        if (OnStoreInitialized != null)
            OnStoreInitialized();
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        if (OnStoreInitialized != null)
            OnStoreInitialized();
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (args.purchasedProduct.definition.id == DEFAULT_REMOVE_AD)
        {
            isRemoveAd = true;
            PlayerPrefs.SetInt("REMOVE_AD", 1);
        }

        if (OnPurchaseComplete != null)
            OnPurchaseComplete(args.purchasedProduct.definition.id, true);

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        if (OnPurchaseComplete != null)
            OnPurchaseComplete(product.definition.id, false);
    }

    public static ProductMetadata GetProductMetaData(string productId)
    {
        return null;
    }
}
