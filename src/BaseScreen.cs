/*
 * Base behaviour for UI screens under "/UI Root", driving the shared widgets under "Common Menu
 * Items". Each screen finds those widgets by absolute path every time it needs them, then shows or
 * hides them and rewires their click handlers. The static current field records whichever screen
 * ShowUI last activated. Enabling a screen resets its initialized flag and refreshes the action
 * point and coin labels. While a screen is active, each frame turns the Escape key into a press of
 * the shared back button, and the button helpers do nothing when an object or component is
 * missing.
 */
using UnityEngine;

public class BaseScreen : MonoBehaviour
{
    /// <summary>
    /// Set only by ShowUI, to the BaseScreen component on the canvas it activates; it becomes null
    /// if that canvas carries no BaseScreen.
    /// </summary>
    internal static BaseScreen current = null;

    // flag used to indicate if a object has been supplied with a valid kid
    // and if it should therefore display it's information
    protected bool initialized = false;

    // flag to indicate if we can proceed to the next screen or if we should block the next button 
    bool nextButtonUnlocked = true;
    /// <summary>
    /// Plain accessor for nextButtonUnlocked, which starts true; the Next button helpers in this
    /// class do not consult it.
    /// </summary>
    public bool NextButtonUnlocked
    {
        set { this.nextButtonUnlocked = value; }
        get { return this.nextButtonUnlocked; }
    }

	// Use this for initialization
    protected virtual void OnEnable()
    {
        // Cleared before UpdateStats on every enable, so a re-shown screen starts uninitialized;
        // an override of OnEnable must call the base to keep both steps.
        this.initialized = false;
        this.UpdateStats();
    }

    // Handle back functionality
    protected virtual void Update()
    {
	    // GetKeyDown is true only on the frame the key goes down, so a press fires the back
	    // callbacks once for each active BaseScreen instance.
	    if (Input.GetKeyDown(KeyCode.Escape))
	    {
            // While we could potentially find a specific object, in case there are more than one back button
            // we should really be cycling through all of the instances, which is also why this has to be done on "Update"
            GameObject backButtonContainer = this.gameObject.FindChild("/UI Root/Common Menu Items/Back Container");
            // An inactive container means the back button is hidden, and Escape then does nothing.
            if (backButtonContainer != null && backButtonContainer.activeSelf == true)
            {
                UIButton backButton = backButtonContainer.GetComponentInChildren<UIButton>();
                if (backButton != null)
                {
                    // Runs every registered delegate, iterating from the last one added; after
                    // ShowBackButton the list holds just its callback.
                    for (int i = backButton.onClick.Count - 1; i >= 0; --i)
                    {
                        backButton.onClick[i].Execute();
                    }
                }
            }
	    }
    }

    // Enable the target canvas, disable the current canvas
    internal void ShowUI(string name)
    {
        // The name is a path below "/UI Root", so for example "Main Menu" looks up "/UI Root/Main
        // Menu".
        GameObject canvas = this.gameObject.FindChild("/UI Root/" + name);
        if (canvas != null)
        {
            // Records the new screen first, then activates it so its OnEnable runs, then
            // deactivates this screen, which stops this screen's Update; the metric is sent only
            // when the switch happens.
            BaseScreen.current = canvas.GetComponent<BaseScreen>();
            canvas.SetActive(true);
            this.gameObject.SetActive(false);
            FPHelper.MetricScreen(name);
        }
        else
        {
            // On failure nothing is switched and this screen stays active; the root object's name
            // is logged to show which hierarchy was searched.
            Debug.Log("Could not find '" + name + "' UI object");
			Debug.Log(this.gameObject.transform.root.gameObject.name);

        }
    }

    /// <summary>
    /// Show and Hide toggle the whole stats container, which holds the Points and Coins labels that
    /// UpdateStats fills.
    /// </summary>
    protected void ShowPointsContainer()
    {
        GameObject pointsContainer = this.gameObject.FindChild("/UI Root/Common Menu Items/Container");
        if (pointsContainer != null)
        {
            pointsContainer.SetActive(true);
        }
    }
    protected void HidePointsContainer()
    {
        GameObject pointsContainer = this.gameObject.FindChild("/UI Root/Common Menu Items/Container");
        if (pointsContainer != null)
        {
            pointsContainer.SetActive(false);
        }
    }

