using System.Linq;
using Quadarel;
using UnityEngine;
using Xunit;

public class SoundTests : GameTest
{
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

	static SoundGroupVariation Playing(string group)
	{
		return MasterAudio.playing.FirstOrDefault(v => v.soundGroup == group);
	}

	static float Sfx
	{
		get { return MasterAudio.GrabBusByName("SFX").volume; }
	}

	static T Player<T>(Kid kid) where T : Player
	{
		var go = new GameObject("Player");
		go.SetActive(false);
		var player = go.AddComponent<T>();
		player.kid = kid;
		return player;
	}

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
		Host.Step(10);
		Assert.Equal(0.3f, Sfx);
		Assert.Equal(0.1f, MasterAudio.PlaylistMasterVolume);
		Random.InitState(1);
		support.AudioDunk(kid.ID);
		Assert.True(MasterAudio.IsPlaying("Bask_Ball_DunkStart"));
		Assert.DoesNotContain("VO_Player_" + kid.ID, MasterAudio.played);
		support.CallForBall(null);
		support.CallForBall(player);
		var call = Playing("VO_Bask_CallForBall_" + kid.ID);
		Assert.Equal(0f, call.delay);
		Assert.Equal(0.5f, call.volume);
		Assert.True(Host.RunUntil(() => !audio.StitchedAudioPlaying, 40));
		Host.Step(10);
		Assert.Equal(0.8f, Sfx);
		Assert.Equal(0.4f, MasterAudio.PlaylistMasterVolume);

		Random.InitState(1);
		support.AudioDunk(kid.ID);
		Assert.True(MasterAudio.IsPlaying("VO_Player_" + kid.ID));
		Assert.DoesNotContain("VO_Bask_Dunk", MasterAudio.played);
		support.MissedA3PointShot(player);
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
		Assert.Single(MasterAudio.played, "VO_Player_" + kid.ID);

		var clip = new AudioClip();
		var globals = new GameObject("Audio Globals").AddComponent<AudioGlobals>();
		globals.throwBall = globals.ambient0 = globals.ambient1 = globals.ambient2 = clip;
		globals.throwBallVolume = 0.6f;
		var delayed = new GameObject("Crowd").AddComponent<AudioDelay>();
		delayed.audioClip = clip;
		delayed.delay = 0.5f;
		Host.Step();
		var sources = globals.GetComponentsInChildren<AudioSource>();
		globals.ThrowBall();
		globals.HitBall();
		Assert.True(sources[2].isPlaying);
		Assert.Equal(0.6f, sources[2].volume);
		Assert.False(sources[0].isPlaying);
		Assert.Equal(Time.time + 0.5f, delayed.GetComponentInChildren<AudioSource>().startTime, 3);
		Assert.True(Host.RunUntil(() => sources.Skip(3).Any(s => s.isPlaying), 300));
		Assert.Empty(Host.Exceptions);
	}
}
