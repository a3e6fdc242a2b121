/*
 * Static wrapper around the Unibiller store. Init subscribes the handlers and then initialises the
 * biller. Purchase sets Result to Pending and starts the store purchase. The completed, failed and
 * cancelled handlers later overwrite Result, so callers can poll it for the outcome. On
 * completion, each coin consumable of the matching Dlc item is credited to the profile, announced,
 * reported as a metric and saved. The refund, restore and ready events are only logged.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

internal enum BillingResult
{
    Unknown,
    Pending,
    Cancelled,
    Successful,
    Failed,
};

/// <summary>
/// Type, quantity and minimum of one consumable; the private setters leave it unchanged after
/// construction.
/// </summary>
internal class Consumable
{
    public Consumable(string type, int quantity, int minimum)
    {
        Type = type;
        Quantity = quantity;
        Minimum = minimum;
    }
    
    public string Type
    {
        get;
        private set;
    }
    
    public int Quantity
    {
        get;
        private set;
    }
    
    public int Minimum
    {
        get;
        private set;
    }
}

internal static class Billing
{
    static Dictionary<string, int> nm;
    
    internal static BillingResult Result
    {
        get;
        private set;
    }
    
    internal static void Init()
    {
        Unibiller.onBillerReady += Unibiller_onBillerReady;
        Unibiller.onPurchaseCancelled += Unibiller_onPurchaseCancelled;
        Unibiller.onPurchaseCompleteEvent += Unibiller_onPurchaseCompleteEvent;
        Unibiller.onPurchaseFailed += Unibiller_onPurchaseFailed;
        Unibiller.onPurchaseRefunded += Unibiller_onPurchaseRefunded;
        Unibiller.onTransactionsRestored += Unibiller_onTransactionsRestored;
        // Handlers are attached before Initialise, so events raised during initialisation reach
        // them.
        Unibiller.Initialise();
    }
    
    internal static void Purchase(string id)
    {
        Debug.Log("Unibiller.initiatePurchase: " + id);
        Result = BillingResult.Pending;
        Unibiller.initiatePurchase(id, string.Empty);
    }
    
    static void Unibiller_onTransactionsRestored(bool successful)
    {
        Debug.Log("Unibiller_onTransactionsRestored: " + successful);
    }

    static void Unibiller_onPurchaseRefunded(PurchasableItem obj)
    {
        Debug.Log("Unibiller_onPurchaseRefunded");
    }

    static void Unibiller_onPurchaseFailed(PurchasableItem obj)
    {
        Debug.Log("Unibiller_onPurchaseFailed");
        Result = BillingResult.Failed;
        Notification.ShowError(Loc.Get("Coin Purchase Failed"));
    }

    static void Unibiller_onPurchaseCompleteEvent(PurchaseEvent obj)
    {
        Debug.Log("Unibiller_onPurchaseCompleteEvent");
        Result = BillingResult.Successful;
        
        // Matches the purchased store id against each DLC item's StoreId. If nothing matches,
        // nothing is credited or saved, yet Result is already Successful.
        var item = Dlc.GetItem(i =>
            i.StoreId == obj.PurchasedItem.Id
        );

        if (item != null)
        {
            foreach (var c in item.Consumables)
            {
                // Only the "Coins" type is credited; any other consumable type falls through with
                // no effect.
                switch (c.Type)
                {
                case "Coins":
                    Debug.Log("Adding consumable " + c.Type + " qty " + c.Quantity);
                    Profile.instance.coins += c.Quantity;
                    Notification.Show(string.Format(Loc.Get("Purchased Coins"), c.Quantity), true);
                    FPHelper.Metric("BYS" + Global.GameType + "_SCoin_CompletePurchase", item.Name);
                    break;
                }
            }
            
            // The profile is saved once, after every consumable of the item has been applied.
            Profile.Save();
        }
    }

    static void Unibiller_onPurchaseCancelled(PurchasableItem item)
    {
        Debug.Log("Unibiller_onPurchaseCancelled");
        Result = BillingResult.Cancelled;
        Notification.ShowError(Loc.Get("Coin Purchase Cancelled"));
     }

    static void Unibiller_onBillerReady(UnibillState state)
    {
        Debug.Log("Unibiller_onBillerReady: " + state);
    }
}
