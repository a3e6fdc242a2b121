/*
 * Drives the scan-code screen from outside. Each scanned text is drawn as a QR image file, the
 * WEBCAM_PICTURE environment variable points the camera at it, and frames are stepped until a
 * banner text or the scanner closing shows the result. Open builds the UI tree that the screen's
 * components look up by path, then opens the screen from the main menu. A product code is accepted
 * only after a unique code whose redemption was allowed first with Fingerprint.RedeemNextGUID. The
 * tests then check owned items, the unlocked card and what Profile.Load reads back.
 */
using System;
using System.IO;
using System.Threading;
using StbImageWriteSharp;
using UnityEngine;
using Xunit;
using ZXing;
using ZXing.Common;

public class ScanCodeTests : GameTest
{
	const string TripleThreat = "BYS2015spTTB4428";
	const string Trout1 = "81256002402-61324";

	BaseScreen menu;
	BarcodeCam scanner;
	UILabel banner;
	UILabel found;

	public override void Dispose()
	{
		// Cleared so that a later test does not start with this test's last picture in front of
		// the camera.
		Environment.SetEnvironmentVariable("WEBCAM_PICTURE", null);
		base.Dispose();
	}

	[Fact]
	public void ScanACode()
	{
		Open();
		// Order matters here. A product code scanned before any unique code is refused. A unique
		// code scanned without RedeemNextGUID makes the following product code fail, and the item
		// is not owned.
		Scan(TripleThreat, Says("Scan the unique code first."));
		Scan("guid-1", Says("Code scanned!"));
		Scan(TripleThreat, Says("This code could not be used."));
		Assert.DoesNotContain("triple", FPHelper.OwnedItems);

		Fingerprint.RedeemNextGUID();
		Scan("guid-1", Says("Code scanned!"));
		Scan(Trout1, Closed);
		UnlockedScreen unlocked = Make("/UI Root/Unlocked Item").GetComponent<UnlockedScreen>();
		Assert.True(unlocked.gameObject.activeSelf);
		Assert.Contains(Global.kids, k => k.Pack.Id == "trout");
		Assert.Equal("Unlock_Card_trout", unlocked.d3.FindChild("Card/Card Front").GetComponent<MeshRenderer>().material.textures["_MainTex"].name);
		Assert.Contains("trout1", FPHelper.OwnedItems);

		menu.ShowUI("Scan Code");
		Fingerprint.RedeemNextGUID();
		// With a redeemable unique code, the prompt for the product code shows in the found label,
		// not in the banner.
		Scan("guid-2", () => found.text == "Now scan the product code.");
		Scan(TripleThreat, Closed);
		Assert.Equal("triple", UnlockedScreen.cardTexture);
		Assert.Contains("triple", FPHelper.OwnedItems);

		menu.ShowUI("Scan Code");
		// An item already owned is refused on a second scan, even with no unique code scanned
		// first.
		Scan(TripleThreat, Says("You already have this item."));
		Profile.Load();
		Assert.Equal(1, Profile.instance.pros["trout"]);
		Assert.Equal(6, Profile.instance.powerHit[2]);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void LevelCodesAwardPointsOncePerLevelAndTheSeriesPowerUpOnce()
	{
		CodeItem item;
		Assert.True(QRCodes.TryGetValue(Trout1, out item) && item.pro == "trout" && item.level == 1);
		Assert.False(QRCodes.TryGetValueId("trout", out item));
		Assert.True(QRCodes.TryGetValueId("sonic", out item) && item.consumables[0].Type == "powerhit2");
		Assert.False(QRCodes.TryGetValue("guid-1", out item));

		Open();
		int points = Profile.instance.actionPoints;
		Fingerprint.RedeemNextGUID();
		Scan("guid-1", Says("Code scanned!"));
		// Each level code adds its points only once: 400 here and 500 for BYS0001 make up the 900
		// added to the action points checked after Profile.Load.
		Scan("BYS0002", Closed);
		Assert.Equal("400", Points());

		Make("/UI Root/Unlocked Item").GetComponent<UnlockedScreen>().ShowUI("Scan Code");
		Scan("BYS0002", Says("You already scanned this level code."));
		Scan("BYS0001", Closed);
		Assert.Equal("500", Points());

		Profile.Load();
		Assert.Equal(points + 900, Profile.instance.actionPoints);
		Assert.Equal(6, Profile.instance.powerHit[1]);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void BackWhileACodeRegistersThenScansAgain()
	{
		Open();
		Fingerprint.RedeemNextGUID();
		Scan("guid-1", Says("Code scanned!"));
		// Waits only until the code is redeemed, then leaves with Back before the unlock finishes;
		// scanning again afterwards must still work.
		Scan(TripleThreat, () => FPHelper.Redeemed);
		MenuScene.Click("Common Menu Items/Back Container/Back Button");
		Assert.True(menu.gameObject.activeSelf);

		menu.ShowUI("Scan Code");
		Scan("guid-2", () => found.text == "Now scan the product code.");
		Assert.Empty(Host.Exceptions);
	}

	static string Points()
	{
		return Make("/Unlocked 3D/Card/Card Front/Card Points").GetComponent<TextMesh>().text;
	}

	Func<bool> Says(string text)
	{
		return () => banner.text == text;
	}

	bool Closed()
	{
		return !scanner.gameObject.activeSelf;
	}

	void Open()
	{
		Boot(GameType.Baseball);
		GameObject root = Make("/UI Root");
		root.AddComponent<UIRoot>();
		banner = Make("/UI Root/Notification/Banner/Background/Label").AddComponent<UILabel>();
		Make("/UI Root/Notification/Banner/Background").AddComponent<UseColorSet>();
		Make("/UI Root/Notification/Banner/Background/Dark Fill").AddComponent<UIProgressBar>();
		Make("/UI Root/Notification/Yes");
		Make("/UI Root/Notification/No");
		Make("/UI Root/Notification").AddComponent<Notification>();
		MenuScene.BuildPointsBar(root);
		MenuScene.Button(root, "Common Menu Items/Back Container/Back Button", null);
		MenuScene.BuildUnlockedCard(root);
		found = Make("/UI Root/Scan Code/Found").AddComponent<UILabel>();
		Make("/UI Root/Scan Code/Flash");
		Make("/UI Root/Scan Code/Texture").AddComponent<UITexture>();
		// The screen is inactive when BarcodeCam is added, so it only starts when ShowUI on the
		// main menu opens it.
		Make("/UI Root/Scan Code").SetActive(false);
		scanner = Make("/UI Root/Scan Code").AddComponent<BarcodeCam>();
		menu = Make("/UI Root/Main Menu").AddComponent<BaseScreen>();
		menu.ShowUI("Scan Code");
	}

	/// <summary>
	/// Holds a QR code of the text before the camera, then steps frames (giving the decode thread
	/// time) until the scanner shows what it made of it.
	/// </summary>
	void Scan(string text, Func<bool> seen)
	{
		// Images are cached in dataPath under the text and drawn only once, as a 160 by 120 QR
		// code written to an RGBA PNG.
		var path = Path.Combine(dataPath, text + ".png");
		if (!File.Exists(path))
		{
			var qr = new BarcodeWriterPixelData { Format = BarcodeFormat.QR_CODE, Options = new EncodingOptions { Width = 160, Height = 120 } }.Write(text);
			using (var file = File.Create(path))
			{
				new ImageWriter().WritePng(qr.Pixels, qr.Width, qr.Height, ColorComponents.RedGreenBlueAlpha, file);
			}
		}
		Environment.SetEnvironmentVariable("WEBCAM_PICTURE", path);
		Assert.True(Host.RunUntil(() =>
		{
			// Each frame sleeps 10 ms so the decode thread can finish; after 1000 frames the
			// failure message names the text and the current banner.
			Thread.Sleep(10);
			return seen();
		}, 1000), "scanning " + text + ": " + banner.text);
	}
}
