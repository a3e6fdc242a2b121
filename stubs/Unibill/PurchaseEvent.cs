// Stand-in for Unibill's PurchaseEvent: the item of a completed purchase.
public class PurchaseEvent
{
	internal PurchaseEvent(PurchasableItem item)
	{
		PurchasedItem = item;
	}

	public PurchasableItem PurchasedItem
	{
		get;
		private set;
	}
}
