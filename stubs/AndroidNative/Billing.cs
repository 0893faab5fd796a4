// Stand-in for the Android Native plug-in's billing (AndroidInAppPurchaseManager and its results).
// The products are the store listing that the host adds to Inventory.Products. Callbacks fire on a
// later frame, as the plug-in's do. It answers unpaid: a purchase fails unless a test's own call
// has set paid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleProductTemplate
{
    public string SKU, PriceCurrencyCode, Description;
    public float Price;
    public Texture2D Texture;
}

public class GooglePurchaseTemplate
{
    public string SKU;
}

public class AndroidInventory
{
    public readonly List<GoogleProductTemplate> Products = new List<GoogleProductTemplate>();
    public readonly List<GooglePurchaseTemplate> Purchases = new List<GooglePurchaseTemplate>();
}

public class BillingResult
{
    public bool IsSuccess;
    public string Message;
    public GooglePurchaseTemplate Purchase;
}

public class AndroidInAppPurchaseManager
{
    public static readonly AndroidInAppPurchaseManager Client = new AndroidInAppPurchaseManager();
    public static event Action<BillingResult> ActionBillingSetupFinished, ActionRetrieveProducsFinished, ActionProductPurchased, ActionProductConsumed;

    public readonly AndroidInventory Inventory = new AndroidInventory();
    public bool storeAvailable = true;
    // Only a test's own call sets this.
    public bool paid;

    static void Later(Func<Action<BillingResult>> handler, BillingResult result)
    {
        Host.nextFrame.Add(() => handler()?.Invoke(result));
    }

    public void Connect()
    {
        Later(() => ActionBillingSetupFinished,
            new BillingResult { IsSuccess = storeAvailable, Message = storeAvailable ? "OK" : "Billing service unavailable on device" });
    }

    public void RetrieveProducDetails()
    {
        Later(() => ActionRetrieveProducsFinished, new BillingResult { IsSuccess = true, Message = "OK" });
    }

    public void Purchase(string SKU)
    {
        var purchase = new GooglePurchaseTemplate { SKU = SKU };
        if (paid) Inventory.Purchases.Add(purchase);
        Later(() => ActionProductPurchased,
            new BillingResult { IsSuccess = paid, Message = paid ? "OK" : "Payment declined", Purchase = purchase });
    }

    public void Consume(string SKU)
    {
        Host.nextFrame.Add(() =>
        {
            GooglePurchaseTemplate purchase = Inventory.Purchases.Find(p => p.SKU == SKU);
            Inventory.Purchases.Remove(purchase);
            ActionProductConsumed?.Invoke(new BillingResult { IsSuccess = purchase != null, Message = purchase != null ? "OK" : "Item not owned", Purchase = purchase });
        });
    }
}

public class AndroidMessage
{
    public static AndroidMessage Create(string title, string message)
    {
        // The plug-in shows a native dialog; this stub only writes the title and message to the
        // console.
        Console.WriteLine("AndroidMessage: " + title + ": " + message);
        return new AndroidMessage();
    }
}

public class ImmersiveMode
{
    // Hiding the phone's system bars is the device's part: nothing to do here.
    public void EnableImmersiveMode() { }
}

namespace SA.Common.Pattern
{
    public static class Singleton<T> where T : new()
    {
        static T instance;

        public static T Instance { get { return instance == null ? instance = new T() : instance; } }
    }
}

namespace SA.Analytics.Google
{
    public class Manager
    {
        public static readonly Manager Client = new Manager();
        public readonly List<string> Hits = new List<string>();

        public void SendEventHit(string category, string action, string label, int value, bool nonInteraction)
        {
            // The plug-in sends the hit to Google Analytics, but this stub only records
            // category/action/label in Hits and prints it, ignoring value and nonInteraction.
            string hit = category + "/" + action + "/" + label;
            Hits.Add(hit);
            Console.WriteLine("Analytics hit: " + hit);
        }
    }
}
