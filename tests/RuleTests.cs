/*
 * Checks game rules through the GameTest harness: which block types the terrain spawner may place
 * after each exit, how its difficulty rolls pick Easy, Medium or Hard blocks, and how the date
 * checker parses a time-server reply. Tests drive the game with text commands and read private
 * spawner fields by name, so renaming those fields breaks them.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
	/// <summary>
	/// Type codes give the entry side, then the exit side; the test assumes the spawner's next-type
	/// table uses this same index order.
	/// </summary>
	static readonly string[] Types = { "BB", "BR", "BL", "LL", "LR", "LB", "RR", "RL", "RB" };

	[Fact]
	public void EachExitAllowsTheBottomEntriesAndItsOwnSide()
	{
		StartAtMenu();
		Do("frames 1");
		var next = (int[][])Field(Get<TerrainSpawner>("Terrain Spawner"), "availableBlockTypesToSpawnNext");
		for (int t = 0; t < Types.Length; t++)
		{
			// A type fits after type t when it enters from the bottom or on the side t exits;
			// after LR (index 4) that gives indices 0, 1, 2 and 6, 7, 8.
			var fitting = Enumerable.Range(0, Types.Length).Where(u => Types[u][0] == 'B' || Types[u][0] == Types[t][1]);
			Assert.Equal(fitting, next[t]);
		}
	}

	/// <summary>
	/// Restarts the engine with the tutorial cleared and special events off, forces multiplier and
	/// difficulty, then plays 200 frames and returns the distinct difficulty words of the blocks.
	/// </summary>
	static string[] Levels(float multiplier, float difficulty)
	{
		Engine.Reset();
		PlayerPrefs.SetInt("TutorialCleared", 1);
		Host.Start();
		var spawner = Get<TerrainSpawner>("Terrain Spawner");
		spawner.hardIncreseMultiplyer = multiplier;
		SetField(spawner, "difficultyF", difficulty);
		Get<SpecialEventManager>("Gamemanager").chanceFactor = 0;
		foreach (string c in new[] { "frames 1", "click GUI PlayNormal", "press Jump", "frames 200" }) Host.Do(c);
		// Skip(1) drops the first name returned, and cutting 10 characters strips type, index and
		// "(Clone)", so "MediumLR1(Clone)" becomes "Medium".
		return Clones("1(Clone)").Skip(1).Select(n => n.Substring(0, n.Length - 10)).Distinct().ToArray();
	}

	[Fact]
	public void DifficultyRollsTestHardFirstAndGrowWithEachBlock()
	{
		// Extreme difficulties yield a single level: multiplier 0 gives only Medium, 1 only Hard,
		// and a large negative difficulty only Easy.
		Assert.Equal(new[] { "Medium" }, Levels(0, 1000));
		Assert.Equal(new[] { "Hard" }, Levels(1, 1000));
		Assert.Equal(new[] { "Easy" }, Levels(0.5f, -1000));
		Levels(0.5f, 0);
		var spawner = Get<TerrainSpawner>("Terrain Spawner");
		int blocks = Clones("1(Clone)").Length;
		// With multiplier 0.5, medium chance ends at half the block count and hard chance at a
		// quarter; 12 blocks give 6 and 3.
		Assert.Equal(Mathf.RoundToInt(blocks * 0.5f), (int)Field(spawner, "mediumChance"));
		Assert.Equal(Mathf.RoundToInt(blocks * 0.5f * 0.5f), (int)Field(spawner, "hardChance"));
	}

	[Fact]
	public void DateCheckerReadsTheDateThatTheServerAnswers()
	{
		// Port 0 lets the OS choose a free loopback port, which NTP_SERVER then hands to the date
		// checker.
		using var server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
		string before = Environment.GetEnvironmentVariable("NTP_SERVER");
		Environment.SetEnvironmentVariable("NTP_SERVER", "127.0.0.1:" + ((IPEndPoint)server.Client.LocalEndPoint).Port);
		Task.Run(async () =>
		{
			var request = await server.ReceiveAsync();
			// The transmit timestamp sits at bytes 40 to 47 of the 48-byte reply: four big-endian
			// seconds bytes, then four fraction bytes.
			var reply = new byte[48];
			// 2030-03-05 12:00:00.5 UTC: seconds since 1900, then half a second as the fraction
			uint seconds = (uint)(new DateTime(2030, 3, 5, 12, 0, 0, DateTimeKind.Utc) - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
			new byte[] { (byte)(seconds >> 24), (byte)(seconds >> 16), (byte)(seconds >> 8), (byte)seconds, 0x80, 0, 0, 0 }.CopyTo(reply, 40);
			await server.SendAsync(reply, reply.Length, request.RemoteEndPoint);
		});
		try
		{
			Assert.Equal(new DateTime(2030, 3, 5, 12, 0, 0, 500, DateTimeKind.Utc), DateChecker.GetNetworkTime());
		}
		finally
		{
			// Restoring the previous value keeps later tests from reaching the local socket.
			Environment.SetEnvironmentVariable("NTP_SERVER", before);
		}
	}
}
