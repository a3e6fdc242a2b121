// Stand-in for Unibill's Unibiller: a store with no account on this machine, so a purchase ends unpaid on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Unibiller
{
	class Purchase
	{
		public PurchasableItem item;
		public int frame;
		public bool paid;
	}

	static readonly List<Purchase> pending = new List<Purchase>();
	static bool payNext;

	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchasableItem> onPurchaseRefunded;
	public static event Action<bool> onTransactionsRestored;

	public static bool Initialised
	{
		get;
		private set;
	}

	/// <summary>
	/// Fires onBillerReady with SUCCESS before returning, where Unibill reports readiness later,
	/// once the store answers.
	/// </summary>
	public static void Initialise()
	{
		Initialised = true;
		if(onBillerReady != null)
		{
			onBillerReady(UnibillState.SUCCESS);
		}
	}

	/// <summary>
	/// No store is asked. The purchase is answered on the next frame. It is paid only if
	/// PayNextPurchase came first and Initialise ran; otherwise it ends through onPurchaseFailed.
	/// </summary>
	public static void initiatePurchase(string purchasableId, string developerPayload)
	{
		if(pending.Count == 0)
		{
			Host.Stepped += Answer;
		}
		pending.Add(new Purchase { item = new PurchasableItem(purchasableId), frame = Host.Frame, paid = payNext && Initialised });
		payNext = false;
	}

	internal static void PayNextPurchase()
	{
		payNext = true;
	}

	internal static void Reset()
	{
		Host.Stepped -= Answer;
		pending.Clear();
		payNext = false;
		Initialised = false;
		onBillerReady = null;
		onPurchaseCancelled = null;
		onPurchaseCompleteEvent = null;
		onPurchaseFailed = null;
		onPurchaseRefunded = null;
		onTransactionsRestored = null;
	}

	static void Answer(float deltaTime)
	{
		foreach(Purchase purchase in pending.ToArray())
		{
			if(purchase.frame >= Host.Frame)
			{
				continue;
			}

			pending.Remove(purchase);
			if(pending.Count == 0)
			{
				Host.Stepped -= Answer;
			}

			if(purchase.paid)
			{
				if(onPurchaseCompleteEvent != null)
				{
					onPurchaseCompleteEvent(new PurchaseEvent(purchase.item));
				}
			}
			else if(onPurchaseFailed != null)
			{
				onPurchaseFailed(purchase.item);
			}
		}
	}
}
