/*
 * Queues baseball and basketball announcements as ints and shows them one at a time through a
 * single UI object found under the given root. Callers queue values with ShowAnnouncement or
 * ShowAnnouncement_Basketball, then call UpdateAnnouncements every frame. Each update counts the
 * timer down with GameTime.DeltaTime, or dequeues the next value once the timer has run out. Each
 * shown value gets a color set from its lowest bit and a text picked by Global.GameType. Clear
 * empties the queue and resets the timer so the next queued value shows on the next update.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Handles Announcements from the game for baseball and basketball and displays them on the screen
/// </summary>
public class Announcements {
    /// <summary>
    /// Both enums share this queue as ints, so a value is read back as whichever enum matches
    /// Global.GameType when it is shown, not as the enum of the method that queued it.
    /// </summary>
    private System.Collections.Generic.Queue<int> announcementList;
    private GameObject announcement;        //The Game Object for the Announcement
    /// <summary>
    /// Either null or the same object as announcement, which is reused for every message.
    /// </summary>
    private GameObject current;             //The current announcement on the screen
    private float timer;                    //The timer

	/// <summary>
	/// Initializes a new instance of the <see cref="Announcements"/> class.
	/// </summary>
	/// <param name="root">Root - The root of the Game Object Tree.</param>
    public Announcements(GameObject root)
    {
        announcementList = new System.Collections.Generic.Queue<int>();
		announcement = root.FindChild("/UI Root/Announcements");
        // The object stays hidden until the first ShowNext.
        announcement.SetActive(false);
    }

	/// <summary>
	/// Gets Count of Queued Announcements
	/// </summary>
	/// <value>The count of Queued Announcements</value>
    public int GetAnnouncementCount
    {
        get { return announcementList.Count; }
    }

    /// <summary>
    /// Gets If an Announcement is being Displayed
    /// </summary>
    /// <value>True if there is an announcement on screen, false otherwise</value>
    public bool IsAnnouncementOnScreen
    {
        get
        {
            // This stays true for the whole timer, including the gap after the object is hidden,
            // so it reports a pending slot rather than visibility.
            if (current == null)
                return false;
            else
                return true;
        }
    }

    /// <summary>
    /// Updates the Announcement Timers
    /// </summary>
    public void UpdateAnnouncements()
    {
        // Example: a display time of 2 and a gap of 0.5 set the timer to 2.5. The object is hidden
        // once the timer falls to 0.5, and current is cleared at 0. A later frame then shows the
        // next queued value, so messages are separated by the gap.
        if (timer > 0f)
        {
            timer -= GameTime.DeltaTime;
            if (timer <= Global.announcementGap)
            {
                if (current != null)
                {
                    // During the gap this runs every frame, which only repeats the hide.
                    current.SetActive(false);
                }
                if (timer <= 0f)
                {
                    current = null;
                }
            }
        }
        else if (announcementList.Count > 0)
        {
            ShowNext();
        }
    }

	/// <summary>
	/// Clear all announcements
	/// </summary>
    public void Clear()
    {
        announcementList.Clear();
        if (current != null)
        {
            current.SetActive(false);
        }
        current = null;
        // With the timer at zero, anything queued after Clear is shown on the next update.
        timer = 0f;
    }

	/// <summary>
	/// Shows the announcement for Baseball
	/// </summary>
	/// <param name="an">The Baseball Announcement</param>
    public void ShowAnnouncement(Baseball.ANNOUNCEMENT an)
    {
        // Nothing is displayed here. The value waits until UpdateAnnouncements finds the timer
        // expired.
        announcementList.Enqueue((int)an);
    }

	/// <summary>
	/// Shows the announcement for Basketball
	/// </summary>
	/// <param name="an">The Basketball Announcement</param>
    public void ShowAnnouncement_Basketball(Basketball.ANNOUNCEMENT an)
    {
        announcementList.Enqueue((int)an);
    }

	/// <summary>
	/// Shows the next Annoucement for the queue
	/// </summary>
    private void ShowNext()
    {
		current = announcement;

        if (Global.arcade)
        {
            // Arcade mode uses the shorter display time, and the gap is added either way.
            timer = Global.shortAnnouncementTime + Global.announcementGap;
        }
        else
        {
            timer = Global.announcementTime + Global.announcementGap;
        }

        // Safe to dequeue without a check, because the only caller runs this when Count is above
        // zero.
        int an = announcementList.Dequeue();

        // The color set is chosen by the parity of the value. For example, 6 uses set 1 and 7 uses
        // set 3.
        ColorSet rs = Global.GetColorSet(((an & 1) == 0) ? 1 : 3); //Checks if the Announcement is bad or good
        UISprite u = current.FindChild("Container/Panel/Background").GetComponent<UISprite>();
        // The background gets the Normal color, and the four overlay sprites below get the Pressed
        // color.
        u.color = rs.Normal;
        u = current.FindChild("Container/Panel/Background/Halftone 1").GetComponent<UISprite>();
        u.color = rs.Pressed;
        u = current.FindChild("Container/Panel/Background/Halftone 2").GetComponent<UISprite>();
        u.color = rs.Pressed;
        u = current.FindChild("Container/Panel/Background/Dark Fill 1").GetComponent<UISprite>();
        u.color = rs.Pressed;
        u = current.FindChild("Container/Panel/Background/Dark Fill 2").GetComponent<UISprite>();
        u.color = rs.Pressed;


        string text = string.Empty;
        switch (Global.GameType)     //Sets the announcement text depending on the game mode
        {
            case GameType.Baseball:
                {
                    Baseball.ANNOUNCEMENT bAN = (Baseball.ANNOUNCEMENT)an; 
                    switch (bAN)
                    {
                        case Baseball.ANNOUNCEMENT.BALL_GOOD:
                        case Baseball.ANNOUNCEMENT.BALL_BAD:
                            text = "Ball!";
                            break;
                        case Baseball.ANNOUNCEMENT.STRIKE_GOOD:
                        case Baseball.ANNOUNCEMENT.STRIKE_BAD:
                            text = "Strike!";
                            break;
                        case Baseball.ANNOUNCEMENT.OUT_GOOD:
                        case Baseball.ANNOUNCEMENT.OUT_BAD:
                            text = "Out!";
                            break;
                        case Baseball.ANNOUNCEMENT.FOUL_GOOD:
                        case Baseball.ANNOUNCEMENT.FOUL_BAD:
                            text = "Foul Ball!";
                            break;
                        case Baseball.ANNOUNCEMENT.HOMERUN_GOOD:
                        case Baseball.ANNOUNCEMENT.HOMERUN_BAD:
                            text = "Home Run!";
                            break;
                        case Baseball.ANNOUNCEMENT.TWOSHOT_GOOD:
                        case Baseball.ANNOUNCEMENT.TWOSHOT_BAD:
                            text = "Two Shot!";
                            break;
                        case Baseball.ANNOUNCEMENT.THREERUN_GOOD:
                        case Baseball.ANNOUNCEMENT.THREERUN_BAD:
                            text = "Three Run Homer!";
                            break;
                        case Baseball.ANNOUNCEMENT.GRANDSLAM_GOOD:
                        case Baseball.ANNOUNCEMENT.GRANDSLAM_BAD:
                            text = "Grand Slam!";
                            break;
                        case Baseball.ANNOUNCEMENT.OUT_OF_PLAY_GOOD:
                        case Baseball.ANNOUNCEMENT.OUT_OF_PLAY_BAD:
                            text = "Out of Play!";
                            break;
                        case Baseball.ANNOUNCEMENT.DOUBLE_PLAY_GOOD:
                        case Baseball.ANNOUNCEMENT.DOUBLE_PLAY_BAD:
                            text = "Double Play!";
                            break;
                        case Baseball.ANNOUNCEMENT.TRIPLE_PLAY_GOOD:
                        case Baseball.ANNOUNCEMENT.TRIPLE_PLAY_BAD:
                            text = "Triple Play!";
                            break;
                        case Baseball.ANNOUNCEMENT.GROUND_RULE_DOUBLE_GOOD:
                        case Baseball.ANNOUNCEMENT.GROUND_RULE_DOUBLE_BAD:
                            text = "Ground Rule Double!";
                            break;
                        case Baseball.ANNOUNCEMENT.SAFE_GOOD:
                        case Baseball.ANNOUNCEMENT.SAFE_BAD:
                            text = "Safe!";
                            break;
                        case Baseball.ANNOUNCEMENT.AUTOMATIC_DOUBLE_GOOD:
                        case Baseball.ANNOUNCEMENT.AUTOMATIC_DOUBLE_BAD:
                            text = "Automatic Double!";
                            break;
                        default:
                            // By this point the value is dequeued and current and timer are set,
                            // so after the throw the object stays hidden while
                            // IsAnnouncementOnScreen reports true until the timer runs out.
                            throw new System.NotSupportedException("Announcement type " + bAN.ToString() + " is not currently supported");
                    }
                }
                break;
            case GameType.Basketball:
                {
                    Basketball.ANNOUNCEMENT bAN = (Basketball.ANNOUNCEMENT)an; 
                    switch(bAN)
                    {
                        case Basketball.ANNOUNCEMENT.FOUL_GOOD:
                        case Basketball.ANNOUNCEMENT.FOUL_BAD:
                            text = "Foul!";
                            break;
                        case Basketball.ANNOUNCEMENT.SHOTCLOCK_GOOD:
                        case Basketball.ANNOUNCEMENT.SHOTCLOCK_BAD:
                            text = "Shot Clock Violation!";
                            break;
                        case Basketball.ANNOUNCEMENT.BACKCOURT_GOOD:
                        case Basketball.ANNOUNCEMENT.BACKCOURT_BAD:
                            text = "Backcourt Violation!";
                            break;
                        default:
                            throw new System.NotSupportedException("Announcement type " + bAN.ToString() + " is not currently supported");
                    }
                }
                break;
            default:
                // Other game types still show the object, with this placeholder text.
                text = "NOT SET UP YET!";
                break;
        }

        UILabel label = current.FindChild("Container/Panel/Background/Label").GetComponent<UILabel>();
        // The English strings chosen above are what Loc.Get receives, and its result is displayed.
        label.text = Loc.Get(text);
        // The object is activated last, after its colors and text are in place.
        current.SetActive(true);
    }
}
