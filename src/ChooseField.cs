/*
 * Field-selection screen. Each OnEnable builds one button per field path for the current game type
 * inside the scroll view. Each button is named by the field's ID and shows the field's selector
 * texture. OnDisable destroys the buttons and unloads those textures. A click stores the button
 * name in Global.selectedField, then opens game settings for baseball or the roster screen
 * otherwise. Hover, press and release tween each button's background with colour set 2 and its
 * texture with colour set 4.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChooseField : BaseScreen
{
	public UIScrollView scrollView;
	private List<Field> fields = new List<Field>();
	
	/// <summary>
	/// Resource paths passed to Field.Deserialize; each selector texture is loaded from the path
	/// plus ".selector".
	/// </summary>
	private string[] baseballFieldNames = new string[]
	{
		"Baseball/Fields/boardwalk",
		"Baseball/Fields/scrapyard",
		"Baseball/Fields/steele",
		"Baseball/Fields/estates"
	};
	
	string[] basketballFieldNames = new string[]
	{
		"Basketball/Fields/boardwalk",
		"Basketball/Fields/scrapyard",
		"Basketball/Fields/steele",
		"Basketball/Fields/estates"
	};

	protected override void Update ()
	{
		base.Update();
		
		// Button setup runs once, on the first Update while initialized is false.
		if(!initialized)
		{
			initialized = true;
			
			HideNextButton();
			HidePlayButton();
			ShowBackButton(new EventDelegate(BackClicked));
			HidePointsContainer();
		}
	}

	protected override void OnEnable ()
	{
		base.OnEnable();
		fields.Clear();
		
		Object prefab = Resources.Load("Menus/Level Button");

		string[] fieldNames = null;
		
		// Only Baseball and Basketball have field lists here.
		switch(Global.GameType)
		{
			case GameType.Baseball:
				fieldNames = this.baseballFieldNames;
				break;

			case GameType.Basketball:
				fieldNames = this.basketballFieldNames;
				break;
		}
		
		int index = 0;
		foreach(string fieldName in fieldNames)
		{
			Field field = new Field();
			field.Deserialize(fieldName);
			
			GameObject newChild = Instantiate(prefab) as GameObject;
			newChild.FindChild("Background").GetComponent<UISprite>().color = Global.GetColorSet(2).Normal;
			newChild.FindChild("Background/Halftone").GetComponent<UISprite>().color = Global.GetColorSet(2).Pressed;
			UITexture levelTexture = newChild.GetComponentInChildren<UITexture>();
			levelTexture.mainTexture = Resources.Load(fieldName + ".selector") as Texture;
			levelTexture.color = Global.GetColorSet(4).Normal;
			
			// The button name holds the field ID, which LevelClicked reads back from
			// UIButton.current.
			newChild.name = field.ID;
			newChild.transform.parent = scrollView.transform;
			// Buttons are spaced one 1280-unit page apart: the third field (index 2) sits at x =
			// 2560, y = -48.
			newChild.transform.localPosition = new Vector3(1280.0f * index++, -48f, 0f);
			newChild.transform.localScale = Vector3.one;
			
			UILabel label = newChild.GetComponentInChildren<UILabel>();
			label.text = field.DisplayName;
			
			UIButton button = newChild.GetComponent<UIButton>();
			button.onClick.Add(new EventDelegate(LevelClicked));
			
			// Hover and press
			UIEventTrigger trigger = newChild.GetComponent<UIEventTrigger>();
			
			trigger.onHoverOver.Add(new EventDelegate(OnHoverOver));
			trigger.onHoverOut.Add(new EventDelegate(OnHoverOut));
			trigger.onPress.Add(new EventDelegate(OnPress));
			trigger.onRelease.Add(new EventDelegate(OnRelease));
		}
	}

	void OnDisable ()
	{
		// Always takes child 0. Clearing its parent lowers childCount at once, so the loop ends
		// even though Destroy only happens later.
		while(scrollView.transform.childCount > 0)
		{
			GameObject child = scrollView.transform.GetChild(0).gameObject;
			
			UITexture thumbnail = child.GetComponentInChildren<UITexture>();
			if(thumbnail != null)
			{
				Texture texture = thumbnail.mainTexture;
				thumbnail.mainTexture = null;
				// Frees the selector texture loaded in OnEnable; the next OnEnable loads it again.
				Resources.UnloadAsset(texture);
			}
			
			child.transform.parent = null;
			Destroy(child);
		}
	}

	private void BackClicked()
	{
		// In arcade mode Back goes to the main menu and sends the menu camera back to its first
		// position; otherwise it returns to team selection.
		if(Global.arcade)
		{
			ShowUI("Main Menu");

			GameObject cameras = GameObject.Find("MenuSceneCamera");

			if(cameras != null)
			{
				MainMenuCamera mainMenuCamera = cameras.GetComponent<MainMenuCamera>();

				mainMenuCamera.MoveToSecondCamera = false;
				mainMenuCamera.ReturnToFirstCamera = true;
				
				mainMenuCamera.CalculateCurrentCamera();
			}
		}
		else
		{
			ShowUI("Choose Team");
		}
		
		GlobalSingleton<Quadarel.AudioManager>.Instance.Back();
	}

	private void LevelClicked()
	{
		UIButton me = UIButton.current;
		Global.selectedField = me.name;
		
		FPHelper.Metric("BYS" + Global.GameType + "_FieldSelect_Choose", Global.selectedField);
		
		switch(Global.GameType)
		{
			case GameType.Baseball:
				ShowUI("Game Settings");
				break;

			default:
				ShowUI("Choose Roster");
				break;
		}

		GlobalSingleton<Quadarel.AudioManager>.Instance.Click();
	}

	/// <summary>
	/// Hover is the midpoint of a set's Normal and Pressed colours, and each tween lasts half a
	/// second.
	/// </summary>
	private void OnHoverOver()
	{
		GameObject background = UIEventTrigger.current.gameObject.FindChild("Background");
		TweenColor.Begin(background, 0.5f, Global.GetColorSet(2).Hover);

		GameObject texture = UIEventTrigger.current.gameObject.FindChild("Texture");
		TweenColor.Begin(texture, 0.5f, Global.GetColorSet(4).Hover);
	}

	private void OnHoverOut()
	{
		GameObject background = UIEventTrigger.current.gameObject.FindChild("Background");
		TweenColor.Begin(background, 0.5f, Global.GetColorSet(2).Normal);

		GameObject texture = UIEventTrigger.current.gameObject.FindChild("Texture");
		TweenColor.Begin(texture, 0.5f, Global.GetColorSet(4).Normal);
	}

	private void OnPress()
	{
		GameObject background = UIEventTrigger.current.gameObject.FindChild("Background");
		TweenColor.Begin(background, 0.5f, Global.GetColorSet(2).Pressed);

		GameObject texture = UIEventTrigger.current.gameObject.FindChild("Texture");
		TweenColor.Begin(texture, 0.5f, Global.GetColorSet(4).Pressed);
	}
	
	/// <summary>
	/// Release returns to Normal, the same as hover out.
	/// </summary>
	private void OnRelease()
	{
		GameObject background = UIEventTrigger.current.gameObject.FindChild("Background");
		TweenColor.Begin(background, 0.5f, Global.GetColorSet(2).Normal);

		GameObject texture = UIEventTrigger.current.gameObject.FindChild("Texture");
		TweenColor.Begin(texture, 0.5f, Global.GetColorSet(4).Normal);
	}
}
