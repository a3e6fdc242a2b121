/*
 * Tests how awarding baseball trophies feeds three places: the trophies menu grid, the
 * pending-notification queue and FPHelper.UserTrophies. Each test sets profile stats, awards
 * trophies and then checks every place. The first test also drives the menu through Host, and the
 * second checks progress values, re-awards after login and unknown ids.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TrophyTests : MenuScene
{
	/// <summary>
	/// Resolves a slash path under a grid row and returns its UILabel; a missing child makes the
	/// test throw here.
	/// </summary>
	static UILabel Label(Transform row, string path)
	{
		return row.Find(path).GetComponent<UILabel>();
	}

	[Fact]
	public void F14_WinsAwardTrophiesListedWithProgressThenShownOnTheMenu()
	{
		StartMenu(GameType.Baseball);
		// Four wins make the ten-wins trophy show "4 of 10" and bar value 4/10 = 0.4.
		Profile.instance.baseballWins = 4;
		Trophies.Award(BaseballTrophy.WonAGame);
		Trophies.Award(BaseballTrophy.HomeRun);
		// Duplicate award: the list check at the end shows no second entry.
		Trophies.Award(BaseballTrophy.WonAGame);
		menu.TrophiesMenu();
		Host.Step();

		var grid = Make("/UI Root/Trophies/Scroll View/Grid").transform;
		Assert.Equal(10, grid.childCount);
		var won = grid.Find("A Baseball Trophy01");
		Assert.Equal("First Win", Label(won, "Title").text);
		Assert.StartsWith("Won on ", Label(won, "Awarded").text);
		Assert.False(won.Find("Progress").gameObject.activeSelf);
		var tenWins = grid.Find("U Baseball Trophy03");
		Assert.Equal("4 of 10", Label(tenWins, "Progress/Label").text);
		Assert.Equal(0.4f, tenWins.Find("Progress/Bar").GetComponent<UIProgressBar>().value);
		Assert.NotNull(tenWins.Find("Thumbnail").GetComponent<UITexture>().mainTexture);

		// Leaving the menu shows the first queued trophy, leaving only HomeRun's pending.
		Host.PressKey(KeyCode.Escape);
		Assert.True(Host.RunUntil(() => Make("/UI Root/Unlocked Item").activeSelf, 30));
		Assert.Equal("Baseball Trophy01", UnlockedScreen.trophyId);
		Assert.Equal("Baseball Trophy00", Trophies.PopPendingNotification().Id);
		Assert.False(Trophies.HasPendingNotifications);
		Assert.Equal(new[] { "Baseball Trophy01", "Baseball Trophy00" }, FPHelper.UserTrophies.Select(t => t.Id));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TrophyAwardedOnceProgressFollowsTheStats()
	{
		Boot(GameType.Baseball);
		var tenWins = Trophies.Find("Baseball Trophy03");
		Profile.instance.baseballWins = 7;
		Assert.Equal(7, tenWins.Value);
		// Before the award Value tracks the wins stat; after it, Value reports the target and the
		// thumbnail switches to the _1 image.
		Trophies.Award(BaseballTrophy.Won10Games);
		Assert.Equal(10, tenWins.Value);
		Assert.Equal("Trophies/Baseball Trophy03_1", tenWins.Thumbnail);

		// A new login forgets the awards; the one Fingerprint holds is not announced again.
		Trophies.OnLogin();
		Assert.False(tenWins.Awarded);
		Trophies.Award(BaseballTrophy.Won10Games);
		Assert.True(tenWins.Awarded);
		Assert.Equal(tenWins, Trophies.PopPendingNotification());
		Assert.False(Trophies.HasPendingNotifications);
		Assert.Single(FPHelper.UserTrophies);

		// Id 12 matches no trophy, so the award is only logged and queues nothing.
		Trophies.Award((BaseballTrophy)12);
		Assert.Contains("Unknown trophy Baseball Trophy12", Host.Logs);
		Assert.False(Trophies.HasPendingNotifications);
	}
}
