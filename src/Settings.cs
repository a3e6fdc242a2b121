/*
 * A settings screen with three sliders for the music, sound-effect and voice-over volumes.
 * OnEnable finds the sliders by path and loads their values from the profile. Each slider callback
 * writes the new value to both the profile and the audio manager, and leaving through back or
 * credits saves the profile to storage.
 */
using UnityEngine;

public class Settings : BaseScreen
{
    private UISlider _musicVolume;
    private UISlider _sfxVolume;
    private UISlider _voVolume;
	public string previousMenu;

	protected override void Update()
	{
		base.Update();

		// Setup happens on the first frame only. The back button appears only when previousMenu is
		// "Main Menu", so the caller must set previousMenu before the screen runs.
		if (!initialized)
		{

			initialized = true;

			HideNextButton();

			if (previousMenu != "Main Menu")
			{
				HideBackButton();
			
			}

			else{
			ShowBackButton(new EventDelegate(OnBackClick));
			
			
			}

			HidePlayButton();
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
        _musicVolume =
		 gameObject.FindChild("Background/White/Volume Background/Music Volume Slider").GetComponent<UISlider>();
        _sfxVolume = gameObject.FindChild("Background/White/Volume Background/Sound Effects Volume Slider").GetComponent<UISlider>();
        _voVolume = gameObject.FindChild("Background/White/Volume Background/Voice Over Volume Slider").GetComponent<UISlider>();

        // The values are reloaded from the profile on every enable, so the sliders show what the
        // callbacks last stored there.
        _musicVolume.value = Profile.instance.musicVolume;
        _sfxVolume.value = Profile.instance.sfxVolume;
		_voVolume.value = Profile.instance.voVolume;
		

	}

	void OnDisable()
	{
	}

	public void OnBackClick()

	{
		ShowUI( previousMenu );
		GlobalSingleton<Quadarel.AudioManager>.Instance.DialogClose();
		Profile.Save();
	}

	public void OnCreditsClick()
	{
		ShowUI("Credits");
		GlobalSingleton<Quadarel.AudioManager>.Instance.DialogClose();
		Profile.Save();
	}

	public void MusicVolumeChanged()
	{
		// The chained assignment stores the slider value in the profile and applies it to the
		// audio manager in one step. It is written to storage only when the screen is left.
		GlobalSingleton<Quadarel.AudioManager>.Instance.MusicVolume = Profile.instance.musicVolume = _musicVolume.value;
	}

	public void SfxVolumeChanged()
	{
        GlobalSingleton<Quadarel.AudioManager>.Instance.SFXVolume = Profile.instance.sfxVolume = _sfxVolume.value;
    }

	public void VoVolumeChanged()
	{
		GlobalSingleton<Quadarel.AudioManager>.Instance.VOVolume = Profile.instance.voVolume = _voVolume.value;
	}
}
