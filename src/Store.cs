/*
 * Sells in-app items through Unity IAP and a coin balance: real-money products are registered with
 * the billing service, while non-consumables priced in virtual currency are paid for locally from
 * PlayerPrefs-backed balances. Start builds the catalogue and initialises purchasing; Buy settles
 * a virtual purchase at once or hands the id to the store controller, queuing it if initialisation
 * has not finished. Unity IAP then calls OnInitialized, OnInitializeFailed, ProcessPurchase or
 * OnPurchaseFailed, which grant rewards and raise the static OnPurchaseComplete and
 * OnStoreInitialized delegates. The remove-ads state is kept in a static field and a PlayerPrefs
 * key.
 */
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
    /// <summary>
    /// Static, so the controller and extensions outlive a single Store instance; IsInitialized
    /// needs both set.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    public delegate void PurchaseComplete(string id, bool success);

    public static PurchaseComplete OnPurchaseComplete;

    public delegate void StoreInitialized();

    public static StoreInitialized OnStoreInitialized;

    public const string DEFAULT_VIRTUAL_CURENCY = "VIRTUAL_CURRENCY";
    public const string DEFAULT_REMOVE_AD = "iw_no_ads";

    /// <summary>
    /// Holds one product id awaiting initialisation; an empty string means none, and a newer
    /// request overwrites an older one.
    /// </summary>
    private string waitProductIdToBuy = "";

    private void Awake()
    {
        Instance = this;
        // Restores the remove-ads state that ProcessPurchase saved.
        isRemoveAd = PlayerPrefs.GetInt("REMOVE_AD", 0) == 1;
    }

    // Start is called before the first frame update
    private void Start()
    {
        InitializePurchasing();
    }

    public void InitializePurchasing()
    {
        // Stays false until OnInitialized stores both objects, so calls made before then start
        // initialisation again.
        if (IsInitialized()) return;

        // Only products paid with real money go to the billing service; virtual ones are paid here.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // The remove-ads id is registered even if no array lists it; null arrays count as empty.
        builder.AddProduct(DEFAULT_REMOVE_AD, ProductType.NonConsumable);
        foreach (var product in consumableProducts ?? new ConsumableProduct[0])
            builder.AddProduct(product.id, ProductType.Consumable);
        foreach (var product in nonConsumableProducts ?? new NonConsumableProduct[0])
        {
            if (product.currencyType == CurrencyType.REAL)
                builder.AddProduct(product.id, ProductType.NonConsumable);
        }
        foreach (var product in subscriptionProducts ?? new SubscriptionProduct[0])
            builder.AddProduct(product.subscriptionID, ProductType.Subscription);

        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public static void Buy(string id)
    {
        // Only non-consumables are searched, so consumables, subscriptions and remove-ads always
        // take the billing path.
        var product = System.Array.Find(Instance.nonConsumableProducts ?? new NonConsumableProduct[0], p => p.id == id);
        if (product != null && product.currencyType == CurrencyType.VIRTUAL)
        {
            // Example: price 100 with a balance of 120 pays and leaves 20; a balance of 90 reports
            // failure and changes nothing.
            var paid = GetBalance(product.virtualCurrencyID) >= product.price;
            if (paid)
            {
                GiveProduct(product.virtualCurrencyID, -product.price);
                // This flag of 1 is what IsPurchased checks for virtual items.
                PlayerPrefs.SetInt(id, 1);
            }

            if (OnPurchaseComplete != null)
                OnPurchaseComplete(id, paid);
            return;
        }

        Instance.BuyProductID(id);
    }

    public static void GiveProduct(string id, int amount)
    {
        // Every virtual currency is the game's one coin count.
        if (IsVirtualCurrency(id))
            PPController.AddCoin(amount);
        else
            PlayerPrefs.SetInt(id, PlayerPrefs.GetInt(id, 0) + amount);
    }

    public static void Restore()
    {
        // Restoring needs the platform store's extensions; the billing service here restores nothing.
    }

    public int GetItemPrice(string id)
    {
        var product = System.Array.Find(nonConsumableProducts ?? new NonConsumableProduct[0], p => p.id == id);
        return product != null ? product.price : 0;
    }

    public static int GetBalance(string id)
    {
        // Any recognised currency id reads the shared coin count; other ids read their own
        // PlayerPrefs integer, defaulting to 0.
        return IsVirtualCurrency(id) ? PPController.GetItem(PPKeys.Coin) : PlayerPrefs.GetInt(id, 0);
    }

    private static bool IsVirtualCurrency(string id)
    {
        // The default id matches even before Instance is set; other ids need Instance and its
        // currencies list.
        return id == DEFAULT_VIRTUAL_CURENCY
               || (Instance != null && System.Array.Exists(Instance.currencies ?? new VirtualCurrency[0], c => c.id == id));
    }

    public bool IsPurchasedRemoveAd()
    {
        return isRemoveAd;
    }

    public static void BuyRemoveAd()
    {
        Buy(DEFAULT_REMOVE_AD);
    }

    public bool IsPurchased(string id)
    {
        if (id == DEFAULT_REMOVE_AD) return isRemoveAd;
        // Virtual purchases are kept in PlayerPrefs; real ones carry the billing receipt.
        if (PlayerPrefs.GetInt(id, 0) == 1) return true;
        // Before initialisation, a real-money item reports false unless its PlayerPrefs flag is 1.
        var product = IsInitialized() ? m_StoreController.products.WithID(id) : null;
        return product != null && product.hasReceipt;
    }

    private void BuyProductID(string productId)
    {
        if (!IsInitialized())
        {
            WaitforToFinishInitialization(productId);
            return;
        }

        m_StoreController.InitiatePurchase(productId);
    }

    // The purchase starts once the store has initialised, or fails with it.
    private void WaitforToFinishInitialization(string productId)
    {
        waitProductIdToBuy = productId;
        InitializePurchasing();
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        if (OnStoreInitialized != null)
            OnStoreInitialized();

        // The pending id is cleared before buying so a repeated callback cannot resend it.
        if (waitProductIdToBuy != "")
        {
            var productId = waitProductIdToBuy;
            waitProductIdToBuy = "";
            BuyProductID(productId);
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Listeners hear that initialisation ended even on failure, and a queued purchase reports
        // failure instead of starting.
        if (OnStoreInitialized != null)
            OnStoreInitialized();

        if (waitProductIdToBuy != "")
        {
            var productId = waitProductIdToBuy;
            waitProductIdToBuy = "";
            if (OnPurchaseComplete != null)
                OnPurchaseComplete(productId, false);
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Saving the key here lets Awake restore remove-ads on the next launch.
        if (args.purchasedProduct.definition.id == DEFAULT_REMOVE_AD)
        {
            isRemoveAd = true;
            PlayerPrefs.SetInt("REMOVE_AD", 1);
        }

        // A consumable pack adds its balance to its virtual currency.
        var consumable = System.Array.Find(consumableProducts ?? new ConsumableProduct[0], p => p.id == args.purchasedProduct.definition.id);
        if (consumable != null)
            GiveProduct(consumable.virtualCurrencyID, consumable.balance);

        if (OnPurchaseComplete != null)
            OnPurchaseComplete(args.purchasedProduct.definition.id, true);

        // Complete tells Unity IAP the purchase is finished, so it is not delivered again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        if (OnPurchaseComplete != null)
            OnPurchaseComplete(product.definition.id, false);
    }

    public static ProductMetadata GetProductMetaData(string productId)
    {
        // Gives null before initialisation or for an unknown id.
        var product = m_StoreController != null ? m_StoreController.products.WithID(productId) : null;
        return product != null ? product.metadata : null;
    }
}
