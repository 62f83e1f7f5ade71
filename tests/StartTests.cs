/*
 * Covers app start: loading Main once, first-launch defaults for skin, hat and owned items,
 * wearing saved equipment, the tutorial on a first start, and the main menu with its badge, bubble
 * and quit. Start launches with optional PlayerPrefs; assertions read sprite and texture names,
 * the printed log and Errors.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void StartLoadsMainOnceAndDressesTheBlob()
	{
		Start();
		Do("frames 3");
		// Main loads exactly once and a single LoaderObject exists afterwards.
		Assert.Single(Regex.Matches(Printed, "scene Main"));
		Assert.Single(Engine.roots, g => g.name == "LoaderObject");
		Assert.Contains("video introVideo.mp4", Printed);
		// First launch plays the intro, marks it watched, equips skin 0 and writes the owned-items
		// string.
		Assert.Equal(1, PlayerPrefs.GetInt("Intro watched"));
		Assert.Equal(0, PlayerPrefs.GetInt("EquipedSkin", -1));
		Assert.Equal("56", PlayerPrefs.GetString("Owned items"));
		Assert.Equal("Hat (0)", Get<SpriteSwitch>("char/Hat").spriteTexture.name);
		Assert.Equal("blob1", Get<SpriteRenderer>("char").material.mainTexture.name);
		Assert.Equal("blob1_5", Get<SpriteRenderer>("char/Eyes").sprite.name);
		Assert.Equal(ColorMapping.GetColor(0), Get<SpriteRenderer>("char/SlimeTrail").color);
		// No message sent during start lacked a receiver.
		Assert.DoesNotContain("no receiver", Errors);
	}

	[Fact]
	public void EquippedSkinAndHatAreWornAndNoIntroReplays()
	{
		Start(("EquipedSkin", 1), ("EquipedHat", 1), ("Intro watched", 1));
		Do("frames 2");
		// Saved skin 1 and hat 1 swap in index-1 assets, and the trail takes color 1, which must
		// differ from color 0.
		Assert.Equal("Hat (1)", Get<SpriteRenderer>("char/Hat").material.mainTexture.name);
		Assert.Equal("blob2", Get<SpriteSwitch>("char").spriteTexture.name);
		Assert.Equal("blob2_5", Get<SpriteRenderer>("char/Eyes").sprite.name);
		Assert.Equal(ColorMapping.GetColor(1), Get<SpriteRenderer>("char/SlimeTrail").color);
		Assert.NotEqual(ColorMapping.GetColor(0), ColorMapping.GetColor(1));
		// With these prefs already set, owned items stay empty and no intro video plays.
		Assert.Equal("", PlayerPrefs.GetString("Owned items"));
		Assert.DoesNotContain("video", Printed);
	}

	[Fact]
	public void FirstStartRunsTheTutorialUntilItsEndZone()
	{
		Start();
		SetField(Get<TerrainSpawner>("Terrain Spawner"), "random", new System.Random(6)); // draws a side exit for the last tutorial block
		// Escape during the tutorial opens the exit prompt, while the run stays live.
		Do("press Escape", "frames 2");
		Assert.True(Shown("GUI/ExitUi/Exit"));
		Assert.False(Shown("GUI/Menu"));
		Assert.True(Shown("GUI/GameUi"));
		Assert.True(Blob.controlsOn);
		Assert.True(Get<CameraFollow>("Main Camera").enabled);
		Assert.Equal(new[] { "Tutorial1(Clone)" }, Clones("1(Clone)"));
		Do("press Jump", "frames 200");
		Assert.Equal(new[] { "Tutorial1(Clone)", "Tutorial2(Clone)", "Tutorial3(Clone)" }, Clones("Tutorial"));
		// After the three tutorial blocks, the first regular block enters from the bottom.
		Assert.Matches("^(Easy|Medium|Hard)B", Clones("1(Clone)").First(n => !n.StartsWith("Tutorial")));
		float zone = Obj("Tutorial3(Clone)/EndZone").transform.position.y;
		Do("touch \"Tutorial3(Clone)/EndZone\"", "frames 2");
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialCleared"));
		Assert.False(Get<SpriteRenderer>("tutorialRibbon(Clone)").enabled);
		Assert.True(Shown("tutorialRibbon(Clone)/RibbonCut"));
		// The ribbon is cut at the end zone's height.
		Assert.Equal(zone, Obj("tutorialRibbon(Clone)").transform.position.y);
		// From the end zone on, the score counts only height climbed above the zone.
		Assert.Equal((int)(Blob.transform.position.y - zone), Get<ScoreManager>("Gamemanager").score);
	}

	[Fact]
	public void MenuShowsAndPlayTogglesTheBubbleAndEscapeQuits()
	{
		StartAtMenu(("UncheckedNewItems", 2));
		Do("frames 2");
		Assert.True(Shown("GUI/Menu") && Shown("GUI/Proffaholder") && Shown("GUI/CurrencyUI"));
		Assert.False(Shown("GUI/GameUi"));
		Assert.False(Blob.controlsOn);
		// A nonzero UncheckedNewItems shows the NewItems badge.
		Assert.True(Shown("GUI/Menu/NewItems"));
		Do("click GUI Play");
		// Each Play click toggles the game-mode bubble.
		Assert.True(Shown("GUI/Menu/SelectGameBubble"));
		Do("click GUI Play");
		Assert.False(Shown("GUI/Menu/SelectGameBubble"));
		// Escape at the menu prints quit last and quits the app.
		Assert.EndsWith("quit\n", Do("press Escape", "frames 1"));
		Assert.True(Application.quit);
	}

	[Fact]
	public void NewItemsStayHiddenWithNothingUnchecked()
	{
		StartAtMenu();
		Do("frames 1");
		Assert.False(Shown("GUI/Menu/NewItems"));
	}
}
