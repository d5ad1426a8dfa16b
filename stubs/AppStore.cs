// Stand-in for the app store's billing, which can't be had here: the price of a product, a purchase
// and a restore. It always answers unpaid; only a test's own call sets Paid.
using System;

public static class AppStore
{
    public static bool Paid;

    public static string GetPrice(string productId) => "$1.99";
    public static void Purchase(string productId, Action<bool> onResult) => onResult(Paid);
    public static void Restore(Action<bool> onResult) => onResult(Paid);
}
