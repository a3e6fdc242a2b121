using UnityEngine;
using Xunit;

/// <summary>
/// The host's front-end scene: the hub's canvases and shared buttons, the menu's additive scene
/// with its sun, the buses its mixer holds, and the trophy row prefab.
/// </summary>
public abstract class MenuScreenTest : GameTest
{
	protected MainMenu menu;
	protected UIButton back;

	protected void BootToMenu(GameType gameType, params string[] buses)
	{
		Host.RegisterScene(gameType.ToString(), () => BuildHub(gameType, buses));
		Host.RegisterScene("menu_" + gameType.ToString().ToLowerInvariant(), () => new GameObject("Sun").AddComponent<Light>());
		Boot(gameType);
		Assert.True(Host.RunUntil(() => Fingerprint.HubButtonShown, 30), "the menu did not come up");
	}

	protected static T Screen<T>(string name) where T : BaseScreen
	{
		var canvas = Make("/UI Root/" + name);
		canvas.SetActive(false);
		return canvas.AddComponent<T>();
	}

	void BuildHub(GameType gameType, string[] buses)
	{
		foreach (var bus in buses)
		{
			MasterAudio.AddBus(bus);
		}
		new GameObject("Events").AddComponent<Events>();
		back = Make("/UI Root/Common Menu Items/Back Container/Back Button").AddComponent<UIButton>();
		Make("/UI Root/Tutorial Panel").SetActive(false);
		foreach (var part in new[] { "Logo", "Menu Container", "Button Container/BYS Trophies" })
		{
			Make("/UI Root/Main Menu/" + part);
		}
		menu = Make("/UI Root/Main Menu").AddComponent<MainMenu>();
		menu.gameType = gameType;

		foreach (var slider in new[] { "Music Volume Slider", "Sound Effects Volume Slider", "Voice Over Volume Slider" })
		{
			Make("/UI Root/Settings/Background/White/Volume Background/" + slider).AddComponent<UISlider>();
		}
		Screen<Settings>("Settings").previousMenu = "Main Menu";
		Screen<Credits>("Credits");
		Make("/UI Root/Trophies/Scroll View/Grid").AddComponent<UIGrid>();
		Make("/UI Root/Trophies/Scroll View").AddComponent<UIScrollView>();
		Screen<TrophyScreen>("Trophies");
		Make("/UI Root/Unlocked Item").SetActive(false);

		var row = Host.NewPrefab("Menus/Trophy Item");
		foreach (var label in new[] { "Title", "Description", "Awarded", "Progress/Label" })
		{
			Child(row, label).AddComponent<UILabel>();
		}
		Child(row, "Thumbnail").AddComponent<UITexture>();
		var bar = Child(row, "Progress/Bar");
		bar.AddComponent<UIProgressBar>();
		bar.AddComponent<UISprite>();
		row.AddComponent<TrophyItem>();
	}

	protected static GameObject Child(GameObject parent, string path)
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
}

public class SettingsTests : MenuScreenTest
{
	[Fact]
	public void F12_SettingsSetTheVolumesBackSavesThemCreditsComeBack()
	{
		BootToMenu(GameType.Baseball, "SFX");
		menu.Settings();
		Host.Step();
		var settings = Make("/UI Root/Settings").GetComponent<Settings>();
		var sliders = settings.GetComponentsInChildren<UISlider>();
		Assert.Equal(new[] { 0.4f, 0.8f, 1f }, new[] { sliders[0].value, sliders[1].value, sliders[2].value });

		sliders[0].value = 0.2f;
		settings.MusicVolumeChanged();
		sliders[1].value = 0.5f;
		settings.SfxVolumeChanged();
		Assert.Equal(0.2f, MasterAudio.PlaylistMasterVolume);
		Assert.Equal(0.5f, MasterAudio.GrabBusByName("SFX").volume);

		settings.OnCreditsClick();
		Host.Step();
		Assert.True(Make("/UI Root/Credits").activeSelf);
		Assert.False(settings.gameObject.activeSelf);
		Host.PressKey(KeyCode.Escape);
		Host.Step();
		Assert.True(menu.gameObject.activeSelf);

		menu.Settings();
		Host.Step();
		Assert.Equal(0.2f, sliders[0].value);
		// The menu's mixer has no VO bus: the volume is kept until a scene brings one.
		sliders[2].value = 0.3f;
		settings.VoVolumeChanged();
		Assert.Equal(0.3f, Quadarel.AudioManager.Instance.VOVolume);
		Assert.DoesNotContain(Host.Logs, l => l.StartsWith("Could not find bus"));
		NGUIHost.Click(back.gameObject);
		Host.Step();
		Assert.True(menu.gameObject.activeSelf);
		Assert.Contains("UICloseDialog", MasterAudio.played);

		Restart();
		BootToMenu(GameType.Baseball, "SFX", "VO");
		Assert.Equal(0.2f, Profile.instance.musicVolume);
		Assert.Equal(0.2f, MasterAudio.PlaylistMasterVolume);
		Assert.Equal(0.5f, MasterAudio.GrabBusByName("SFX").volume);
		Assert.Equal(0.3f, MasterAudio.GrabBusByName("VO").volume);
		Assert.Empty(Host.Exceptions);
	}
}
