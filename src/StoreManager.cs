/*
 * A store whose balances and owned products live in PlayerPrefs, with the product tables set on
 * the one instance that Awake records. Buy pays for products priced in a virtual currency out of
 * that currency's balance, and passes every other id to Billing. GiveProduct credits a currency,
 * credits a consumable's amount or marks a product owned, and it serves paid purchases, restores
 * and direct gifts alike. Each outcome is announced through OnPurchaseComplete. Both static events
 * are cleared when the instance is destroyed.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The store behind PurchaseManager. Holds the product tables set in the scene, keeps balances and
/// owned products in PlayerPrefs, sells products priced in a virtual currency for that currency and
/// hands real-money products to the app store's billing.
/// </summary>
public class StoreManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. The lookups below read the product tables through it, and they treat a missing
    /// instance as having no products.
    /// </summary>
    public static StoreManager Instance;

    public static event Action OnStoreInitialized;

    /// <summary>
    /// Carries the product id and whether it succeeded.
    /// </summary>
    public static event Action<string, bool> OnPurchaseComplete;

    public VirtualCurrency[] virtualCurrencies;
    public ConsumableProduct[] consumableProducts;
    public NonConsumableProduct[] nonConsumableProducts;

    public string removeAdID = "remove_ads";

    /// <summary>
    /// Balances are stored under BALANCE_KEY plus the currency id, and ownership under
    /// PURCHASED_KEY plus the product id. PlayerPrefs returns 0 for keys never set, so a new player
    /// starts at 0 and owns nothing.
    /// </summary>
    private const string BALANCE_KEY = "store_balance_";
    private const string PURCHASED_KEY = "store_purchased_";

    void Awake()
    {
        Instance = this;
    }

    // Every OnEnable has run by now, so PurchaseManager has subscribed.
    void Start()
    {
        if (OnStoreInitialized != null)
            OnStoreInitialized();
    }

    // The scene's subscribers go with it.
    void OnDestroy()
    {
        OnStoreInitialized = null;
        OnPurchaseComplete = null;
    }

    public static int GetBalance(string id)
    {
        return PlayerPrefs.GetInt(BALANCE_KEY + id);
    }

    public static bool IsPurchased(string id)
    {
        return PlayerPrefs.GetInt(PURCHASED_KEY + id) == 1;
    }

    public static bool IsPurchasedRemoveAd()
    {
        return Instance != null && IsPurchased(Instance.removeAdID);
    }

    /// <summary>
    /// Gives a virtual currency or a consumable's amount of it, or makes any other product owned.
    /// </summary>
    public static void GiveProduct(string id, int amount)
    {
        ConsumableProduct consumable = FindConsumable(id);

        // A consumable adds its balance times amount to its currency, so one 1000 pack with amount
        // 1 adds 1000. A currency id adds amount itself, and any other id, whether listed or not,
        // is marked owned.
        if (consumable != null)
        {
            PlayerPrefs.SetInt(BALANCE_KEY + consumable.virtualCurrencyID, GetBalance(consumable.virtualCurrencyID) + consumable.balance * amount);
        }
        else if (IsVirtualCurrency(id))
        {
            PlayerPrefs.SetInt(BALANCE_KEY + id, GetBalance(id) + amount);
        }
        else
        {
            PlayerPrefs.SetInt(PURCHASED_KEY + id, 1);
        }

        // Every branch reports success, so subscribers hear about gifts and restores as well as
        // purchases.
        Complete(id, true);
    }

    public static void Buy(string id)
    {
        NonConsumableProduct product = FindNonConsumable(id);

        if (product != null && product.currencyType == CurrencyType.VIRTUAL)
        {
            int balance = GetBalance(product.virtualCurrencyID);
            // Example: with 150 in the balance and a price of 100, the balance becomes 50 and the
            // item is owned. With 80, nothing changes and the purchase reports false.
            bool enough = balance >= product.price;

            if (enough)
            {
                PlayerPrefs.SetInt(BALANCE_KEY + product.virtualCurrencyID, balance - product.price);
                PlayerPrefs.SetInt(PURCHASED_KEY + id, 1);
            }

            Complete(id, enough);
            return;
        }

        // Billing handles everything that is not a virtual-priced non-consumable, including
        // consumables and ids found in no table. A paid result goes through GiveProduct, and an
        // unpaid one reports failure.
        Billing.Purchase(id, (bool paid) =>
        {
            if (paid)
                GiveProduct(id, 1);
            else
                Complete(id, false);
        });
    }

    public static void BuyRemoveAd()
    {
        // Needs Instance to be set, unlike IsPurchasedRemoveAd, which returns false without it.
        Buy(Instance.removeAdID);
    }

    public static void Restore()
    {
        Billing.Restore((string[] ids) =>
        {
            foreach (string id in ids)
            {
                // Consumables are skipped, so a restore never adds a coin pack's balance again.
                // Every other restored id is credited or marked owned by GiveProduct.
                if (FindConsumable(id) == null)
                    GiveProduct(id, 1);
            }
        });
    }

    static void Complete(string id, bool success)
    {
        if (OnPurchaseComplete != null)
            OnPurchaseComplete(id, success);
    }

    static bool IsVirtualCurrency(string id)
    {
        if (Instance == null || Instance.virtualCurrencies == null)
            return false;

        return Array.Exists(Instance.virtualCurrencies, currency => currency.id == id);
    }

    static ConsumableProduct FindConsumable(string id)
    {
        if (Instance == null || Instance.consumableProducts == null)
            return null;

        return Array.Find(Instance.consumableProducts, product => product.id == id);
    }

    static NonConsumableProduct FindNonConsumable(string id)
    {
        if (Instance == null || Instance.nonConsumableProducts == null)
            return null;

        return Array.Find(Instance.nonConsumableProducts, product => product.id == id);
    }
}
