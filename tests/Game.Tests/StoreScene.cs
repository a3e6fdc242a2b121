using UnityEngine;
using Xunit;

/// <summary>
/// The menu scene's objects that the store, its item prefab, the notification banner and the
/// unlocked card look up (names and components only), screens hidden as the scene holds them.
/// </summary>
public partial class StoreTests
{
	MainMenu menu;
	StoreCategory categories;
	Store store;
	UnlockedScreen unlocked;
	Notification notification;

	void BuildMenuScene()
	{
		Make("/UI Root").AddComponent<UIRoot>();
		Make("/UI Root/Common Menu Items/Back Container/Back Button").AddComponent<UIButton>();
		Make("/UI Root/Common Menu Items/Container/Points").AddComponent<UILabel>();
		Make("/UI Root/Common Menu Items/Container/Coins").AddComponent<UILabel>();
		Make("/UI Root/Common Menu Items/Container/ActionPointEnd");
		Make("/UI Root/Common Menu Items/Container").AddComponent<CoinsAndPoints>();

		var banner = Hidden("/UI Root/Notification");
		notification = banner.AddComponent<Notification>();
		Make("/UI Root/Notification/Banner/Background/Label").AddComponent<UILabel>();
		Make("/UI Root/Notification/Banner/Background").AddComponent<UseColorSet>();
		Make("/UI Root/Notification/Banner/Background/Dark Fill").AddComponent<UIProgressBar>();
		Button("/UI Root/Notification/Yes", notification.YesButton);
		Button("/UI Root/Notification/No", notification.NoButton);

		Host.RegisterScene("menu_baseball", delegate
		{
			Make("/Sun").AddComponent<Light>();
			Make("/Events").AddComponent<Events>();
		});
		Hidden("/UI Root/Tutorial Panel");
		Make("/UI Root/Main Menu/Logo");
		Make("/UI Root/Main Menu/Menu Container");
		Make("/UI Root/Main Menu/Button Container/Store Button");
		menu = Make("/UI Root/Main Menu").AddComponent<MainMenu>();
		menu.gameType = GameType.Baseball;
		Button("/UI Root/Main Menu/Button Container/Store Button", menu.Store);

		categories = Hidden("/UI Root/Store").AddComponent<StoreCategory>();
		Button("/UI Root/Store/Coins", categories.OnCoinsClicked);
		Button("/UI Root/Store/Powerups", categories.OnPowerupsClicked);
		Button("/UI Root/Store/Pros", categories.OnProsClicked);

		store = Hidden("/UI Root/Store Category").AddComponent<Store>();
		store.grid = Make("/UI Root/Store Category/Scroll View/Grid").AddComponent<UIGrid>();
		Make("/UI Root/Store Category/Scroll View").AddComponent<UIScrollView>();
		Make("/UI Root/Store Category/Container/Title").AddComponent<UILabel>();
		Make("/UI Root/Store Category/No Items");

		var item = Host.NewPrefab("Menus/Store Item");
		item.AddComponent<StoreItem>();
		foreach (var label in new[] { "Title", "Description", "Price Background/Price", "Requires" })
		{
			Under(item, label).AddComponent<UILabel>();
		}
		Under(item, "Price Background").AddComponent<UseColorSet>();
		Under(item, "Thumbnail").AddComponent<UITexture>();
		Under(item, "Thumbnail/New Banner");
		Under(item, "Thumbnail/Locked Banner").SetActive(false);

		unlocked = Hidden("/UI Root/Unlocked Item").AddComponent<UnlockedScreen>();
		Make("/UI Root/Unlocked Item/ActionPoint").AddComponent<ParticleSystem>();
		Button("/UI Root/Unlocked Item/OK", unlocked.OkClicked);
		unlocked.flashGameObject = Make("/UI Root/Unlocked Item/Flash");
		unlocked.flashGameObject.AddComponent<UISprite>();
		Make("/Unlocked 3D/ActionPointStart");
		Make("/Unlocked 3D/Card/Card Back").AddComponent<MeshRenderer>();
		Make("/Unlocked 3D/Card/Card Front").AddComponent<MeshRenderer>();
		Make("/Unlocked 3D/Card/Card Front/Card Points").AddComponent<TextMesh>();
		foreach (var stars in new[] { "Red", "Green", "Blue", "Yellow", "Purple" })
		{
			Make("/Unlocked 3D/Card/Card Front/" + stars + " Stars").AddComponent<ParticleSystem>();
		}
		unlocked.d3 = Hidden("/Unlocked 3D");
	}

	static GameObject Hidden(string path)
	{
		var go = Make(path);
		go.SetActive(false);
		return go;
	}

	static void Button(string path, EventDelegate.Callback onClick)
	{
		Make(path).AddComponent<UIButton>().onClick.Add(new EventDelegate(onClick));
	}

	static GameObject Under(GameObject parent, string path)
	{
		foreach (var part in path.Split('/'))
		{
			var next = parent.transform.Find(part);
			if (next == null)
			{
				next = new GameObject(part).transform;
				next.parent = parent.transform;
			}
			parent = next.gameObject;
		}
		return parent;
	}

	static void Click(string path)
	{
		Assert.True(NGUIHost.Click(GameObject.Find(path)), path + " is not reachable");
		Host.Step();
	}
}
