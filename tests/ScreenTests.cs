/*
 * Exercises the screens around a run: the daily challenge and its three hearts, rewarded ads,
 * leaderboards, the Retrying flag, camera moves between menu, settings, shop and capsule machine,
 * and panel clips. Tests seed PlayerPrefs, issue GUI clicks and assert on shown objects, saved
 * prefs and the printed log. Daily runs are compared by block names and coin positions, so two
 * runs on one day must spawn identically.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : GameTest
{
	/// <summary>
	/// Visibility of hearts 1 to 3 in order, read afresh on each access.
	/// </summary>
	static bool[] Hearts => new[] { 1, 2, 3 }.Select(i => Shown("GUI/DailyScreen/Heart" + i)).ToArray();

	/// <summary>
	/// Runs the given commands, jumps, plays 200 frames, and returns block names plus coin
	/// positions as a fingerprint of the layout.
	/// </summary>
	static string[] DailyRun(params string[] commands)
	{
		foreach (string c in commands.Concat(new[] { "frames 2", "press Jump", "frames 200" })) Host.Do(c);
		return Clones("1(Clone)").Concat(Engine.roots.Where(g => g.name == "CoinHolder(Clone)").Select(g => "coin " + g.transform.position)).ToArray();
	}

	[Fact]
	public void DailyRunsOfADaySpawnTheSameBlocksAndCostALifeEach()
	{
		StartAtMenu();
		string shown = Do("frames 1", "click GUI OpenDailyMenu", "frames 1");
		Assert.Contains("anim GUI/DailyScreen: open", shown);
		Assert.Equal("0", Get<Text>("GUI/DailyScreen/Score").text);
		Assert.Equal(new[] { true, true, true }, Hearts);
		Assert.True(Shown("GUI/DailyScreen/PlayButton"));
		string[] first = DailyRun("click GUI PlayDaily");
		Assert.Contains("anim GUI/DailyScreen: close", Printed);
		// Each daily start spends a life: 3 becomes 2 here, and the third heart hides after the
		// death.
		Assert.Equal(2, PlayerPrefs.GetInt("DailyLives"));
		Do("touch fluid", "frames 1");
		int score = Get<ScoreManager>("Gamemanager").score;
		Assert.Equal("" + score, Get<Text>("GUI/DailyScreen/Score").text);
		// The daily score goes only to the daily leaderboard.
		Assert.Equal(new long[] { score }, Leaderboards.Scores("YOUR_DAILY_LEADERBOARD_ID"));
		Assert.Equal(new[] { true, true, false }, Hearts);
		// A retry on the same day must reproduce the first layout exactly.
		Assert.Equal(first, DailyRun("click GUI RetryDaily"));
		// The third start spends the last life; at zero all hearts hide and the play button
		// disappears.
		Do("touch fluid", "click GUI RetryDaily", "frames 2", "touch fluid", "frames 1");
		Assert.Equal(0, PlayerPrefs.GetInt("DailyLives"));
		Assert.Equal(new[] { false, false, false }, Hearts);
		Assert.False(Shown("GUI/DailyScreen/PlayButton"));
	}

	[Fact]
	public void RewardedAdsGiveCoinsAndRefillTheHearts()
	{
		// The coin ad adds 15, so 5 saved coins become 20.
		StartAtMenu(("totalCoins", 5), ("DailyLives", 0));
		string shown = Do("frames 1", "click GUI PlayNormal", "click GUI ShowRewardedAd Coins");
		Assert.Contains("ad rewardedVideo", shown);
		Assert.Equal(20, PlayerPrefs.GetInt("totalCoins"));
		Assert.Equal("20", Get<Text>("GUI/GameUi/Coins").text);
		// The heart ad refills lives to 3 and shows the play button, leaving coins untouched.
		Do("click GUI ShowRewardedAd Hearts");
		Assert.Equal(3, PlayerPrefs.GetInt("DailyLives"));
		Assert.Equal(new[] { true, true, true }, Hearts);
		Assert.True(Shown("GUI/DailyScreen/PlayButton"));
		Assert.Equal(20, PlayerPrefs.GetInt("totalCoins"));
	}

	[Fact]
	public void LeaderboardsShowTheReportedScores()
	{
		StartAtMenu();
		Do("frames 1", "click GUI PlayNormal", "press Jump", "frames 90", "touch fluid");
		int score = Get<ScoreManager>("Gamemanager").score;
		// Each leaderboard line lists its scores and ends with a newline; the daily board is empty
		// since no daily run was played.
		Assert.Contains("leaderboard YOUR_NORMAL_LEADERBOARD_ID: " + score + "\n", Do("click GUI GameOverHighScores"));
		Assert.Contains("leaderboard YOUR_DAILY_LEADERBOARD_ID: \n", Do("click GUI DailyHighScores"));
		Assert.Contains("leaderboard YOUR_NORMAL_LEADERBOARD_ID: " + score, Do("click GUI HighScores"));
	}

	[Fact]
	public void RetryingTwoOpensTheLeaderboardsOverTheMenu()
	{
		// Retrying set to 2 opens the leaderboards over the menu on the first frames and is reset
		// to 0.
		StartAtMenu(("Retrying", 2));
		Assert.Contains("leaderboards", Do("frames 2"));
		Assert.Equal(0, PlayerPrefs.GetInt("Retrying"));
		Assert.True(Shown("GUI/Menu") && Shown("GUI/Proffaholder"));
		Assert.False(Blob.controlsOn);
	}

	[Fact]
	public void CameraGlidesToSettingsShopCapsuleMachineAndBack()
	{
		StartAtMenu(("UncheckedNewItems", 1));
		Transform cam = Obj("Main Camera").transform;
		Do("frames 1", "click GUI Settings", "frames 200", "click GUI/Settings ToggleVibrator true");
		// Settings sit below the menu, at camera height about -7.9.
		Assert.Equal(-7.9f, cam.position.y, 1);
		Assert.True(Shown("GUI/Settings"));
		Assert.Equal(1, PlayerPrefs.GetInt("Vibrate"));
		Assert.Contains("music Blobmenu", Do("click GUI Menu", "frames 200"));
		Assert.True(Shown("GUI/Menu") && !Shown("GUI/Settings"));
		Assert.Contains("music Blobshop", Do("click GUI Shop", "frames 200", "click GUI ShopHatsTab"));
		// The shop sits at x -5; entering it clears UncheckedNewItems.
		Assert.Equal(-5, cam.position.x, 1);
		Assert.Equal(0, PlayerPrefs.GetInt("UncheckedNewItems"));
		// Only the clicked Hats tab is shown.
		Assert.Equal(new[] { false, true, false }, new[] { "Skins", "Hats", "Tokens" }.Select(t => Shown("GUI/Shop/" + t + "Tab")));
		Do("click GUI Menu", "frames 200", "click GUI CapsuleMashine", "frames 60");
		Assert.NotNull(Obj("CapsuleMachine/Capsule(Clone)"));
		// The machine button stays disabled while the capsule plays, until the camera reaches x 5.
		Assert.False(Get<Button>("GUI/CapsuleMachineButton").enabled);
		Do("frames 200");
		Assert.Equal(5, cam.position.x, 1);
		Assert.True(Get<Button>("GUI/CapsuleMachineButton").enabled);
		Do("click GUI MenuFromCapsuleMachine", "frames 200");
		// Returning from the capsule machine brings the camera back to x 0 with the menu usable.
		Assert.Equal(0, cam.position.x, 1);
		Assert.True(Shown("GUI/Menu") && Get<Button>("GUI/Proffaholder/Proffamias").enabled);
	}

	[Fact]
	public void PanelsOpenAndCloseThroughTheirClips()
	{
		StartAtMenu();
		Do("frames 1", "click GUI Credits", "frames 1");
		Assert.True(Shown("GUI/Credits"));
		// Closing credits plays the Reset clip and hides the panel within one frame.
		Assert.Contains("anim GUI/Credits: Reset", Do("click GUI CloseCredits", "frames 1"));
		Assert.False(Shown("GUI/Credits"));
		Do("click GUI OpenHeartsMenu");
		Assert.True(Shown("GUI/BuyHearts"));
		Assert.Contains("video introVideo.mp4", Do("click GUI PlayIntroVideo"));
		// SetIdleDone sets the GuiAnimDone parameter on the daily screen's animator.
		Assert.Contains("anim GUI/DailyScreen: GuiAnimDone True", Do("click GUI/DailyScreen SetIdleDone"));
	}
}
