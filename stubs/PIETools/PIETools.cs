// Stand-in for the PIETools device plug-in: the photo gallery and Google Play billing.
// The gallery gives a blank picture; billing holds no catalogue and answers unpaid. Only a test's own
// call may set Paid: then a purchase is confirmed and consumed as the store would.
using System;
using UnityEngine;

public static class PIETools
{
    public static event Action<Texture2D, string> OnImagePicked;
    public static event Action<string, string, string, string, string> OnGotSkuDetail;
    public static event Action<string> OnIapConfirm;
    public static event Action<string> OnIapConsumeSucceeded;

    public static bool Paid;

    public static void ImagePick()
    {
        OnImagePicked?.Invoke(new Texture2D(128, 128) { name = "gallery.png" }, "gallery.png");
    }

    public static void IapGetSkuDetails(string skus)
    {
        foreach (string sku in skus.Split('|')) OnGotSkuDetail?.Invoke(sku, sku, "", "", "");
    }

    public static void IapBuyItem(string sku, string developerPayload)
    {
        if (!Paid)
        {
            Debug.LogWarning("[Billing] purchase of " + sku + " not paid");
            return;
        }
        string token = Guid.NewGuid().ToString("N");
        OnIapConfirm?.Invoke(System.Text.Json.JsonSerializer.Serialize(new { productId = sku, developerPayload, purchaseToken = token }));
    }

    public static void IapConsume(string token)
    {
        OnIapConsumeSucceeded?.Invoke(token);
    }
}
