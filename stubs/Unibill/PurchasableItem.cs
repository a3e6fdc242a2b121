// Stand-in for Unibill's PurchasableItem: the store id of an item being bought.
public class PurchasableItem
{
	internal PurchasableItem(string id)
	{
		Id = id;
	}

	public string Id
	{
		get;
		private set;
	}
}
