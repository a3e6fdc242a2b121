/*
 * Tests the store and the DLC pipeline against a local HTTP server. Packs travel as LZ4-wrapped
 * zip files and are cached under dataPath, one file per pack version. The store UI is checked for
 * filtering, locks, coin and real-money purchases, the unlocked-card screen, and thumbnail
 * caching. A pack is built by zipping a JSON index and then compressing it behind a small header.
 * Coroutines are driven by stepping the host until a completion flag set after the routine is
 * seen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using K4os.Compression.LZ4;
using UnityEngine;
using Xunit;

public class StoreTests : MenuScene
{
	/// <summary>
	/// The rookies pack is version 2 and lists two kids. The broken pack has no version, and each
	/// test decides what to serve at its URL. The tests serve packs under /Android/.
	/// </summary>
	const string ServerIndex = @"<Dlc><Packs>
<Pack Id=""rookies"" Version=""2"" Path=""{PackId}"" Url=""{Platform}/{PackId}.unity3d.lz4""><Items><Item Id=""zed"" Filter=""Kids"" /><Item Id=""yuki"" Filter=""Kids"" /></Items></Pack>
<Pack Id=""broken"" Path=""{PackId}"" Url=""{Platform}/{PackId}.unity3d.lz4"" />
</Packs></Dlc>";

	[Fact]
	public void F2_DlcFromAServer()
	{
		Boot(GameType.Baseball);
		using (var server = new PackServer())
		{
			server.files["/index.xml"] = Encoding.UTF8.GetBytes(ServerIndex);
			server.files["/Android/rookies.unity3d.lz4"] = Pack("rookies/index.json.txt", "{\"Kids\":[\"zed\",\"yuki\"]}");
			server.files["/Android/broken.unity3d.lz4"] = Zip("broken/index.json.txt", "{}");
			// Holding the pack keeps the download pending, so the 0% and downloading state can be
			// checked before release.
			server.Hold("/Android/rookies.unity3d.lz4");
			Dlc.RemoteUrl = server.url;
			var monitor = Make("/UI Root").AddComponent<UIRoot>();

			Run(monitor, Dlc.LoadIndexFromServer(monitor));
			Assert.Null(Dlc.GetPack("ActionTrack"));
			var rookies = Dlc.GetPack("rookies");
			Assert.Equal(rookies, Dlc.GetItemById("yuki").Pack);

			monitor.StartCoroutine(Dlc.DownloadPack(rookies));
			Assert.True(Dlc.downloading);
			Assert.Equal(0f, Dlc.GetPercentLoaded());
			server.Release();
			Assert.True(Host.RunUntil(() => !Dlc.IsLoading, 30));
			Assert.Equal(1f, Dlc.GetPercentLoaded());
			// The cache file name carries the pack's version from the index: rookies version 2
			// becomes rookies_v2.unity3d.
			Assert.True(File.Exists(Path.Combine(dataPath, "rookies_v2.unity3d")));
			Assert.Contains(Global.kids, k => k.Name == "zed" && k.Pack == rookies);
			Assert.Contains(Global.kids, k => k.Name == "yuki" && k.Pack == rookies);

			// The broken pack is served as a bare zip without the LZ4 header. It must be rejected
			// with a signature error and leave no cached file or bundle.
			Run(monitor, Dlc.DownloadPack(Dlc.GetPack("broken")));
			Assert.Contains("Error saving pack broken to cache: Invalid signature in compressed asset bundle broken", Host.Logs);
			Assert.Empty(Directory.GetFiles(dataPath, "broken*"));
			Assert.Null(AssetLoader.GetAssetBundle("broken"));
		}
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void F9_Store()
	{
		StartMenu(GameType.Baseball);
		Click("Main Menu/Button Container/Store");

		Click("Store/Coins");
		Assert.True(categories.gameObject.activeSelf);
		Assert.False(store.gameObject.activeSelf);

		Click("Store/Powerups");
		Assert.Equal(18, store.grid.transform.childCount);
		Item("powerhit1").OnClicked();
		Assert.Equal("You do not have enough coins.", Banner);
		Back();

		// Buying coins sits behind a parent gate, which must be passed before the coin category
		// opens.
		Fingerprint.PassNextParentGate();
		Click("Store/Coins");
		Assert.Equal(new[] { "coins500", "coins1500" }, Listed());
		Buy("coins500");
		Assert.Equal("Buy 500 Coins for $0.99?", lastDialog);
		Host.Step(2);
		Assert.Equal("Coin purchase failed.", Banner);
		Assert.Equal(0, Profile.instance.coins);
		// The first coin purchase fails because nothing was paid. After PayNextPurchase the second
		// one succeeds.
		Unibiller.PayNextPurchase();
		Buy("coins1500");
		Host.Step(2);
		Assert.Equal("You got 1500 coins!", Banner);
		Assert.Equal(1500, Profile.instance.coins);
		Back();

		Click("Store/Powerups");
		Buy("powerhit1");
		Assert.Equal("You got Metal Bat!", Banner);
		// Coins go from 1500 to 1400 for the powerup, then to 400 for the pro, and Profile.Load
		// shows that all of it was saved.
		Assert.Equal(1400, Profile.instance.coins);
		Assert.Equal(3, Profile.instance.GetPowerupQuantity("powerhit1"));
		Assert.Equal("You have 3", Item("powerhit1").gameObject.FindChild("Requires").GetComponent<UILabel>().text);
		Back();

		Click("Store/Pros");
		Assert.Equal(new[] { "trout" }, Listed());
		Buy("trout");
		Assert.Equal("Downloading Sam Rivers...", Banner);
		Assert.True(Host.RunUntil(() => unlocked.gameObject.activeSelf, 30));
		Assert.Equal(400, Profile.instance.coins);
		Assert.True(FPHelper.IsOwned("trout1"));
		Assert.Contains(Global.kids, k => k.Name == "trout");

		Profile.Load();
		Assert.Equal(400, Profile.instance.coins);
		Assert.Equal(3, Profile.instance.GetPowerupQuantity("powerhit1"));
		Assert.Equal(1, Profile.instance.pros["trout"]);
		Assert.True(Host.Exceptions.Count == 0, string.Join("\n", Host.Exceptions));
	}

	[Fact]
	public void F11_UnlockedCard()
	{
		StartMenu(GameType.Baseball);
		Profile.instance.coins = 1000;
		Click("Main Menu/Button Container/Store");
		Click("Store/Pros");
		Buy("trout");
		Assert.True(Host.RunUntil(() => unlocked.gameObject.activeSelf, 30));
		Assert.Equal("Unlock_Card_trout", Card("Card Front"));
		Assert.Equal("Unlock_Card_Back", Card("Card Back"));
		// After 40 steps the card animation has moved the card's z into the checked range and
		// turned on the flash.
		Host.Step(40);
		Assert.InRange(unlocked.d3.FindChild("Card").transform.localPosition.z, 1200f, 1400f);
		Assert.True(unlocked.flashGameObject.activeSelf);
		Click("Unlocked Item/OK");
		Assert.True(store.gameObject.activeSelf);
		Assert.Equal("Pros", Store.Category);
		// The pro now owned no longer appears in its category.
		Assert.Empty(Listed());
		Assert.False(unlocked.d3.activeSelf);
		Back();
		Back();
		Assert.True(menu.gameObject.activeSelf);

		// These static fields configure the next unlocked screen, so a points card can be shown
		// without a purchase.
		UnlockedScreen.cardTexture = "ActionPoints";
		UnlockedScreen.cardPoints = "250";
		UnlockedScreen.postCardMessage = "Points added";
		menu.ShowUI("Unlocked Item");
		Assert.Equal("Unlock_Card_ActionPoints", Card("Card Front"));
		Assert.Equal("250", unlocked.d3.FindChild("Card/Card Front/Card Points").GetComponent<TextMesh>().text);
		Host.Step();
		Click("Unlocked Item/OK");
		Assert.True(menu.gameObject.activeSelf);
		Assert.Equal("Points added", Banner);
		Assert.Empty(Host.Exceptions);
	}

	string Card(string side)
	{
		// Names the texture on the card side's material, which tells which card art was applied.
		return unlocked.d3.FindChild("Card/" + side).GetComponent<MeshRenderer>().material.textures["_MainTex"].name;
	}

	/// <summary>
	/// The required base pack's kit, the hidden secret item and, among the pros, both owned and
	/// mojo are expected to be left out of the listings. Glove requires bat, so glove shows as
	/// locked.
	/// </summary>
	const string StoreIndex = @"<Dlc><Packs>
<Pack Id=""base"" Required=""True""><Items><Item Id=""kit"" Filter=""Powerups"" /></Items></Pack>
<Pack Id=""shop""><Items>
<Item Id=""bat"" Filter=""Powerups"" Image=""images/{ItemId}.png""><Price Currency=""IGC"" Units=""10"" /><Consumable Type=""powerhit1"" Quantity=""1"" /></Item>
<Item Id=""glove"" Filter=""Powerups"" Requires=""bat"" Image=""images/{ItemId}.png""><Price Currency=""IGC"" Units=""10"" /></Item>
<Item Id=""secret"" Filter=""Powerups"" Hidden=""True"" Image=""images/{ItemId}.png"" />
<Item Id=""owned"" Filter=""Pros"" Image=""images/{ItemId}.png"" />
<Item Id=""mojo"" Filter=""Pros"" Image=""images/{ItemId}.png""><Mojo Level=""0"">Hot</Mojo></Item>
<Item Id=""rookie"" Filter=""Pros"" Image=""images/{ItemId}.png"" />
</Items></Pack>
</Packs></Dlc>";

	[Fact]
	public void StoreFiltersLocksAndCachesThumbnails()
	{
		StartMenu(GameType.Baseball);
		using (var server = new PackServer())
		{
			server.files["/index.xml"] = Encoding.UTF8.GetBytes(StoreIndex);
			server.files["/images/bat.png"] = File.ReadAllBytes(Path.Combine(Application.dataPath, "Resources/Baseball/Fields/steele.logo.png"));
			Dlc.RemoteUrl = server.url;
			Run(menu, Dlc.LoadIndexFromServer(menu));
			Profile.instance.pros["owned"] = 1;
			Profile.instance.coins = 50;
			Click("Main Menu/Button Container/Store");

			Click("Store/Powerups");
			Assert.Equal(new[] { "bat", "glove" }, Listed());
			// Glove is listed but carries the locked banner and names its requirement, and
			// clicking it opens no dialog.
			Assert.True(Item("glove").gameObject.FindChild("Thumbnail/Locked Banner").activeSelf);
			Assert.Equal("Needs bat", Item("glove").gameObject.FindChild("Requires").GetComponent<UILabel>().text);
			Item("glove").OnClicked();
			Assert.False(notification.gameObject.activeSelf);
			Assert.True(Host.RunUntil(() => Host.Logs.Any(l => l.StartsWith("Thumbnail download error (" + server.url + "/images/glove.png): 404")), 30));
			Assert.NotNull(Item("bat").gameObject.FindChild("Thumbnail").GetComponent<UITexture>().mainTexture);
			Assert.True(File.Exists(Path.Combine(dataPath, "bat.png")));
			Assert.False(File.Exists(Path.Combine(dataPath, "glove.png")));
			Back();

			Click("Store/Pros");
			Assert.Equal(new[] { "rookie" }, Listed());
			Back();

			Click("Store/Powerups");
			Assert.NotNull(Item("bat").gameObject.FindChild("Thumbnail").GetComponent<UITexture>().mainTexture);
			Host.Step(3);
			// Bat's thumbnail is served from the cache on the second visit, so it was fetched
			// once. Glove's 404 is not cached, so it is fetched again.
			Assert.Equal(1, server.requests.Count(r => r == "/images/bat.png"));
			Assert.Equal(2, server.requests.Count(r => r == "/images/glove.png"));
			Assert.Equal(50, Profile.instance.coins);
		}
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void PurchaseWaitsForTheAnswerAndChecksCoinsAgain()
	{
		StartMenu(GameType.Baseball);
		Profile.instance.coins = 150;
		Click("Main Menu/Button Container/Store");
		Click("Store/Powerups");

		Item("bunt1").OnClicked();
		// The confirmation stays open without charging coins until an answer arrives.
		Host.Step(5);
		Assert.Equal(150, Profile.instance.coins);
		Click("Notification/No");
		Assert.Contains("Purchase of Gumdrop Bunt cancelled.", Host.Logs);

		Item("bunt1").OnClicked();
		// Coins drop after the dialog opens, so the store must check the balance again when Yes is
		// pressed, not only when the item is clicked.
		Profile.instance.coins = 50;
		Host.Step();
		Click("Notification/Yes");
		Assert.Equal("You do not have enough coins.", Banner);
		Assert.Equal(50, Profile.instance.coins);
		Assert.Equal(0, Profile.instance.GetPowerupQuantity("bunt1"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void DownloadPackKeepsOneVersionAndRefusesBadPacks()
	{
		Boot(GameType.Baseball);
		using (var server = new PackServer())
		{
			server.files["/index.xml"] = Encoding.UTF8.GetBytes(ServerIndex);
			var pack = Pack("rookies/index.json.txt", "{\"Kids\":[\"zed\"]}");
			// Index 3 is the version byte written by Pack, after the three-letter signature, so 2
			// is not a version the loader accepts.
			pack[3] = 2;
			server.files["/Android/rookies.unity3d.lz4"] = pack;
			Dlc.RemoteUrl = server.url;
			var monitor = Make("/UI Root").AddComponent<UIRoot>();
			Run(monitor, Dlc.LoadIndexFromServer(monitor));

			Run(monitor, Dlc.DownloadPack(Dlc.GetPack("broken")));
			Assert.Contains("Error downloading pack broken: 404 Not Found", Host.Logs);
			Run(monitor, Dlc.DownloadPack(Dlc.GetPack("rookies")));
			Assert.Contains("Error saving pack rookies to cache: Invalid version number in compressed asset bundle rookies", Host.Logs);
			Assert.Empty(Directory.GetFiles(dataPath, "rookies*"));

			// A stale cache file for version 1 must be removed once version 2 is saved.
			File.WriteAllText(Path.Combine(dataPath, "rookies_v1.unity3d"), "old");
			pack[3] = 1;
			Run(monitor, Dlc.DownloadPack(Dlc.GetPack("rookies")));
			Assert.Equal(new[] { Path.Combine(dataPath, "rookies_v2.unity3d") }, Directory.GetFiles(dataPath, "rookies*"));
			Run(monitor, Dlc.DownloadPack(Dlc.GetPack("rookies")));
			Assert.Contains("Already loaded bundle rookies", Host.Logs);
			// Four downloads were asked for but only three fetched the pack: the last one found
			// the bundle already loaded and made no request.
			Assert.Equal(3, server.requests.Count(r => r.EndsWith(".lz4")));
			Assert.Single(Global.kids, k => k.Name == "zed");
		}
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// Set by Buy to the confirmation question shown before Yes is pressed.
	/// </summary>
	string lastDialog;

	/// <summary>
	/// The StoreCategory component is on the "Store" object, and Store is on "Store Category".
	/// </summary>
	static StoreCategory categories
	{
		get { return Ui("Store").GetComponent<StoreCategory>(); }
	}

	static Store store
	{
		get { return Ui("Store Category").GetComponent<Store>(); }
	}

	static UnlockedScreen unlocked
	{
		get { return Ui("Unlocked Item").GetComponent<UnlockedScreen>(); }
	}

	static Notification notification
	{
		get { return Ui("Notification").GetComponent<Notification>(); }
	}

	string Banner
	{
		get { return notification.gameObject.FindChild("Banner/Background/Label").GetComponent<UILabel>().text; }
	}

	StoreItem Item(string id)
	{
		return store.grid.transform.Find(id).GetComponent<StoreItem>();
	}

	string[] Listed()
	{
		return store.grid.transform.children.Select(t => t.name).ToArray();
	}

	/// <summary>
	/// The banner is captured before the step, while it still holds the confirmation question. The
	/// step lets the dialog become clickable before Yes is pressed.
	/// </summary>
	void Buy(string id)
	{
		Item(id).OnClicked();
		lastDialog = Banner;
		Host.Step();
		Click("Notification/Yes");
	}

	/// <summary>
	/// Then sets the flag only after the routine finishes, because a Unity coroutine that yields an
	/// IEnumerator waits for that nested routine. The assertion fails if the flag is not set within
	/// the limit given to RunUntil.
	/// </summary>
	static void Run(MonoBehaviour monitor, System.Collections.IEnumerator routine)
	{
		var done = false;
		monitor.StartCoroutine(Then(routine, () => done = true));
		Assert.True(Host.RunUntil(() => done, 30));
	}

	static System.Collections.IEnumerator Then(System.Collections.IEnumerator routine, Action after)
	{
		yield return routine;
		after();
	}

	/// <summary>
	/// The archive is opened with leaveOpen so the stream can still be read after the archive is
	/// disposed. That disposal writes the zip's central directory before ToArray runs.
	/// </summary>
	static byte[] Zip(string name, string text)
	{
		using (var memory = new MemoryStream())
		{
			using (var zip = new ZipArchive(memory, ZipArchiveMode.Create, true))
			using (var writer = new StreamWriter(zip.CreateEntry(name).Open()))
			{
				writer.Write(text);
			}
			return memory.ToArray();
		}
	}

	/// <summary>
	/// The layout is the ASCII signature "LZ4" at bytes 0 to 2, version 1 at byte 3, the zip length
	/// as a little-endian int at bytes 4 to 7, the compressed size at bytes 8 to 11, then the
	/// compressed block from byte 12. The buffer is sized for LZ4's worst case, and only the size
	/// Encode returns is written.
	/// </summary>
	static byte[] Pack(string name, string text)
	{
		var zip = Zip(name, text);
		var block = new byte[LZ4Codec.MaximumOutputSize(zip.Length)];
		int size = LZ4Codec.Encode(zip, 0, zip.Length, block, 0, block.Length);
		var pack = new MemoryStream();
		var writer = new BinaryWriter(pack);
		writer.Write(Encoding.ASCII.GetBytes("LZ4"));
		writer.Write((byte)1);
		writer.Write(zip.Length);
		writer.Write(size);
		writer.Write(block, 0, size);
		return pack.ToArray();
	}

	/// <summary>
	/// The DLC host on 127.0.0.1: serves its files, counts requests, and can hold one file back
	/// until released.
	/// </summary>
	sealed class PackServer : IDisposable
	{
		internal readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
		internal readonly List<string> requests = new List<string>();
		internal readonly string url;
		readonly HttpListener listener = new HttpListener();
		/// <summary>
		/// Starts set, so no request blocks until Hold resets it.
		/// </summary>
		readonly ManualResetEventSlim released = new ManualResetEventSlim(true);
		string held;

		internal PackServer()
		{
			// Binding to port 0 lets the OS choose a free port. The probe is stopped so that the
			// HttpListener can take the same port.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			listener.Prefixes.Add(url + "/");
			listener.Start();
			// One background thread serves requests one at a time, so a held request also delays
			// every request behind it.
			new Thread(Serve) { IsBackground = true }.Start();
		}

		internal void Hold(string path)
		{
			held = path;
			released.Reset();
		}

		internal void Release()
		{
			released.Set();
		}

		void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (HttpListenerException)
				{
					return;
				}
				var path = context.Request.Url.AbsolutePath;
				lock (requests)
				{
					requests.Add(path);
				}
				// Only the held path waits. After Release, or after Dispose sets the event, it is
				// answered normally.
				if (path == held)
				{
					released.Wait();
				}
				byte[] body;
				// Paths without a file get an empty 404 response.
				if (files.TryGetValue(path, out body))
				{
					context.Response.OutputStream.Write(body, 0, body.Length);
				}
				else
				{
					context.Response.StatusCode = 404;
				}
				context.Response.Close();
			}
		}

		public void Dispose()
		{
			// Setting the event first frees a request stuck on the held path, so closing the
			// listener can end the serving loop.
			released.Set();
			listener.Close();
		}
	}
}
