/*
 * Plays normal runs through text commands and checks what follows: blocks stacking with matching
 * sides, the fluid launching on the first jump, jump controls, coin pickup, death by trap or
 * fluid, and the two retry paths. TypeOf splits block names into a difficulty word and a
 * two-letter type, and assertions read PlayerPrefs, GUI visibility and the printed log. Special
 * events are switched off where block order matters.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

public class RunTests : GameTest
{
	/// <summary>
	/// Every block name must start with one of these words, or First in TypeOf throws.
	/// </summary>
	static readonly string[] Levels = { "Easy", "Medium", "Hard" };

	/// <summary>The two letters after the difficulty word: entry side, then exit side.</summary>
	static string TypeOf(string block) => block.Substring(Levels.First(block.StartsWith).Length, 2);

	[Fact]
	public void NormalRunSpawnsFittingBlocksAndTheFirstJumpLaunchesTheFluid()
	{
		StartAtMenu();
		// Do returns the log printed during its commands, so music, sound, anim and scene lines
		// can be asserted.
		string shown = Do("frames 1", "click GUI PlayNormal", "frames 2");
		Assert.Contains("music Blobgame", shown);
		Assert.False(Manager.gameStarted);
		// Until the first jump the run has not started and the fluid is at rest.
		Assert.Equal(0, Get<Rigidbody2D>("fluid").velocity.y);
		Get<SpecialEventManager>("Gamemanager").chanceFactor = 0; // no vent event between the blocks
		Do("press Jump", "frames 300");
		Assert.True(Manager.gameStarted);
		Assert.True(Get<Rigidbody2D>("fluid").velocity.y > 0);
		// Sorting by height lets each block be compared with the one below it.
		var blocks = Engine.roots.Where(g => Levels.Any(g.name.StartsWith)).OrderBy(g => g.transform.position.y).ToList();
		Assert.True(blocks.Count > 5);
		Assert.Equal('B', TypeOf(blocks[0].name)[0]);
		for (int i = 1; i < blocks.Count; i++)
		{
			// Blocks stack exactly 8 units apart, checked to three decimals.
			Assert.Equal(blocks[i - 1].transform.position.y + 8, blocks[i].transform.position.y, 3);
			char exit = TypeOf(blocks[i - 1].name)[1], entry = TypeOf(blocks[i].name)[0];
			// The same fit rule as the spawner table: bottom entry, or entry on the side the block
			// below exits.
			Assert.True(entry == 'B' || entry == exit, blocks[i - 1].name + " then " + blocks[i].name);
		}
		// The camera stays between the blob's height and 2.1 units above it.
		Assert.InRange(Obj("Main Camera").transform.position.y, Blob.transform.position.y, Blob.transform.position.y + 2.1f);
	}

	[Fact]
	public void JumpMovesTheBlobOnlyWhileItsControlsAreOnInModeZero()
	{
		StartAtMenu();
		var body = Get<Rigidbody2D>("char");
		// Controls start off, so this jump leaves the blob still.
		Do("frames 1", "press Jump", "frames 1");
		Assert.Equal(0, body.velocity.y);
		Do("click char ToggleControls", "press Jump", "frames 1");
		Assert.Equal(Blob.jumpSpeed, body.velocity.y);
		// Zeroing velocity lets the next checks detect any new jump.
		body.velocity = new Vector2(0, 0);
		// Control mode 1 ignores Jump, and toggling controls off again blocks it even back in mode
		// 0.
		Do("click char ChangeControls 1", "press Jump", "frames 1");
		Assert.Equal(0, body.velocity.y);
		Do("click char ChangeControls 0", "click char ToggleControls", "press Jump", "frames 1");
		Assert.Equal(0, body.velocity.y);
	}

	[Fact]
	public void TouchingACoinCountsItAndItsClipRemovesIt()
	{
		StartAtMenu(("totalCoins", 4));
		Do("frames 1", "click GUI PlayNormal", "frames 2");
		// Each spawned block carries one coin holder.
		Assert.Equal(Clones("1(Clone)").Length, Clones("CoinHolder").Length);
		string shown = Do("touch \"CoinHolder(Clone)/coin\"", "frames 2");
		Assert.Contains("anim CoinHolder(Clone)/coin: collect", shown);
		Assert.Contains("sound soundpick", shown);
		// Collecting spawns one Bling effect, and the collect clip removes the coin holder.
		Assert.Single(Clones("Bling"));
		Assert.Empty(Clones("CoinHolder"));
		// Starting from 4 saved coins, one pickup saves and shows 5.
		Assert.Equal(5, PlayerPrefs.GetInt("totalCoins"));
		Assert.Equal("5", Get<UnityEngine.UI.Text>("GUI/GameUi/Coins").text);
	}

	[Fact]
	public void AnImmuneBlobSurvivesATrapButNotTheFluid()
	{
		StartAtMenu();
		// The heart power-up makes the blob immune, so the trap touch below changes nothing.
		Do("frames 1", "click GUI PlayNormal", "press Jump", "frames 60", "click Gamemanager ActivateHeartPowerUp");
		Spawn("Blocks/EasyLR1");
		Do("touch \"EasyLR1(Clone)/Trap\"", "frames 1");
		Assert.True(Blob.controlsOn);
		Assert.False(Shown("GUI/LossPopup"));
		// The fluid still kills; the score goes once to the normal leaderboard and into the loss
		// popup.
		string shown = Do("touch fluid", "frames 1");
		int score = Get<ScoreManager>("Gamemanager").score;
		Assert.True(score > 5);
		Assert.False(Blob.controlsOn);
		Assert.Equal(0, Get<Rigidbody2D>("fluid").velocity.y);
		Assert.Contains("anim Main Camera/TurboMode: off", shown);
		Assert.Equal(new long[] { score }, Leaderboards.Scores("YOUR_NORMAL_LEADERBOARD_ID"));
		Assert.True(Shown("GUI/LossPopup"));
		Assert.Equal("" + score, Get<UnityEngine.UI.Text>("GUI/LossPopup/Score").text);
	}

	[Fact]
	public void ATrapKillsAndTheScoreIsTheHeightClimbed()
	{
		StartAtMenu();
		Do("frames 1", "click GUI PlayNormal", "press Jump", "frames 61");
		Spawn("Blocks/EasyLR1");
		Do("touch \"EasyLR1(Clone)/Trap\"", "frames 1");
		Assert.False(Blob.controlsOn);
		// The score is the blob's height plus 2, truncated by the int cast.
		Assert.Equal((int)(Blob.transform.position.y + 2), Get<ScoreManager>("Gamemanager").score);
		Assert.True(Shown("GUI/LossPopup"));
	}

	[Fact]
	public void RetryReloadsIntoARunAndRetryWithMenuIntoTheMenu()
	{
		StartAtMenu();
		Do("frames 1", "click GUI PlayNormal", "press Jump", "frames 30", "touch fluid");
		// Retry closes the overlay and reloads Main straight into a run, resetting Retrying to 0.
		string shown = Do("click GUI retry", "frames 2");
		Assert.Contains("anim GUI/Overlay: close", shown);
		Assert.EndsWith("scene Main", shown.Split('\n').First(l => l.StartsWith("scene")));
		Assert.True(Blob.controlsOn);
		Assert.True(Shown("GUI/GameUi"));
		Assert.False(Shown("GUI/Menu"));
		Assert.NotEmpty(Clones("1(Clone)"));
		Assert.Equal(0, PlayerPrefs.GetInt("Retrying"));
		// RetryWithMenu lands on the menu with controls off and no blocks.
		Do("touch fluid", "click GUI RetryWithMenu", "frames 2");
		Assert.True(Shown("GUI/Menu"));
		Assert.False(Blob.controlsOn);
		Assert.Empty(Clones("1(Clone)"));
	}
}
