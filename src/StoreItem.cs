/*
 * Shows one DLC store entry and runs its purchase. Assigning Item fills the labels and the price,
 * and locks the entry when its required item is not owned. It also shows the owned consumable
 * count and applies a thumbnail cached in persistent data, which LoadThumbnail otherwise downloads
 * and saves. OnClicked logs a metric, checks coins for in-game-currency items, shows a confirm
 * dialog and starts DoPurchase. DoPurchase polls that dialog each frame, then deducts coins or
 * calls Billing. It then either awards consumables or, for Pros, records ownership and downloads
 * the pack. _locked is shared by display and click handling.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using Quadarel;

/// <summary>
/// Represents an item sold in the DLC store.
/// </summary>
public class StoreItem : MonoBehaviour
{
	DlcItem _item;
	/// <summary>
	/// Set once a cached or downloaded thumbnail has been applied; LoadThumbnail skips the download
	/// while it is true.
	/// </summary>
	bool _thumbnailLoaded;
	/// <summary>
	/// Set by SetDlcItem when the required item is not owned; OnClicked then only plays the cancel
	/// sound, and UpdateConsumableCount leaves the Requires label alone.
	/// </summary>
	bool _locked;

	/// <summary>
	/// Told through PurchasedConsumable after a consumable purchase so the displayed counts
	/// refresh.
	/// </summary>
	internal Store Store;

	/// <summary>
	/// The item sold by the store.
	/// </summary>
	internal DlcItem Item
	{
		get { return _item; }
		set
		{
			// Reassigning the same item skips the label rebuild and the thumbnail reload.
			if(_item != value)
			{
				SetDlcItem(value);
			}
		}
	}

	private void SetDlcItem(DlcItem value)
	{
		_item = value;
		
		var title = gameObject.FindChild("Title");
		title.GetComponent<UILabel>().text = _item.Name;

		var desc = gameObject.FindChild("Description");
		desc.GetComponent<UILabel>().text = _item.Description;

		var price = gameObject.FindChild("Price Background/Price");		
		price.GetComponent<UILabel>().text = AsCurrency();

		var newBanner = gameObject.FindChild("Thumbnail/New Banner");
		newBanner.SetActive(_item.IsNew);

		// Only items naming a Requires id can be locked; locking shows the banner, switches the
		// price background to colour set 3 and puts the requirement text into the Requires label.
		if(!string.IsNullOrEmpty(_item.Requires))
		{
			if(!FPHelper.IsOwned(_item.Requires))
			{
				_locked = true;

				var lockedBanner = gameObject.FindChild("Thumbnail/Locked Banner");
				lockedBanner.SetActive(true);

				var priceBg = gameObject.FindChild("Price Background");
				priceBg.GetComponent<UseColorSet>().colorSetIndex = 3;

				var requires = gameObject.FindChild("Requires");
				requires.GetComponent<UILabel>().text = string.Format(Loc.Get("Requires Item"), Loc.Get(_item.Requires));
			}
		}

		// Runs after _locked is decided, so a locked item keeps its requirement text instead of a
		// count.
		UpdateConsumableCount();

		LoadLocalThumbnail();
	}

	/// <summary>
	/// Reuses the Requires label for the owned quantity; a quantity of zero leaves the label as it
	/// was.
	/// </summary>
	internal void UpdateConsumableCount()
	{
		if(_item.IsConsumable && !_locked)
		{
			int a = Profile.instance.GetPowerupQuantity(_item.Id);
			if(a > 0)
			{
				var requires = gameObject.FindChild("Requires");
				requires.GetComponent<UILabel>().text = string.Format(Loc.Get("You Have"), a);
			}
		}
	}

	/// <summary>
	/// The format comes from the "Currency" plus currency-code key. Non-IGC prices are in
	/// hundredths, so a Price of 199 is formatted as 1.99.
	/// </summary>
	private string AsCurrency()
	{
		// IGC amounts should never have decimal places
		if (_item.Currency == "IGC")
		{
            return string.Format(Loc.Get("Currency" + _item.Currency), _item.Price); 
		}

		return string.Format(Loc.Get("Currency" + _item.Currency), _item.Price * 0.01f);
	}

	void LoadLocalThumbnail()
	{
		// The cache name is the last segment of ImageUrl under persistentDataPath, the same path
		// LoadThumbnail writes to.
		var path = Path.Combine(Application.persistentDataPath, Path.GetFileName(_item.ImageUrl));
		if(File.Exists(path))	
		{
			var data = File.ReadAllBytes(path);
			// LoadImage resizes the texture to the decoded image; if decoding fails, nothing is
			// applied and the flag stays false, so LoadThumbnail will download.
			var tex = new Texture2D(128, 128);
			if(tex.LoadImage(data))
			{
				_thumbnailLoaded = true;
			
				var thumbnail = gameObject.FindChild("Thumbnail");
				thumbnail.GetComponent<UITexture>().mainTexture = tex;
			}
		}
	}

	/// <summary>
	/// Needs Item set first; if the download fails the flag stays false and nothing is written.
	/// </summary>
	internal IEnumerator LoadThumbnail()
	{
		if(_thumbnailLoaded)
			yield break;

		var url = _item.ImageUrl;
		using(var www = new WWW(url))
		{
			Debug.Log("Downloading thumbnail " + www.url);
			yield return www;

			if(www.error != null)
			{
				_thumbnailLoaded = false;
				Debug.LogError("Thumbnail download error (" + www.url + "): " + www.error);
				yield break;
			}

			_thumbnailLoaded = true;

			var localPath = Path.Combine(Application.persistentDataPath, Path.GetFileName(_item.ImageUrl));
			// Saves the raw bytes so the next SetDlcItem for this item loads them locally.
			File.WriteAllBytes(localPath, www.bytes);

			var thumbnail = gameObject.FindChild("Thumbnail");
			thumbnail.GetComponent<UITexture>().mainTexture = www.texture;
		}
	}

	/// <summary>
	/// Callback when this store item is activated.
	/// </summary>
	public void OnClicked()
	{
		if (_locked == true)
		{
			GlobalSingleton<AudioManager>.Instance.Cancel();
			return;
		}
		
		Debug.Log("Clicked " + _item.Name);

		// The filter picks the metric name; for a Coins item in Baseball it is
		// "BYSBaseball_SCoin_InitiatePurchase".
		switch (_item.Filter)
		{
			case "Coins" :
				FPHelper.Metric("BYS" + Global.GameType.ToString() + "_SCoin_InitiatePurchase", _item.Name);
				break;
			case "Powerups" :
				FPHelper.Metric("BYS" + Global.GameType.ToString() + "_SPower_InitiatePurchase", _item.Name);
				break;
			case "Pros" :
				FPHelper.Metric("BYS" + Global.GameType.ToString() + "_SPro_InitiatePurchase", _item.Name);
				break;
			default:
				FPHelper.Metric("BYS" + Global.GameType.ToString() + "_Unknown_InitiatePurchase", _item.Name);
				break;
        }

		// This check avoids opening the dialog; DoPurchase checks again after confirmation.
		if(_item.Currency == "IGC" && _item.Price > Profile.instance.coins)
		{
			Notification.ShowError(Loc.Get("Not Enough Coins"));
			GlobalSingleton<AudioManager>.Instance.Cancel();
			return;
		}

		Notification.ShowDialog(string.Format(Loc.Get("Confirm Purchase"), _item.Name, AsCurrency()));
		StartCoroutine(DoPurchase());
	}

	IEnumerator DoPurchase()
	{
		// Yields one frame before the first check and keeps polling until the dialog result is no
		// longer None.
		do
		{
			yield return null;
		}
		while(Notification.DialogResult == DialogResult.None);

		// Any result other than No continues to the purchase.
		if(Notification.DialogResult == DialogResult.No)
		{
			// purchase cancelled
			Debug.Log("Purchase of " + _item.Name + " cancelled.");
			yield break;
		}

		switch (_item.Currency)
		{
		case "IGC":
			if (_item.Price > Profile.instance.coins)
			{
				Notification.ShowError(Loc.Get("Not Enough Coins"));
				GlobalSingleton<AudioManager>.Instance.Cancel();
				yield break;
			}

			Profile.instance.coins -= _item.Price;
			break;

		default:
			// The code below runs as soon as Billing.Purchase returns.
			Billing.Purchase(_item.StoreId);
			Notification.Show(Loc.Get("Purchase In Progress"), false);
			GlobalSingleton<AudioManager>.Instance.Click();
			break;
		}

		// dlc has been purchased
		if (_item.IsConsumable)
		{
			// Set when any awarded consumable is of type Coins, which suppresses the "Purchased
			// Item" notice.
			bool hasIGC = false;
			Profile.instance.AwardConsumables(_item.Consumables);

			foreach (Consumable item in _item.Consumables)
			{
				switch (item.Type)
				{
				// do not show purchased text
				case "Coins":
					hasIGC = true;
					break;
				}
			}

			if (!hasIGC)
			{
				Notification.Show(string.Format(Loc.Get("Purchased Item"), _item.Name), true);
			}

			// Every consumable outside the Coins filter logs the completion metric under the
			// _SPower_ name.
			if (_item.Filter != "Coins")
			{
				FPHelper.Metric("BYS" + Global.GameType.ToString() + "_SPower_CompletePurchase", _item.Name);
			}

			GlobalSingleton<AudioManager>.Instance.Purchase();
			Profile.Save();
			// This is needed to update the count
			Store.PurchasedConsumable();
		}
		else
		{
			switch (_item.Filter)
			{
			case "Pros":
				// The suffix forms the ownership id, so Id "X" becomes "X1"; the record is added
				// only if that id is not already owned.
				var number = 1;
				var ui = gameObject.FindChild("/UI Root").GetComponent<UIRoot>();
				var item = Dlc.GetItemById(_item.Id);
				if (item != null)
				{
					if (!FPHelper.IsOwned(_item.Id + number))
					{
						// Runs on the UI Root's UIRoot component, so the coroutine's lifetime is
						// tied to that object rather than this entry.
						yield return ui.StartCoroutine(FPHelper.AddOwnedItem(_item.Id + number, null));

						// A failed ownership record is only logged; the purchase still completes.
						if (!FPHelper.AddedItem)
						{
							Debug.Log("Failed to add ownership record for " + _item.Id + number);
						}
					}

					// The pack download is not awaited, so the save, metric and download notice
					// follow at once.
					ui.StartCoroutine(DownloadPro(item, ui));
				}

				// TeamRoster treats a key in pros as an unlocked mojo kid.
				Profile.instance.pros[_item.Id] = number;
				GlobalSingleton<AudioManager>.Instance.Purchase();
				Profile.Save();

				FPHelper.Metric("BYS" + Global.GameType.ToString() + "_SPro_ConfirmPurchase", _item.Name);
				Notification.ShowDownload(string.Format(Loc.Get("Downloading Item"), _item.Name));
				break;
			}
		}
	}

	/// <summary>
	/// Sets the UnlockedScreen statics before waiting on the pack, so the "Unlocked Item" screen
	/// shows this card and knows it was entered from "Store Category".
	/// </summary>
	IEnumerator DownloadPro(DlcItem item, MonoBehaviour monitor)
	{
		UnlockedScreen.cardTexture = item.Id;
		UnlockedScreen.screenEnteredFrom = "Store Category";
		yield return monitor.StartCoroutine(Dlc.DownloadPack(item.Pack));

		// download complete, open unlocked screen
		BaseScreen.current.ShowUI("Unlocked Item");
	}
}
