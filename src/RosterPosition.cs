/*
 * A roster slot for one field position that registers itself in a static map by position, accepts
 * dropped kids and keeps two global maps in step: kid to position and position to kid. When a kid
 * already on the roster moves in, KidDropped sends this slot's occupant to the slot the kid left.
 * For a kid new to the roster, it sends the occupant to the first empty sibling slot and tells
 * TeamRoster a home pick was made. Each frame, the label pivot follows whether the slot's grid
 * holds any children.
 */
using UnityEngine;
using System.Collections.Generic;

public class RosterPosition : MonoBehaviour
{
	public static Dictionary<int, RosterPosition> rosterPositions = new Dictionary<int, RosterPosition>();

	public TeamRoster TeamRoster { get; set; }

	private UIDragDropContainer _container;

	internal Transform _grid;
	public Global.POSITION position;

	private UILabel _label;

	private void Start()
	{
		// Entries are keyed by the position value, so a later slot with the same position
		// overwrites an earlier one.
		rosterPositions[(int) position] = this;
		_container = GetComponent<UIDragDropContainer>();
		// Dropped icons end up under this transform, and its child count is the occupied test used
		// by Update and by the empty-slot search.
		_grid = _container.reparentTarget;
		_label = GetComponentInChildren<UILabel>();
	}

	private void Update()
	{
		SetLabelOffset( _grid.childCount != 0 );
	}

	/// <summary>
	/// Notifies this panel that a kid has been dropped on it.
	/// </summary>
	/// <param name="kid">Kid.</param>
	public void KidDropped(Kid kid)
	{
        _container = null;
        SetLabelOffset(true);

		int oldPosition;		
		if (Global.playerPositions.TryGetValue(kid, out oldPosition))
		{	//if the kid was in the roster before, we have its old position.
			//move the kid that's in this spot to the kid's old spot.
		
			Global.playerByPosition.Remove(oldPosition);
			Kid oldKid;
			if ( Global.playerByPosition.TryGetValue( (int)position, out oldKid ) )
			{
				for (int i = 0; i < _grid.childCount; i++)
				{
					Transform child = _grid.GetChild(i);
					RosterKid rk = child.gameObject.GetComponent<RosterKid>();
					if (rk != null)
					{
						// The occupant's icon is found by reference identity of its Kid among this
						// grid's children.
						if (ReferenceEquals(rk.Kid, oldKid))
						{
							// The occupant's icon moves into the vacated slot's grid, which is
							// repositioned so the new child is laid out.
							child.gameObject.transform.parent = rosterPositions[oldPosition]._grid;
	                        rosterPositions[oldPosition]._grid.gameObject.GetComponent<UIGrid>().Reposition();

	                        Global.playerPositions[oldKid] = oldPosition;
							Global.playerByPosition[oldPosition] = oldKid;
							break;
	                    }
	                }
	            }
	        }
	    }
	    else
	    {	//Drag onto this positions so that's were the kid goes, swap whoever was in that position with an empty drop
	    	//and pretend they came from the roster.
			
	    	Kid oldKid;
	    	if ( Global.playerByPosition.TryGetValue( (int)position, out oldKid ) )
	    	{
				for (int i = 0; i < _grid.childCount; i++)
				{
					Transform child = _grid.GetChild(i);
					RosterKid rk = child.gameObject.GetComponent<RosterKid>();
					if (rk != null)
					{
						if (ReferenceEquals(rk.Kid, oldKid))
						{

							// Candidates are all RosterPosition components under this slot's
							// parent. Occupied ones are removed by iterating backwards so RemoveAt
							// skips none, and the first empty one receives the occupant, so at
							// least one must be empty here.
							List<RosterPosition> rposi = new List<RosterPosition>( gameObject.transform.parent.gameObject.GetComponentsInChildren<RosterPosition>() );
							//now remove from the list any that are occupied....
							for( int index = rposi.Count - 1; index >= 0; index-- )
							{
								if( rposi[index]._grid.childCount > 0 )
								{
									rposi.RemoveAt( index );
								}
							}
							oldPosition = (int)rposi[0].position;
							
							child.gameObject.transform.parent = rosterPositions[oldPosition]._grid;
	                        rosterPositions[oldPosition]._grid.gameObject.GetComponent<UIGrid>().Reposition();

	                        Global.playerPositions[oldKid] = oldPosition;
							Global.playerByPosition[oldPosition] = oldKid;
							break;
	                    }
	                }
	            }
	        }

	            TeamRoster.HomePicked();

	    }
		// The dropped kid is recorded at this slot in both maps, replacing whatever entries this
		// slot had.
		Global.playerPositions[kid] = (int)position;
		Global.playerByPosition[(int) position] = kid;
	}

	public void TutorialKidPopup( RosterKid rk )
	{
		// Acts only during a first-roster tutorial: it grants 100 action points and marks tutorial
		// 0 shown, so RosterKid will not call this again for baseball or basketball.
		if( Global.currentTutorial == Global.TUTORIAL.FIRSTROSTER_BASKET || Global.currentTutorial == Global.TUTORIAL.FIRSTROSTER_BASEBALL )
		{
			Profile.instance.actionPoints += 100;
			switch( Global.GameType )
			{
			case GameType.Baseball:
				Profile.instance.SetTutorialShown( 0 );
				break;
			case GameType.Basketball:
				Profile.instance.SetTutorialShown( 0 );
				break;
			case GameType.Football:
				Debug.Log( "Football tutorial not set up yet" );
				break;
			}
			TeamRoster.HomePickedTutorial( rk );
		}
	}

	private void SetLabelOffset(bool occupied)
	{
		// The pivot is written only when it differs, so the per-frame call from Update changes
		// nothing while the occupancy stays the same.
		if (occupied && _label.pivot != UIWidget.Pivot.Bottom)
		{
			_label.pivot = UIWidget.Pivot.Bottom;
		}
		else if (!occupied && _label.pivot != UIWidget.Pivot.Center)
		{
			_label.pivot = UIWidget.Pivot.Center;
		}
	}
}
