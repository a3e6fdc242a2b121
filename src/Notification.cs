/*
 * Shows a single banner that can be a timed message, an error, a download progress bar or a yes/no
 * dialog. Static entry points forward to the last constructed instance and do nothing when none
 * exists. Callers of ShowDialog poll DialogResult until a button sets it.
 */
using UnityEngine;

public class Notification : MonoBehaviour
{
	const float _defaultTime = 3F;

	static Notification instance;

	float _time;
	UILabel _label;
	bool _download;
	UIProgressBar _progress;
	int _dialogResult;

	public Notification() {
		instance = this;
	}

	/// <summary>
	/// Reads 0 while a dialog is pending or no instance exists, 1 after Yes and 2 after No.
	/// </summary>
	public static int DialogResult
	{
		get {
			if (instance != null)
			{
				return instance._dialogResult;
			}
			else
			{
				return 0;
			}
		}
	}

	void OnDestroy()
	{
		instance = null;
	}

	void Update()
	{
		// Untimed banners start at float.MaxValue, so this countdown hides only timed ones, after
		// three seconds.
		_time -= GameTime.DeltaTime;
		if (_time <= 0F)
		{
			gameObject.SetActive(false);
		}

		if (_download)
		{
			// Download banners close themselves once the loaded fraction reaches 1.
			float f = Dlc.GetPercentLoaded();
			if (f >= 1F)
			{
				gameObject.SetActive(false);
			}
			_progress.value = Dlc.GetPercentLoaded();
		}
	}

	UILabel Label
	{
		get {
			if (_label == null)
			{
				_label = gameObject.FindChild("Banner/Background/Label").GetComponent<UILabel>();
			}
			return _label;
		}
	}

	UIProgressBar Progress
	{
		get {
			if (_progress == null)
			{
				_progress = gameObject.FindChild("Banner/Background/Dark Fill").GetComponent<UIProgressBar>();
			}
			return _progress;
		}
	}

	void ShowInternal(string text, bool timed, bool error, bool download, bool buttons)
	{
		Label.text = text;
		gameObject.FindChild("Banner/Background").GetComponent<UseColorSet>().SetColorSetIndex(error ? 3 : 0);
		gameObject.SetActive(true);
		gameObject.FindChild("Yes").SetActive(buttons);
		gameObject.FindChild("No").SetActive(buttons);
		Progress.gameObject.SetActive(download);
		Progress.value = 0F;
		_time = timed ? _defaultTime : float.MaxValue;
		_download = download;
		// Resetting here makes a fresh dialog read as pending even if an earlier one was answered.
		_dialogResult = 0;
	}

	public static void Show(string text, bool timed = true)
	{
		if (instance != null)
		{
			instance.ShowInternal(text, timed, false, false, false);
		}
	}

	public static void ShowError(string text)
	{
		if (instance != null)
		{
			instance.ShowInternal(text, true, true, false, false);
		}
	}

	public static void ShowDownload(string text)
	{
		if (instance != null)
		{
			instance.ShowInternal(text, false, false, true, false);
		}
	}

	public static void ShowDialog(string text)
	{
		if (instance != null)
		{
			instance.ShowInternal(text, false, false, false, true);
			GlobalSingleton<Quadarel.AudioManager>.Instance.DialogOpen();
		}
	}

	public void EatClick()
	{
	}

	public void YesButton()
	{
		_dialogResult = 1;
		gameObject.SetActive(false);
	}

	public void NoButton()
	{
		_dialogResult = 2;
		GlobalSingleton<Quadarel.AudioManager>.Instance.DialogClose();
		gameObject.SetActive(false);
	}
}
