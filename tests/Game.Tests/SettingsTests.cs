/*
 * Drives the menu settings screen through a full round trip. Each slider change is pushed to the
 * mixer at once, and the credits screen replaces settings and hands back to the menu. The test
 * reopens settings to check that the values stick, then restarts with a VO bus present to show
 * that the saved values reach every bus.
 */
using UnityEngine;
using Xunit;

public class SettingsTests : MenuScene
{
	[Fact]
	public void F12_SettingsSetTheVolumesBackSavesThemCreditsComeBack()
	{
		StartMenu(GameType.Baseball, "SFX");
		menu.Settings();
		Host.Step();
		var settings = Make("/UI Root/Settings").GetComponent<Settings>();
		var sliders = settings.GetComponentsInChildren<UISlider>();
		// Slider order follows the handlers used below: index 0 is music, 1 is SFX and 2 is VO.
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
		Back();
		Assert.True(menu.gameObject.activeSelf);

		menu.Settings();
		Host.Step();
		// The same slider instance is read again, so reopening the screen must not reset it to the
		// defaults checked above.
		Assert.Equal(0.2f, sliders[0].value);
		// The menu's mixer has no VO bus: the volume is kept until a scene brings one.
		sliders[2].value = 0.3f;
		settings.VoVolumeChanged();
		Assert.Equal(0.3f, Quadarel.AudioManager.Instance.VOVolume);
		Assert.DoesNotContain(Host.Logs, l => l.StartsWith("Could not find bus"));
		Click("Common Menu Items/Back Container/Back Button");
		Assert.True(menu.gameObject.activeSelf);
		Assert.Contains("UICloseDialog", MasterAudio.played);

		// After the restart the values can only come from the saved profile, and the new menu
		// scene now has a VO bus to receive the held 0.3.
		Restart();
		StartMenu(GameType.Baseball, "SFX", "VO");
		Assert.Equal(0.2f, Profile.instance.musicVolume);
		Assert.Equal(0.2f, MasterAudio.PlaylistMasterVolume);
		Assert.Equal(0.5f, MasterAudio.GrabBusByName("SFX").volume);
		Assert.Equal(0.3f, MasterAudio.GrabBusByName("VO").volume);
		Assert.Empty(Host.Exceptions);
	}
}