    // Enable the next button, setting it to a callback
    protected void ShowNextButton(EventDelegate callback)
    {
        // Clearing before adding leaves the supplied callback as the only click handler, so
        // repeated calls never stack callbacks from earlier screens.
        GameObject nextButtonContainer = this.gameObject.FindChild("/UI Root/Common Menu Items/Next Background");
        if (nextButtonContainer != null)
        {
            nextButtonContainer.SetActive(true);
            UIButton nextButton = nextButtonContainer.GetComponentInChildren<UIButton>();
            if (nextButton != null)
            {
                nextButton.onClick.Clear();
                nextButton.onClick.Add(callback);
            }
        }
    }
    // Disable the next button
    protected void HideNextButton()
    {
        // The handlers are cleared as well as the container hidden, so no callback stays attached
        // while the button is hidden.
        GameObject nextButtonContainer = this.gameObject.FindChild("/UI Root/Common Menu Items/Next Background");
        if (nextButtonContainer != null)
        {
            nextButtonContainer.SetActive(false);
            UIButton nextButton = nextButtonContainer.GetComponentInChildren<UIButton>();
            if (nextButton != null)
            {
                nextButton.onClick.Clear();
            }
        }
    }

    // Play button
    protected void ShowPlayButton(EventDelegate callback)
    {
        // Same pattern as ShowNextButton, applied to the Play Background container.
        GameObject nextButtonContainer = this.gameObject.FindChild("/UI Root/Common Menu Items/Play Background");
        if (nextButtonContainer != null)
        {
            nextButtonContainer.SetActive(true);
            UIButton nextButton = nextButtonContainer.GetComponentInChildren<UIButton>();
            if (nextButton != null)
            {
                nextButton.onClick.Clear();
                nextButton.onClick.Add(callback);
            }
        }
    }
    // Play button
    protected void HidePlayButton()
    {
        GameObject nextButtonContainer = this.gameObject.FindChild("/UI Root/Common Menu Items/Play Background");
        if (nextButtonContainer != null)
        {
            nextButtonContainer.SetActive(false);
            UIButton nextButton = nextButtonContainer.GetComponentInChildren<UIButton>();
            if (nextButton != null)
            {
                nextButton.onClick.Clear();
            }
        }
    }
    protected void DisablePlayButton()
    {
        // Targets the button object itself rather than its container, so the button stays visible
        // but greyed: isEnabled goes false, the default colour turns grey, and the halftone sprite
        // is dimmed to a fixed dark grey.
        GameObject nextButtonContainer = this.gameObject.FindChild("/UI Root/Common Menu Items/Play Background/Play Button");
        GameObject halftone = this.gameObject.FindChild("/UI Root/Common Menu Items/Play Background/Play Button/Halftone");
        if (nextButtonContainer != null)
        {
            UIButton nextButton = nextButtonContainer.GetComponent<UIButton>();
            if (nextButton != null)
            {
                nextButton.isEnabled = false;
                nextButton.defaultColor = Color.gray;
            }
        }

        if (halftone != null)
        {
            UISprite halfToneSprite = halftone.GetComponent<UISprite>();
            if (halfToneSprite != null)
            {
                // disable
                halfToneSprite.color = new Color(0.35f, 0.35f, 0.35f, 1f);
            }
        }
    }
    protected void EnablePlayButton()
    {
        // Restores colours from the global colour sets, using the object's UseColorSet index when
        // present and set 0 otherwise; Normal goes to the button and Pressed to the halftone
        // sprite.
        GameObject nextButtonContainer = this.gameObject.FindChild("/UI Root/Common Menu Items/Play Background/Play Button");
        GameObject halftone = this.gameObject.FindChild("/UI Root/Common Menu Items/Play Background/Play Button/Halftone");
        if (nextButtonContainer != null)
        {
            UIButton nextButton = nextButtonContainer.GetComponent<UIButton>();
            if (nextButton != null)
            {
                nextButton.isEnabled = true;
                UseColorSet useColorSet = nextButtonContainer.GetComponent<UseColorSet>();
                nextButton.defaultColor = Global.GetColorSet(useColorSet != null ? useColorSet.colorSetIndex : 0).Normal;
            }
        }
        if (halftone != null)
        {
            UISprite halfToneSprite = halftone.GetComponent<UISprite>();
            if (halfToneSprite != null)
            {
                // enable
                UseColorSet useColorSet = halftone.GetComponent<UseColorSet>();
                halfToneSprite.color = Global.GetColorSet(useColorSet != null ? useColorSet.colorSetIndex : 0).Pressed;
            }
        }
    }

