/*
 * Checks that everything Profile.Save writes reads back after a restart, and that hand-built files
 * in older layouts still load into the right fields. WriteOld writes the header bytes, a version
 * byte and a body from a callback, using Ints for runs of numbers. Each case then runs
 * Profile.Load and inspects Profile.instance. A header that does not match gives a default
 * profile, while a body that fails part way keeps the current instance and logs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ProfileTests : GameTest
{
	string FileName
	{
		get { return Path.Combine(Application.persistentDataPath, "bys.dat"); }
	}

	/// <summary>
	/// A file as the game wrote it in an older version: the header, the version byte, then what
	/// the body writer puts down.
	/// </summary>
	void WriteOld(int version, Action<BinaryWriter> body)
	{
		using (var writer = new BinaryWriter(File.Create(FileName)))
		{
			writer.Write(new byte[] { 66, 89, 83, (byte)version });
			body(writer);
		}
	}

	/// <summary>
	/// Writes count consecutive ints from first: Ints(w, 18, 1) puts down 1 to 18, which load into
	/// six three-slot arrays in order, 1 to 3 in powerHit and 16 to 18 in fastBall.
	/// </summary>
	static void Ints(BinaryWriter writer, int count, int first)
	{
		for (int i = 0; i < count; i++)
		{
			writer.Write(first + i);
		}
	}

	[Fact]
	public void F16_EveryFieldRoundTripsThroughTheFileABadHeaderGivesTheDefault()
	{
		Boot(GameType.Baseball);
		var p = Profile.instance;
		p.SetTutorialShown(4);
		p.actionPoints = 11;
		p.coins = 220;
		int n = 0;
		// Numbering the six arrays 1 to 18 in this order lets the flattened check after the
		// restart also prove that each array keeps its place in the file.
		foreach (var array in new[] { p.powerHit, p.lineDrive, p.bunt, p.curveBall, p.slider, p.fastBall })
		{
			for (int i = 0; i < 3; i++)
			{
				array[i] = ++n;
			}
		}
		p.numberOfInnings = 3;
		p.selectedBat = 2;
		p.selectedBall = 1;
		p.pros["mccutchen"] = 2;
		p.receipt = "receipt-7";
		p.lastIncrementalLevel = 5;
		p.incrementalBonus = true;
		p.musicVolume = 0.1f;
		p.sfxVolume = 0.2f;
		p.voVolume = 0.3f;
		p.homeRuns = 31;
		p.baseballWins = 9;
		p.strikesPitched = 512;
		Profile.Save();

		// Restart then Boot reads the file again; NotSame shows the values come from a new
		// instance, not the one just saved.
		Restart();
		Boot(GameType.Baseball);
		var q = Profile.instance;
		Assert.NotSame(p, q);
		Assert.Equal(new[] { 11, 220, 3, 2, 1, 2, 5, 31, 9, 512 }, new[] { q.actionPoints, q.coins, q.numberOfInnings, q.selectedBat, q.selectedBall, q.pros["mccutchen"], q.lastIncrementalLevel, q.homeRuns, q.baseballWins, q.strikesPitched });
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18 }, new[] { q.powerHit, q.lineDrive, q.bunt, q.curveBall, q.slider, q.fastBall }.SelectMany(a => a));
		Assert.Equal("receipt-7", q.receipt);
		Assert.True(q.incrementalBonus);
		Assert.Equal(new[] { 0.1f, 0.2f, 0.3f }, new[] { q.musicVolume, q.sfxVolume, q.voVolume });
		Assert.True(q.HasTutorialShown(4));
		Assert.False(q.HasTutorialShown(3));

		// Same length of header as WriteOld's, but the third byte is 90, not 83, so the load gives
		// defaults: 0 coins, music volume 0.4 and 0 for the pro entry.
		File.WriteAllBytes(FileName, new byte[] { 66, 89, 90, 7, 1, 0, 0, 0 });
		Restart();
		Boot(GameType.Baseball);
		Assert.Equal(0, Profile.instance.coins);
		Assert.Equal(0.4f, Profile.instance.musicVolume);
		Assert.Equal(0, Profile.instance.pros["mccutchen"]);
	}

	[Fact]
	public void OlderVersionsStillReadTheBasketballLayoutRoundTrips()
	{
		WriteOld(1, w =>
		{
			w.Write(5);
			w.Write(60);
			Ints(w, 18, 1);
			w.Write(1);
			w.Write("mccutchen");
			w.Write(1);
		});
		Profile.Load();
		Assert.Equal(new[] { 5, 60, 1, 18, 1 }, new[] { Profile.instance.actionPoints, Profile.instance.coins, Profile.instance.powerHit[0], Profile.instance.fastBall[2], Profile.instance.pros["mccutchen"] });

		WriteOld(6, w =>
		{
			w.Write((byte)GameType.Baseball);
			w.Write(7);
			w.Write(70);
			Ints(w, 18, 1);
			Ints(w, 3, 4);
			w.Write(0);
			// Version 6 keeps shown tutorials as bits: 1 << 2 is 4, so tutorial 2 reads as shown.
			w.Write(1 << 2);
			w.Write("r6");
			w.Write(3);
			w.Write(true);
			w.Write(0.5f);
			w.Write(0.6f);
			w.Write(0.7f);
		});
		Profile.Load();
		var p = Profile.instance;
		Assert.Equal(new[] { 7, 70, 18, 4, 5, 6, 3 }, new[] { p.actionPoints, p.coins, p.fastBall[2], p.numberOfInnings, p.selectedBat, p.selectedBall, p.lastIncrementalLevel });
		Assert.True(p.HasTutorialShown(2) && p.incrementalBonus);
		Assert.Equal("r6", p.receipt);
		Assert.Equal(0.7f, p.voVolume);
		Assert.Equal(0, p.homeRuns);

		// The game type is switched to basketball before this file loads; the checks after it read
		// the basketball fields.
		Global.GameType = GameType.Basketball;
		WriteOld(4, w =>
		{
			w.Write((byte)GameType.Basketball);
			w.Write(8);
			w.Write(80);
			// Scanned ugh levels as bits: 5 is binary 101, so levels 0 and 2 read as scanned and
			// level 1 does not.
			w.Write((byte)5);
			Ints(w, 6, 1);
			w.Write(1);
			w.Write("curry");
			w.Write(2);
			w.Write(0);
			w.Write("");
			w.Write(-1);
			w.Write(false);
		});
		Profile.Load();
		p = Profile.instance;
		Assert.Equal(new[] { 8, 80, 3, 6, 2 }, new[] { p.actionPoints, p.coins, p.offense[2], p.defense[2], p.pros["curry"] });
		Assert.True(p.HasUghLevelScanned(0) && p.HasUghLevelScanned(2) && !p.HasUghLevelScanned(1));

		p.basketballWins = 12;
		p.slamDunks = 13;
		p.threePointers = 14;
		p.ballsPassedNoHandOver = 15;
		// Setting bit 1 on top of 5 gives 7, the ugh value checked after a save and load in the
		// current layout.
		p.SetUghScanned(1);
		Profile.Save();
		Profile.Load();
		p = Profile.instance;
		Assert.Equal(new[] { 80, 3, 6, 12, 13, 14, 15, 7 }, new[] { p.coins, p.offense[2], p.defense[2], p.basketballWins, p.slamDunks, p.threePointers, p.ballsPassedNoHandOver, p.ugh });

		File.WriteAllBytes(FileName, new byte[] { 66, 89, 83, 8 });
		Profile.Load();
		Assert.Equal(0, Profile.instance.coins);
		// Version 7 with a body cut short: the load fails, the 3 coins set beforehand stay, and a
		// "Failed to load profile" line is logged.
		File.WriteAllBytes(FileName, new byte[] { 66, 89, 83, 7, 1, 9, 0 });
		Profile.instance.coins = 3;
		Profile.Load();
		Assert.Equal(3, Profile.instance.coins);
		Assert.Contains(Host.Logs, l => l.StartsWith("Failed to load profile"));
	}
}
