using System.Linq;
using Quadarel;
using UnityEngine;
using Xunit;

public class SoundTests : BaseballTest
{
	/// <summary>
	/// Buses and group routing must exist before the singleton is first fetched, and the step lets
	/// its startup run so it can apply volumes to them. Each name passed in is routed to the VO
	/// bus.
	/// </summary>
	static AudioManager StartAudio(params string[] voGroups)
	{
		MasterAudio.AddBus("SFX");
		foreach (var g in voGroups)
		{
			MasterAudio.SetGroupBus(g, "VO");
		}
		var audio = GlobalSingleton<AudioManager>.Instance;
		Host.Step();
		return audio;
	}

	/// <summary>
	/// Returns the first playing variation of the group, or null if none is playing, so the
	/// callers' property reads fail loudly on a missing sound.
	/// </summary>
	static SoundGroupVariation Playing(string group)
	{
		return MasterAudio.playing.FirstOrDefault(v => v.soundGroup == group);
	}

	static float Sfx
	{
		get { return MasterAudio.GrabBusByName("SFX").volume; }
	}

	/// <summary>
	/// The object is deactivated before the component is added, so Unity does not call its Awake,
	/// and the player is only a holder for the kid.
	/// </summary>
	static T Player<T>(Kid kid) where T : Player
	{
		var go = new GameObject("Player");
		go.SetActive(false);
		var player = go.AddComponent<T>();
		player.kid = kid;
		return player;
	}

	/// <summary>
	/// Deserializes each catalogue entry into a fresh Kid and returns the first whose pro flag
	/// matches. It returns null if none does.
	/// </summary>
	static Kid FirstKid(bool pro)
	{
		foreach (var item in Global.kids)
		{
			var kid = new Kid();
			kid.Deserialize(item.Pack, item.Name);
			if (kid.IsPro == pro)
			{
				return kid;
			}
		}
		return null;
	}