    // Enable the back button, setting it to a callback
    protected void ShowBackButton(EventDelegate callback)
    {
        // Besides wiring the callback, plays the user background's width tween forward;
        // HideBackButton plays it in reverse, so calling the two in pairs keeps that width in step
        // with the button.
        GameObject backButtonContainer = this.gameObject.FindChild("/UI Root/Common Menu Items/Back Container");
        if (backButtonContainer != null)
        {
            backButtonContainer.SetActive(true);
            UIButton backButton = backButtonContainer.GetComponentInChildren<UIButton>();
            if (backButton != null)
            {
                backButton.onClick.Clear();
                backButton.onClick.Add(callback);
            }

            // Looked up only when the back container exists, so a missing container also leaves
            // the tween untouched.
            GameObject userBackground = this.gameObject.FindChild("/UI Root/Common Menu Items/Container/User Background");
            if (userBackground != null)
            {
                TweenWidth tw = userBackground.GetComponent<TweenWidth>();
                if (tw != null)
                {
                    tw.PlayForward();
                }
            }
        }
    }
    // Disable the back button
    protected void HideBackButton()
    {
        GameObject backButtonContainer = this.gameObject.FindChild("/UI Root/Common Menu Items/Back Container");
        if (backButtonContainer != null)
        {
            backButtonContainer.SetActive(false);
            UIButton backButton = backButtonContainer.GetComponentInChildren<UIButton>();
            if (backButton != null)
            {
                backButton.onClick.Clear();
            }

            GameObject userBackground = this.gameObject.FindChild("/UI Root/Common Menu Items/Container/User Background");
            if (userBackground != null)
            {
                TweenWidth tw = userBackground.GetComponent<TweenWidth>();
                if (tw != null)
                {
                    tw.PlayReverse();
                }
            }
        }
    }

    /// <summary>
    /// Mirrors DisablePlayButton for the Next button path, using the same grey and dark halftone
    /// values.
    /// </summary>
    protected void DisableNextButton()
    {
        GameObject nextButtonContainer = this.gameObject.FindChild("/UI Root/Common Menu Items/Next Background/Next Button");
        GameObject halftone = this.gameObject.FindChild("/UI Root/Common Menu Items/Next Background/Next Button/Halftone");
        if (nextButtonContainer != null)
        {
            UIButton nextButton = nextButtonContainer.GetComponent<UIButton>();
            if (nextButton != null)
            {
                nextButton.isEnabled = false;
                nextButton.defaultColor = Color.gray;
            }
        }
        if (halftone != null)
        {
            UISprite halfToneSprite = halftone.GetComponent<UISprite>();
            if (halfToneSprite != null)
            {
                // disable
                halfToneSprite.color = new Color(0.35f, 0.35f, 0.35f, 1f);
            }
        }
    }
    protected void EnableNextButton()
    {
        GameObject nextButtonContainer = this.gameObject.FindChild("/UI Root/Common Menu Items/Next Background/Next Button");
        GameObject halftone = this.gameObject.FindChild("/UI Root/Common Menu Items/Next Background/Next Button/Halftone");
        if (nextButtonContainer != null)
        {
            UIButton nextButton = nextButtonContainer.GetComponent<UIButton>();
            if (nextButton != null)
            {
                nextButton.isEnabled = true;
                UseColorSet useColorSet = nextButtonContainer.GetComponent<UseColorSet>();
                // Falls back to colour set 3 here, not 0 as EnablePlayButton does, when the object
                // has no UseColorSet.
                nextButton.defaultColor = Global.GetColorSet(useColorSet != null ? useColorSet.colorSetIndex : 3).Normal;
            }
        }
        if (halftone != null)
        {
            UISprite halfToneSprite = halftone.GetComponent<UISprite>();
            if (halfToneSprite != null)
            {
                // enable
                UseColorSet useColorSet = halftone.GetComponent<UseColorSet>();
                halfToneSprite.color = Global.GetColorSet(useColorSet != null ? useColorSet.colorSetIndex : 3).Pressed;
            }
        }
    }

    // Update the stats display
    protected void UpdateStats()
    {
        // A Unity object converts to bool as a null or destroyed check, so this test matches the
        // != null tests elsewhere.
        GameObject pointsContainer = this.gameObject.FindChild("/UI Root/Common Menu Items/Container/Points");
        if (pointsContainer)
        {
            UILabel label = pointsContainer.GetComponent<UILabel>();
            if (label != null)
            {
                // The localized format string receives the points as argument 0; for example, if
                // it were "{0} AP", 12 points would read "12 AP".
                label.text = string.Format(Loc.Get("CurrencyAP"),Profile.instance.actionPoints);
            }
        }

        // The same variable is reused for the coins label, which is filled independently, so a
        // missing Points label does not block it.
        pointsContainer = this.gameObject.FindChild("/UI Root/Common Menu Items/Container/Coins");
        if (pointsContainer)
        {
            UILabel label = pointsContainer.GetComponent<UILabel>();
            if (label != null)
            {
                label.text = string.Format(Loc.Get("CurrencyIGC"),Profile.instance.coins);
            }
        }
    }
}
