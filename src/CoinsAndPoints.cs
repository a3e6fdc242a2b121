/*
 * HUD counter that shows coins as-is and eases the displayed action points toward
 * Profile.instance.actionPoints. The shown value moves 50 per second while more than 50 away, then
 * 20 per second, and is clamped so it never overshoots. IsUpdated reports when it has caught up.
 */
using UnityEngine;

public class CoinsAndPoints : MonoBehaviour
{
	private UILabel pointsLabel;
	private UILabel coinsLabel;
	private float displayActionPoints;
	private float smallAdjust;
	private float largeAdjust;
	private UnityEngine.GameObject pointsGameObject;
	
	// Use this for initialization
	void Start ()
	{
		this.pointsGameObject = gameObject.FindChild("Points");
		this.pointsLabel = this.pointsGameObject.GetComponent<UILabel>();

		var coins = gameObject.FindChild("Coins");
		this.coinsLabel = coins.GetComponent<UILabel>();
		
		this.displayActionPoints = Profile.instance.actionPoints;
		this.smallAdjust = 20;
		this.largeAdjust = 50;
	}

	public bool IsUpdated()
	{
		if(this.displayActionPoints == Profile.instance.actionPoints)
		{
			return true;
		}

		return false;
	}

	// Update is called once per frame
	void Update ()
	{
		if(this.displayActionPoints < Profile.instance.actionPoints)
		{
			// Example: going from 0 to 120, it climbs at 50/s for 1.4 s until it passes 70, then
			// at 20/s for 2.5 s more.
			if(this.displayActionPoints < Profile.instance.actionPoints - this.largeAdjust)
			{
				this.displayActionPoints += this.largeAdjust * GameTime.DeltaTime;
			}
			else
			{
				this.displayActionPoints += this.smallAdjust * GameTime.DeltaTime;
			}
			
			if(this.displayActionPoints > Profile.instance.actionPoints)
			{
				this.displayActionPoints = Profile.instance.actionPoints;
			}
		}
		
		if(this.displayActionPoints > Profile.instance.actionPoints)
		{
			if(this.displayActionPoints > Profile.instance.actionPoints + this.largeAdjust)
			{
				this.displayActionPoints -= this.largeAdjust * GameTime.DeltaTime;
			}
			else
			{
				this.displayActionPoints -= this.smallAdjust * GameTime.DeltaTime;
			}
			
			if(this.displayActionPoints < Profile.instance.actionPoints)
			{
				this.displayActionPoints = Profile.instance.actionPoints;
			}
		}
		
		this.pointsLabel.text = "^" + this.displayActionPoints.ToString("0");
		this.coinsLabel.text = "~" + Profile.instance.coins.ToString();
	}
}
