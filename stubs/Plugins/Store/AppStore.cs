// Stand-in for the app store's billing service. There is no store here: the products asked for are
// listed, with no price, but no purchase is ever paid, so every purchase fails as not paid. Only a
// test's own call (approve_next_purchase_for_test) can let the next purchase go through.
using System;
using System.Collections.Generic;

public static class AppStore
{
    public const string NOT_PAID = "Not paid: no store is available";

    private static readonly HashSet<string> s_products = new HashSet<string>();
    private static bool s_approve_next_purchase;

    public static bool IsInitialized { get; private set; }

    /// <summary>Lists the products; the answer comes at once.</summary>
    public static void initialize(IEnumerable<string> product_ids, Action on_initialized)
    {
        s_products.UnionWith(product_ids);
        IsInitialized = true;
        on_initialized?.Invoke();
    }

    /// <summary>The store's localized price of the product: none is known here.</summary>
    public static string get_price(string product_id) { return string.Empty; }

    /// <summary>Asks the store to charge for the product; on_result gets true when paid, else false and why.</summary>
    public static void purchase(string product_id, Action<bool, string> on_result)
    {
        bool paid = s_approve_next_purchase && s_products.Contains(product_id);
        s_approve_next_purchase = false;
        on_result(paid, paid ? null : NOT_PAID);
    }

    /// <summary>Not a store API: a test lets the next purchase of a listed product be paid.</summary>
    public static void approve_next_purchase_for_test() { s_approve_next_purchase = true; }
}