	[Fact]
	public void SoundAndCommentary()
	{
		Boot(GameType.Basketball);
		var audio = StartAudio("VO_Bask_BarryDJ_Missed2Point");
		// These are the resting volumes: SFX 0.8, music 0.4 and VO at full.
		Assert.Equal(0.8f, Sfx);
		Assert.Equal(0.4f, MasterAudio.PlaylistMasterVolume);
		Assert.Equal(1f, MasterAudio.GrabBusByName("VO").volume);

		new GameObject("Events").AddComponent<Events>().TriggerEvent(EVENT.START_MENU);
		Assert.Equal("basketball_menu", MasterAudio.playlistClip);
		audio.Click();
		Assert.True(MasterAudio.IsPlaying("UIClick"));

		var support = new GameObject("Audio").AddComponent<BasketballAudioSupport>();
		var kid = FirstKid(false);
		var player = Player<BasketballPlayer>(kid);
		support.MissedADunk(player);
		Assert.Equal("VO", Playing("VO_Bask_BarryDJ_Missed2Point").busName);
		// Ten steps after a VO line starts, the volumes are ducked: SFX drops from 0.8 to 0.3 and
		// music from 0.4 to 0.1.
		Host.Step(10);
		Assert.Equal(0.3f, Sfx);
		Assert.Equal(0.1f, MasterAudio.PlaylistMasterVolume);
		Random.InitState(1);
		// With seed 1 and the stitched miss still playing, the dunk sound fires but the player's
		// name line does not.
		support.AudioDunk(kid.ID);
		Assert.True(MasterAudio.IsPlaying("Bask_Ball_DunkStart"));
		Assert.DoesNotContain("VO_Player_" + kid.ID, MasterAudio.played);
		// A null player must be ignored without throwing, so only the second call produces a
		// call-for-ball line.
		support.CallForBall(null);
		support.CallForBall(player);
		var call = Playing("VO_Bask_CallForBall_" + kid.ID);
		Assert.Equal(0f, call.delay);
		Assert.Equal(0.5f, call.volume);
		// Once the stitched sequence ends, ten more steps bring both volumes back to their resting
		// values.
		Assert.True(Host.RunUntil(() => !audio.StitchedAudioPlaying, 40));
		Host.Step(10);
		Assert.Equal(0.8f, Sfx);
		Assert.Equal(0.4f, MasterAudio.PlaylistMasterVolume);

		Random.InitState(1);
		support.AudioDunk(kid.ID);
		Assert.True(MasterAudio.IsPlaying("VO_Player_" + kid.ID));
		Assert.DoesNotContain("VO_Bask_Dunk", MasterAudio.played);
		support.MissedA3PointShot(player);
		// Only one missed-shot line has ever played, the earlier two-pointer, so the three-pointer
		// commentary is dropped while the dunk sequence runs.
		Assert.Single(MasterAudio.played, g => g.StartsWith("VO_Bask_BarryDJ_Missed"));
		Assert.True(Host.RunUntil(() => MasterAudio.IsPlaying("VO_Bask_Dunk"), 40));
		Assert.False(MasterAudio.IsPlaying("VO_Player_" + kid.ID));
		Assert.Equal(0.1f, MasterAudio.PlaylistMasterVolume);
		Assert.True(Host.RunUntil(() => !audio.StitchedAudioPlaying, 40));
		Host.Step(10);
		Assert.Equal(0.8f, Sfx);
		Assert.Equal(0.4f, MasterAudio.PlaylistMasterVolume);

		new GameObject("Baseball Audio").AddComponent<BaseballAudioSupport>().CommentatorRunScored(Player<BaseballPlayer>(kid));
		Assert.Single(MasterAudio.playing, v => v.soundGroup.EndsWith("Scores"));
		Assert.True(Host.RunUntil(() => !audio.StitchedAudioPlaying, 40));

		audio.VOVolume = 0f;
		Random.InitState(1);
		support.AudioDunk(kid.ID);
		Host.Step();
		// With VO at zero, the name line is not played again, so it still appears exactly once in
		// the played history.
		Assert.Single(MasterAudio.played, "VO_Player_" + kid.ID);

		var clip = new AudioClip();
		var globals = new GameObject("Audio Globals").AddComponent<AudioGlobals>();
		globals.throwBall = globals.ambient0 = globals.ambient1 = globals.ambient2 = globals.ambient3 = clip;
		globals.throwBallVolume = 0.6f;
		var delayed = new GameObject("Crowd").AddComponent<AudioDelay>();
		delayed.audioClip = clip;
		delayed.delay = 0.5f;
		Host.Step();
		var sources = globals.GetComponentsInChildren<AudioSource>();
		globals.ThrowBall();
		globals.HitBall();
		// The source at index 2 carries throwBallVolume, while the first source stays silent after
		// a throw and a hit.
		Assert.True(sources[2].isPlaying);
		Assert.Equal(0.6f, sources[2].volume);
		Assert.False(sources[0].isPlaying);
		// AudioDelay schedules its clip 0.5 s after the current time rather than starting it now.
		Assert.Equal(Time.time + 0.5f, delayed.GetComponentInChildren<AudioSource>().startTime, 3);
		Assert.True(Host.RunUntil(() => sources.Skip(3).Any(s => s.isPlaying), 300));
		// The fourth ambient sound comes round too.
		Assert.True(Host.RunUntil(() => sources[6].isPlaying, 6000));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void MatchEventsPlayTheirSoundsAndCheersAndShowTheirAnnouncementsInTurn()
	{
		StartMatch();
		var audio = GlobalSingleton<AudioManager>.Instance;
		// The match opens with a stitched intro, which must finish before event sounds are checked
		// in isolation.
		Assert.True(Host.RunUntil(() => !audio.StitchedAudioPlaying, 900));
		var shown = Make("/UI Root/Announcements");
		Assert.False(shown.activeSelf);
		var events = Singleton<Events>.Instance;
		events.TriggerEvent(EVENT.STRIKE_ONE);
		events.TriggerEvent(EVENT.OUT);
		Assert.True(MasterAudio.IsPlaying("VO_Umpire_Strike") && MasterAudio.IsPlaying("VO_Umpire_Out"));
		Assert.True(MasterAudio.IsPlaying("Announce_Positive") && MasterAudio.IsPlaying("Announce_VeryPositive") && MasterAudio.IsPlaying("Cheer_Short"));
		// Expected cheer groups are built from the nine defensive players, so every cheer must
		// come from a fielder.
		var fielders = Enumerable.Range(0, 9).Select(i => "VO_Cheer_" + game.DefensiveTeam.GetPlayer(i).kid.ID).ToList();
		var cheers = MasterAudio.playing.Where(v => v.soundGroup.StartsWith("VO_Cheer_")).ToList();
		Assert.Equal(3, cheers.Count);
		Assert.All(cheers, v => Assert.Contains(v.soundGroup, fielders));
		Assert.All(cheers, v => Assert.Equal(0.5f, v.volume));
		// The third cheer waits 0.45 s, giving the cheers staggered starts rather than a
		// simultaneous one.
		Assert.Equal(0.45f, cheers[2].delay, 3);

		Host.Step();
		Assert.True(shown.activeSelf);
		Assert.Equal("Strike!", Announced);
		// The first announcement is still up after 56 steps and gone by 62. The second then
		// appears within 20 more steps.
		Host.Step(55);
		Assert.True(shown.activeSelf);
		Host.Step(6);
		Assert.False(shown.activeSelf);
		Assert.True(Host.RunUntil(() => shown.activeSelf, 20));
		Assert.Equal("Out!", Announced);

		events.TriggerEvent(EVENT.SCORE_RUN);
		Assert.True(MasterAudio.IsPlaying("Baseball_ScoreRun"));
		// Filtering on volume 0.25 separates the run-scored cheers from the still-playing 0.5
		// cheers of the earlier events.
		cheers = MasterAudio.playing.Where(v => v.soundGroup.StartsWith("VO_Cheer_") && v.volume == 0.25f).ToList();
		Assert.Equal(3, cheers.Count);
		Assert.Equal(0.3f, cheers[2].delay, 3);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void VolumesFollowTheProfileOnEveryLevelAndVoNeverRaisesThem()
	{
		// Profile values are set before the manager is created. With no buses loaded yet, it must
		// log nothing about buses.
		Profile.instance.sfxVolume = 0.2f;
		Profile.instance.musicVolume = 0f;
		var audio = GlobalSingleton<AudioManager>.Instance;
		Host.Step();
		Assert.DoesNotContain(Host.Logs, l => l.Contains("bus"));
		// The scene callback creates the SFX and VO buses only when the level loads, so volumes
		// have to be reapplied on each level.
		Host.RegisterScene("Baseball", () =>
		{
			MasterAudio.AddBus("SFX");
			MasterAudio.SetGroupBus("VO_Pick_kid", "VO");
		});
		Application.LoadLevel("Baseball");
		Host.Step(2);
		Assert.Equal(0.2f, Sfx);
		Assert.Equal(1f, MasterAudio.GrabBusByName("VO").volume);

		Assert.True(audio.PlayVO("VO_Pick_kid").SoundPlayed);
		// The ducked SFX level of 0.3 is above the profile's 0.2, and ducking must never raise a
		// volume, so SFX stays at 0.2 and music at 0.
		Host.Step(5);
		Assert.Equal(0.2f, Sfx);
		Assert.Equal(0f, MasterAudio.PlaylistMasterVolume);
		Host.Step(40);
		Assert.Equal(0.2f, Sfx);
		Assert.Equal(0f, MasterAudio.PlaylistMasterVolume);

		// A value above the range is clamped to 1.
		audio.SFXVolume = 2f;
		Assert.Equal(1f, Sfx);
		audio.VOVolume = 0f;
		// With VO muted, PlayVO returns null and plays nothing, so the played history still holds
		// only the first line.
		Assert.Null(audio.PlayVO("VO_Pick_kid"));
		Assert.Single(MasterAudio.played);
	}

	[Fact]
	public void StitchedVoSkipsMissingLinesAndOverlappingLinesLeaveTheChannelHeld()
	{
		var audio = StartAudio();
		var caller = new GameObject("Events").AddComponent<Events>();
		// The null entry in the sequence is skipped, and the end callback plays E after D.
		caller.StartCoroutine(audio.PlayStitchedVO("A", "B", null, "D", endVOCallback: () => audio.PlayVO("E")));
		caller.StartCoroutine(audio.PlayStitchedVO("Over1", "Over2", allowOverlap: true));
		audio.PlayVO("Cheer", true);
		Host.Step(75);
		Assert.True(audio.StitchedAudioPlaying);
		// The cheer and the overlapping sequence have ended; the held line keeps the volumes down.
		Assert.Equal(0.3f, Sfx);
		Assert.Equal(0.1f, MasterAudio.PlaylistMasterVolume);
		// While a non-overlapping sequence holds the channel, a new sequence and a plain PlayVO
		// call are both refused.
		caller.StartCoroutine(audio.PlayStitchedVO("X", "Y"));
		Assert.Null(audio.PlayVO("Z"));
		Host.Step(30);
		// Single-letter groups show that only the first sequence and its callback played: X, Y and
		// Z never started.
		Assert.Equal(new[] { "A", "B", "D", "E" }, MasterAudio.played.Where(g => g.Length == 1));
		Assert.True(audio.StitchedAudioPlaying);
	}

	[Fact]
	public void AnnouncementsShowInTurnWithTheirColourAndHideAfterTheirTime()
	{
		Global.GameType = GameType.Basketball;
		var shown = Make("/UI Root/Announcements");
		var background = Make("/UI Root/Announcements/Container/Panel/Background").AddComponent<UISprite>();
		foreach (var part in new[] { "Halftone 1", "Halftone 2", "Dark Fill 1", "Dark Fill 2" })
		{
			Make("/UI Root/Announcements/Container/Panel/Background/" + part).AddComponent<UISprite>();
		}
		var label = Make("/UI Root/Announcements/Container/Panel/Background/Label").AddComponent<UILabel>();
		var announcements = new Announcements(shown);
		Assert.False(shown.activeSelf);
		// Each frame the host steps before the announcement timer updates, because the
		// announcements are driven by hand here.
		System.Action<int> run = frames =>
		{
			for (int i = 0; i < frames; i++)
			{
				Host.Step();
				announcements.UpdateAnnouncements();
			}
		};

		announcements.ShowAnnouncement_Basketball(Basketball.ANNOUNCEMENT.FOUL_GOOD);
		announcements.ShowAnnouncement_Basketball(Basketball.ANNOUNCEMENT.BACKCOURT_BAD);
		run(1);
		Assert.True(shown.activeSelf);
		Assert.Equal("Foul!", label.text);
		Assert.Equal(Basketball.Colors[1].Normal, background.color);
		run(55);
		Assert.True(shown.activeSelf);
		// The first announcement lasts 61 frames. During the gap before the next one,
		// IsAnnouncementOnScreen still reports true.
		run(6);
		Assert.False(shown.activeSelf);
		Assert.True(announcements.IsAnnouncementOnScreen);
		run(16);
		Assert.True(shown.activeSelf);
		Assert.Equal("Backcourt Violation!", label.text);
		Assert.Equal(Basketball.Colors[3].Normal, background.color);
		// The queue is empty once its second entry is on screen.
		Assert.Equal(0, announcements.GetAnnouncementCount);

		Global.arcade = true;
		announcements.Clear();
		Assert.False(shown.activeSelf);
		announcements.ShowAnnouncement_Basketball(Basketball.ANNOUNCEMENT.SHOTCLOCK_BAD);
		run(1);
		Assert.Equal("Shot Clock Violation!", label.text);
		// In arcade mode the announcement is gone within 32 frames, against 62 in the normal run
		// above.
		run(31);
		Assert.False(shown.activeSelf);
	}
}

public class BasketballSoundTests : BasketballScene
{
	[Fact]
	public void ReboundCallsPlayInTurnAndNoneForAPro()
	{
		StartMatch(new[] { "amara", "dario", "eva" }, new[] { "chloe", "felix", "curry" });
		// Each seeded call picks kids for the rebound. The combined result is three calls, with no
		// call for the pro.
		Random.InitState(1);
		game.Audio.CallForRebound(2);
		// The second kid that seed 2 picks is curry, a pro.
		Random.InitState(2);
		game.Audio.CallForRebound(2);
		var calls = MasterAudio.playing.Where(v => v.soundGroup.StartsWith("VO_Bask_CallForBall_")).ToList();
		Assert.Equal(new[] { "VO_Bask_CallForBall_felix", "VO_Bask_CallForBall_chloe", "VO_Bask_CallForBall_amara" }, calls.Select(v => v.soundGroup));
		// The middle call is delayed 0.45 s, while the calls from separate invocations each start
		// at once.
		Assert.Equal(new[] { 0f, 0.45f, 0f }, calls.Select(v => v.delay));
		Assert.All(calls, v => Assert.Equal(0.5f, v.volume));
	}
}
