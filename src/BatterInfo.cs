/*
 * Fills a batter panel from a Kid: the name, the nickname in the stats label, an empty info label
 * and the thumbnail. A null kid clears every field.
 */
using UnityEngine;

public class BatterInfo : MonoBehaviour
{
	public UILabel playerName;
	public UILabel playerStats;
	public UILabel playerInfo;
	public UITexture playerPic;

	public BatterInfo ()
	{
	}

	public void Set(Kid kid)
	{
		if(kid != null)
		{
			this.playerName.text = kid.DisplayName;
			this.playerStats.text = kid.Nickname;
			this.playerInfo.text = string.Empty;
			this.playerPic.mainTexture = kid.Thumbnail;
		}
		else
		{
			this.playerName.text = string.Empty;
			this.playerStats.text = string.Empty;
			this.playerInfo.text = string.Empty;
			this.playerPic.mainTexture = null;
		}
	}
}
