using System.Collections.Generic;
using UnityEngine;

public class MainMenu : BaseScreen
{
	public GameType gameType;

	Light sun;
	GameObject tutorialObject;
	float trophyDelay;

	void Start()
	{
		QualitySettings.shadowDistance = 7;
		Global.GameType = gameType;
		if (GlobalSingleton<Quadarel.AudioManager>.Instance.StitchedAudioPlaying == true)
		{
			GlobalSingleton<Quadarel.AudioManager>.Instance.StitchedAudioPlaying = false;
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		if (sun != null)
		{
			base.gameObject.FindChild("Logo").SetActive(true);
			base.gameObject.FindChild("Menu Container").SetActive(true);
			base.gameObject.FindChild("Button Container").SetActive(true);
			ShowPointsContainer();
			Fingerprint.showHubButton(true);
		}
		else
		{
			base.gameObject.FindChild("Logo").SetActive(false);
			base.gameObject.FindChild("Menu Container").SetActive(false);
			base.gameObject.FindChild("Button Container").SetActive(false);
			HidePointsContainer();
		}
		tutorialObject = base.gameObject.FindChild("/UI Root/Tutorial Panel");
	}
	void OnDisable()
	{
		Fingerprint.showHubButton(false);
	}
	
	void OnDestroy()
	{
		LightmapSettings.lightmaps = new LightmapData[0];
		Resources.UnloadUnusedAssets();
	}

	protected override void Update()
	{
		base.Update();

		// Only set up the menu when this screen is first enabled
		if (!initialized)
		{
			initialized = true;
			HideBackButton();
			HideNextButton();
			HidePlayButton();
			GameObject trophyScreen = gameObject.FindChild("Button Container/BYS Trophies");
			if (trophyScreen != null)
			{
				trophyScreen.SetActive(Trophies.Enabled);
			}
			if (sun == null)
			{
				RenderSettings.ambientLight = new Color(0.7F, 0.7F, 0.7F);
				Application.LoadLevelAdditive("menu_" +  Global.GameType.ToString().ToLowerInvariant());
			}
			List<string> ownedProducts = FPHelper.OwnedItems;

			// The product list includes all the BYC product ids for various music and 
			// other skins not in this game. We will ignore any products that are not
			// specified here in the products catalog.
			foreach (string p in ownedProducts)
			{
				CodeItem item;
				if (QRCodes.TryGetValueId(p, out item) && item.consumables != null)
				{
					for (int i = 0; i < item.consumables.Length; i++)
					{
						Consumable consumable = item.consumables[i];
						int qcurrent = Profile.instance.GetPowerupQuantity(consumable.Type);
						if (qcurrent < consumable.Minimum)
						{
							Debug.Log("Product '" + item.id + "' is owned. Increasing powerup '" + consumable.Type + "' to minimum of " + consumable.Minimum + " ( was " + qcurrent + ")");
							Profile.instance.AwardConsumable(consumable.Type, consumable.Minimum - qcurrent);
						}
					}
				}
			}
		}

		// Set up stuff when the sun is found
		if (sun == null)
		{
			GameObject sunObject = GameObject.Find("Sun");
			if (sunObject != null)
			{
				sun = sunObject.GetComponent<Light>();
				sun.intensity = 0.3f;

				switch(gameType)
				{
				case GameType.Baseball:
					RenderSettings.fog = true;
					RenderSettings.fogColor = new Color(0.494F, 0.764F, 1F);
					RenderSettings.fogMode = FogMode.ExponentialSquared;
					RenderSettings.fogDensity = 0.005F;
					Singleton<Events>.Instance.TriggerEvent(EVENT.START_MENU);
					break;
				case GameType.Basketball:
					RenderSettings.fog = true;
					RenderSettings.fogColor = new Color(1F, 0.705F, 0.713F);
					RenderSettings.fogMode = FogMode.ExponentialSquared;
					RenderSettings.fogDensity = 0.004F;
					Singleton<Events>.Instance.TriggerEvent(EVENT.START_MENU);
					break;
				case GameType.Football:
					RenderSettings.fog = true;
					RenderSettings.fogColor = new Color(0.494F, 0.764F, 1F);
					RenderSettings.fogMode = FogMode.ExponentialSquared;
					RenderSettings.fogDensity = 0.005F;
					Singleton<Events>.Instance.TriggerEvent(EVENT.START_MENU);
					break;
				default:
					RenderSettings.fog = true;
					RenderSettings.fogColor = new Color(0.494F, 0.764F, 1F);
					RenderSettings.fogMode = FogMode.ExponentialSquared;
					RenderSettings.fogDensity = 0.005F;
					Singleton<Events>.Instance.TriggerEvent(EVENT.START_MENU);
					break;
				}

				// Logo and menus appear after delay
				base.gameObject.FindChild("Logo").SetActive(true);
				base.gameObject.FindChild("Menu Container").SetActive(true);
				base.gameObject.FindChild("Button Container").SetActive(true);
				ShowPointsContainer();
				Fingerprint.showHubButton(true);
			}
			else
			{
				return;
			}
		}

		// Do this only once the field is loaded
		if (sun != null)
		{
			//Tutorial Popups For Power UPS!
			if (Unibiller.Initialised == true)
			{
				switch(Global.GameType)
				{
				case GameType.Baseball:
					if (!Profile.instance.HasTutorialShown (6) && Profile.instance.HasTutorialShown (5))
					{
						Profile.instance.SetTutorialShown (6);
						Global.currentTutorial = Global.TUTORIAL.FIRSTPOWERUP;
						tutorialObject.SetActive (true);
					}
					break;
				case GameType.Basketball:
					// Set Tutorial 1 to shown and active if Tutorials 2 and 3 were shown and Tutorial 1 has not yet been shown
					if (!Profile.instance.HasTutorialShown (1) && Profile.instance.HasTutorialShown (3) && Profile.instance.HasTutorialShown (2))
					{
						Profile.instance.SetTutorialShown (1);
						Global.currentTutorial = Global.TUTORIAL.FIRSTPOWERUP;
						tutorialObject.SetActive (true);
					}
					break;
				case GameType.Football:
					Debug.Log("Football tutorials not set up yet");
					break;
				}
			}
			
			//Trophy Popups Show
			if (!tutorialObject.activeSelf && Trophies.HasPendingNotifications)
			{
				trophyDelay += Time.deltaTime;
				if (trophyDelay > 0.25F)
				{
					trophyDelay = 0;
					Trophy trophy = Trophies.PopPendingNotification();
					UnlockedScreen.cardPoints = string.Empty;
					UnlockedScreen.cardTexture = trophy.Id;
					UnlockedScreen.trophyId = trophy.Id;
					ShowUI("Unlocked Item");
				}
			}
		}

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			#if UNITY_EDITOR
			#else
			Application.Quit();
			#endif
		}
		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			#if UNITY_EDITOR
			#else
			Application.Quit();
			#endif
		}
	}

	public void QuickPlay()
	{
		Global.arcade = false;
		ShowUI("Choose Team");
		GameObject menuCamera = GameObject.Find("MenuSceneCamera");
		if(menuCamera != null){
			MainMenuCamera menuCameraScript = menuCamera.GetComponent<MainMenuCamera>();
			menuCameraScript.MoveToSecondCamera = true;
			menuCameraScript.ReturnToFirstCamera = false;
			menuCameraScript.CalculateCurrentCamera();
		}
		GlobalSingleton<Quadarel.AudioManager>.Instance.Click();

		FPHelper.Metric("BYS" + Global.GameType.ToString() + "_MM_QuickPlayButton_Tap");
	}
	
	public void Arcade()
	{
		Debug.Log("Arcade disabled for v1. Global.debug will enable the button");
		if(Global.debug){
			Global.arcade = true;
			ShowUI("Choose Field");
			GameObject menuCamera = GameObject.Find("MenuSceneCamera");
			if(menuCamera != null){
				MainMenuCamera menuCameraScript = menuCamera.GetComponent<MainMenuCamera>();
				menuCameraScript.MoveToSecondCamera = true;
				menuCameraScript.ReturnToFirstCamera = false;
				menuCameraScript.CalculateCurrentCamera();
			}
			GlobalSingleton<Quadarel.AudioManager>.Instance.Click();

			FPHelper.Metric("BYS" + Global.GameType.ToString() + "_MM_ArcadeModeButton_Tap");
		}
	}
	
	public void ActionTrack()
	{
		ShowUI("Scan Code");
		GlobalSingleton<Quadarel.AudioManager>.Instance.Click();

		FPHelper.Metric("BYS" + Global.GameType.ToString() + "_MM_PowerUp_Tap");
	}
	
	public void Store()
	{
		bool canStore = true;
		if(!Unibiller.Initialised)
		{
			canStore = false;
			Notification.ShowError(Loc.Get("No Internet Connection Store"));
		}
		if(canStore)
		{
			ShowUI("Store");
			GameObject menuCamera = GameObject.Find("MenuSceneCamera");
			if(menuCamera != null){
				MainMenuCamera menuCameraScript = menuCamera.GetComponent<MainMenuCamera>();
				menuCameraScript.MoveToSecondCamera = true;
				menuCameraScript.ReturnToFirstCamera = false;
				menuCameraScript.CalculateCurrentCamera();
			}
		}

		FPHelper.Metric("BYS" + Global.GameType.ToString() + "_MM_ShopButton_Tap");
		GlobalSingleton<Quadarel.AudioManager>.Instance.Click();
	}

	public void Settings()
	{
		ShowUI("Settings");
		GlobalSingleton<Quadarel.AudioManager>.Instance.Click();

		FPHelper.Metric("BYS" + Global.GameType.ToString() + "_MM_SettingsButton_Tap");
	}

	public void TrophiesMenu()
	{
		ShowUI("Trophies");
		GlobalSingleton<Quadarel.AudioManager>.Instance.Click();

		FPHelper.Metric("BYS" + Global.GameType.ToString() + "_MM_TrophiesButton_Tap");
	}
}
