/*
 * A draggable roster icon for one Kid that shows overlays when the kid is taken by the home or
 * away side or is locked, and assigns the kid to a roster slot when dropped. A drop on a
 * RosterPosition, or on a home-taken kid whose slot is found through Global.playerPositions, calls
 * that slot's KidDropped. It then marks this kid Home, plays a cheer and may open the first-roster
 * tutorial popup.
 */
using UnityEngine;

public class RosterKid : UIDragDropItem
{
	/// <summary>
	/// Kid for this component.
	/// </summary>
	public Kid Kid { get; set; }

	private Taken _taken;
	/// <summary>
	/// Whether this kid is available for drag and drop
	/// </summary>
	public Taken Taken
	{
		get { return _taken; }
		set { SetTaken(value); }
	}

	private void SetTaken(Taken value)
	{
		// Work happens only on a change, so assigning the same state again leaves the children and
		// the enabled flag alone.
		if (_taken != value)
		{
			_taken = value;
			GameObject taken = gameObject.FindChild("Taken");
			if (taken != null)
			{
				// The "Taken" overlay shows for every state except Available, and its label reads
				// the localized home or away initial.
				taken.SetActive(_taken != Taken.Available);
				if (_taken != Taken.Available)
				{
					GameObject label = taken.FindChild("Label");
					if (label != null)
					{
						UILabel lab = label.GetComponent<UILabel>();
						if (lab != null)
						{
							lab.text = Loc.Get(_taken == Taken.Home ? "Home Initial" : "Away Initial");
						}
					}
				}
			}
			// Only Away disables dragging, so a home kid can still be moved to another slot.
			// Locked also writes enabled, so whichever setter changed last decides.
			enabled = _taken != Taken.Away;
		}
	}

	private bool _locked = false;
	/// <summary>
	/// Whether this kid is available to be chosen from
	/// </summary>
	public bool Locked
	{
		get { return _locked; }
		set { SetLocked(value); }
	}

	private void SetLocked(bool value)
	{
		if (_locked != value)
		{
			_locked = value;
			GameObject locked = gameObject.FindChild("Locked");
			if (locked != null)
			{
				locked.SetActive(_locked);
			}
			enabled = !_locked;
		}
	}
	

	protected override void OnDragDropRelease(GameObject surface)
	{
		base.OnDragDropRelease(surface);

		if (surface == null)
		{
			return;
		}

		RosterPosition rosterPosition = surface.GetComponent<RosterPosition>();

		//if dropped onto a kid icon, swap positions
		if (rosterPosition == null)
		{

			RosterKid rosterKid = surface.GetComponent<RosterKid>();
			if (rosterKid != null)
			{
				// Dropping on another kid's icon counts only when that kid is home-taken;
				// otherwise rosterPosition stays null and the drop does nothing here.
				if (rosterKid.Taken == Taken.Home)
				{
					int pos = Global.playerPositions[rosterKid.Kid];
					rosterPosition = RosterPosition.rosterPositions[pos];
				}
			}
		}

		if ( rosterPosition != null )
		{
			// After a successful drop, the item may be dragged in any direction.
			restriction = UIDragDropItem.Restriction.None;

			rosterPosition.KidDropped( Kid );

			Taken = global::Taken.Home;

			GlobalSingleton<Quadarel.AudioManager>.Instance.PlayVO( "VO_Cheer_" + Kid.ID, false, 0.0f, 1.0f );
			GlobalSingleton<Quadarel.AudioManager>.Instance.AddKid();
			
			//did I just complete the required stuff for the tutorial? if so, launch the popup
			switch( Global.GameType )
			{
			case GameType.Baseball:
				// Both baseball and basketball use tutorial index 0, so the popup appears only on
				// the first roster drop for either sport.
				if( !Profile.instance.HasTutorialShown( 0 ) )
				{
					Global.currentTutorial = Global.TUTORIAL.FIRSTROSTER_BASEBALL;
					rosterPosition.TutorialKidPopup( this );
				}
				break;
			case GameType.Basketball:
				if( !Profile.instance.HasTutorialShown( 0 ) )
				{
					Global.currentTutorial = Global.TUTORIAL.FIRSTROSTER_BASKET;
					rosterPosition.TutorialKidPopup( this );
				}
				break;
			case GameType.Football:
				Debug.Log( "Football tutorials not set up yet" );
				break;
			}			

		}
	}

	
	
}
