/*
 * Play-through checks of the running game: each test starts it at the menu or in a run, drives it
 * with typed commands for frames, clicks, touches and key presses, and asserts on what is printed,
 * on scene objects, on PlayerPrefs and on Time.timeScale. A frame is timeScale/60 seconds, so at
 * timeScale 1 sixty frames make one second. Blocks are spawned from Resources, and Clones finds
 * their copies among the scene's roots.
 */
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
	/// <summary>
	/// Starts a normal run from the menu and then runs the extra commands; one frame passes before
	/// the Play click and one after it.
	/// </summary>
	void StartRun(params string[] more)
	{
		StartAtMenu();
		Do("frames 1", "click GUI PlayNormal", "frames 1");
		Do(more);
	}

	/// <summary>The menu's scene with the blob's controls on and no blocks but those that a test spawns.</summary>
	void StartQuiet()
	{
		StartAtMenu();
		Do("frames 1", "click char ToggleControls");
	}

	[Fact]
	public void SlowMotionSlowsTimeThenRampsBackAndEndsItsEffects()
	{
		StartQuiet();
		Spawn("Blocks/EasyBB1");
		float camera = Obj("Main Camera").transform.position.y;
		string shown = Do("press Jump", "frames 15", "touch \"EasyBB1(Clone)/TimePowerup\"", "frames 2");
		Assert.Contains("sound powerup", shown);
		Assert.Contains("anim EasyBB1(Clone)/TimePowerup: Pickup", shown);
		// Transform.Find skips destroyed children and Destroy takes effect at the end of a frame,
		// so after the two frames a null here means the pickup is gone.
		Assert.Null(Obj("EasyBB1(Clone)").transform.Find("TimePowerup"));
		Assert.Equal(0.5f, Time.timeScale);
		Assert.True(Get<CameraFollow>("Main Camera").shakeTimer > 0);
		Do("frames 500");
		Assert.InRange(Obj("Main Camera").transform.position.y, camera - 0.1f, camera + 0.1f);
		// After 500 frames the time scale has climbed partway back from 0.5 but not yet to 1, and
		// both slow-motion effects still show; the 40 frames after this finish the climb.
		Assert.InRange(Time.timeScale, 0.6f, 0.9f);
		Assert.True(Shown("Main Camera/SlowmoEffect") && Shown("char/SlowEffect"));
		Do("frames 40");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Shown("Main Camera/SlowmoEffect") || Shown("char/SlowEffect"));
	}

	[Fact]
	public void HeartMakesTheBlobImmuneWithTurboAndItsMusicUntilItEnds()
	{
		StartRun();
		string shown = Do("click Gamemanager ActivateHeartPowerUp", "frames 1");
		Assert.Contains("anim Main Camera/TurboMode: on", shown);
		Assert.Contains("music Blobheart", shown);
		// At timeScale 1, 600 frames are 10 seconds and 30 frames are half a second: the turbo
		// ends within the first span and immunity runs out within the second.
		Assert.True(Blob.immuneTimer > 9);
		shown = Do("frames 600");
		Assert.Contains("anim Main Camera/TurboMode: off", shown);
		Assert.Contains("music Blobgame", shown);
		Assert.True(Blob.immuneTimer > 0);
		Do("frames 30");
		Assert.True(Blob.immuneTimer <= 0);
	}

	[Fact]
	public void CoinPowerUpDoublesCoinsUntilItEnds()
	{
		StartRun("click Gamemanager ActivateCoinPowerup", "frames 1");
		Assert.True(Shown("char/CoinEffect"));
		Do("touch \"CoinHolder(Clone)/coin\"", "frames 700");
		// One coin counts twice while the power-up runs; once it ends, the next coin adds only
		// one, for a total of 3.
		Assert.Equal(2, PlayerPrefs.GetInt("totalCoins"));
		Assert.False(Shown("char/CoinEffect"));
		Do("frames 1", "click Gamemanager SpawnCoinsInNewBlock 3", "touch \"CoinHolder(Clone)/coin\"");
		Assert.Equal(3, PlayerPrefs.GetInt("totalCoins"));
		Do("click Gamemanager ActivateCoinPowerup", "click Gamemanager ActivateSlowMotion");
		Assert.False(Shown("char/CoinEffect"));
	}

	[Fact]
	public void TurretFiresAfterItsDelayOnItsCooldownAndNotWhileDisabled()
	{
		StartQuiet();
		Spawn("Blocks/EasyBR1");
		// No shot in the first 170 frames but one within the next 15 puts the first shot between
		// frames 171 and 185, about 2.85 to 3.08 seconds in.
		Assert.DoesNotContain("Shoot", Do("frames 170"));
		Assert.Contains("anim EasyBR1(Clone)/Turret: Shoot", Do("frames 15"));
		Assert.Single(Clones("Bullet"));
		Assert.True(Get<Rigidbody2D>("Bullet(Clone)").velocity.x > 0);
		// The cooldown keeps the next shot out of the following 100 frames but lets it come within
		// 30 more.
		Assert.DoesNotContain("Shoot", Do("frames 100"));
		Assert.Contains("Shoot", Do("frames 30"));
		Assert.DoesNotContain("Shoot", Do("click \"EasyBR1(Clone)/Turret\" Disable", "frames 200"));
		Assert.Contains("Shoot", Do("click \"EasyBR1(Clone)/Turret\" Enable", "frames 1"));
	}

	[Fact]
	public void ABulletKillsTheBlobItHits()
	{
		StartQuiet();
		Spawn("Blocks/EasyBR1");
		Do("click \"EasyBR1(Clone)/Turret\" Shoot", "touch \"Bullet(Clone)\"", "frames 2");
		Assert.False(Blob.controlsOn);
		Assert.True(Shown("GUI/LossPopup"));
		Assert.Single(Clones("SmallExplosion"));
	}

	[Fact]
	public void ABulletBurnsAWallOnlyPastItsSafeDistance()
	{
		StartQuiet();
		Spawn("Blocks/EasyBR1");
		Spawn("Blocks/EasyLR1");
		// The bullet touches the trap and leaves it one frame after the shot, while it is still
		// too near to burn anything; 20 frames later the same touch burns.
		Do("click \"EasyBR1(Clone)/Turret\" Shoot", "frames 1", "touch \"EasyLR1(Clone)/Trap\" \"Bullet(Clone)\"", "part \"EasyLR1(Clone)/Trap\" \"Bullet(Clone)\"");
		Assert.Empty(Clones("Burn"));
		Do("frames 20", "touch \"EasyLR1(Clone)/Trap\" \"Bullet(Clone)\"");
		Assert.Single(Clones("Burn"));
		Assert.True(Blob.controlsOn);
	}

	[Fact]
	public void LaserCyclesOnItsTimersAndKillsOnlyWhileOn()
	{
		StartQuiet();
		Spawn("Blocks/EasyBL1");
		var beam = Get<BoxCollider2D>("EasyBL1(Clone)/Laser");
		// The beam turns on between frames 146 and 155 and turns off between frames 206 and 220.
		Assert.DoesNotContain("Laserstart", Do("frames 145"));
		Assert.Contains("Laserstart", Do("frames 10"));
		Assert.True(beam.enabled);
		Assert.DoesNotContain("Laserend", Do("frames 50"));
		string shown = Do("frames 15");
		Assert.Contains("Laserend", shown);
		Assert.Contains("Laseroff", shown);
		Assert.False(beam.enabled);
		Do("touch \"EasyBL1(Clone)/Laser\"", "part \"EasyBL1(Clone)/Laser\"");
		Assert.True(Blob.controlsOn);
		Assert.Contains("Laserend", Do("click \"EasyBL1(Clone)/Laser\" Enable", "frames 1", "click \"EasyBL1(Clone)/Laser\" Disable"));
		Assert.DoesNotContain("Laserstart", Do("frames 200"));
		Do("click \"EasyBL1(Clone)/Laser\" Enable", "frames 1", "touch \"EasyBL1(Clone)/Laser\"");
		Assert.False(Blob.controlsOn);
	}

	[Fact]
	public void SpikeAttacksTheBlobThatTouchesIt()
	{
		StartQuiet();
		Spawn("Blocks/EasyLL1");
		Assert.Contains("anim EasyLL1(Clone)/Spike: active True", Do("frames 1", "touch \"EasyLL1(Clone)/Spike\""));
	}

	[Fact]
	public void FluidSpeedsUpEveryFiveSecondsAndKeepsNearTheCamera()
	{
		StartRun("press Jump", "frames 2");
		var fluid = Get<Rigidbody2D>("fluid");
		Assert.Equal(1f, fluid.velocity.y, 3);
		// At timeScale 1, 300 frames are five seconds, which is one speed step of 0.5, from 1 to
		// 1.5; the asserts compare to three decimals.
		Do("frames 300");
		Assert.Equal(1.5f, fluid.velocity.y, 3);
		// The fluid is kept between 11 and 12.5 units below the camera.
		Assert.InRange(fluid.transform.position.y, Obj("Main Camera").transform.position.y - 12.5f, Obj("Main Camera").transform.position.y - 11);
	}

	[Fact]
	public void VentEventCarriesTheBlobThroughItsShaft()
	{
		StartRun();
		var events = Get<SpecialEventManager>("Gamemanager");
		events.eventMaxDuration = 4;
		SetField(events, "spawnchance", 1000f);
		Do("click Gamemanager TrySpecialEventStart", "press Jump", "frames 300", "click Gamemanager ActivateHeartPowerUp");
		// Clones orders the copies by height, so the vent pieces are listed from lowest to
		// highest.
		Assert.Equal(new[] { "SpecialVentStart1(Clone)", "SpecialVentStart2(Clone)", "SpecialVent1(Clone)", "SpecialVent1(Clone)", "SpecialVentEnd1(Clone)", "SpecialVentEnd2(Clone)" }, Clones("Special"));
		var body = Get<Rigidbody2D>("char");
		Do("touch \"SpecialVentStart1(Clone)\"");
		Assert.Equal(0, Blob.transform.position.x);
		Assert.Equal(8, body.velocity.y);
		Assert.False(Blob.controlsOn);
		Assert.Equal(0, Blob.immuneTimer);
		Do("frames 1", "touch \"SpecialVentStart2(Clone)\"");
		Assert.True(Blob.controlsOn && Shown("Main Camera/Airflow"));
		Do("touch \"SpecialVent1(Clone)\"", "frames 1");
		Assert.Equal(100, body.velocity.y);
		// The velocity is zeroed so that the frame after the blob leaves the shaft shows that the
		// shaft no longer pushes it upward.
		body.velocity = new Vector2(0, 0);
		Do("part \"SpecialVent1(Clone)\"", "frames 1");
		Assert.Equal(0, body.velocity.y);
		Do("touch \"SpecialVentEnd1(Clone)\"", "frames 1");
		Assert.False(Blob.controlsOn);
		string shown = Do("touch \"SpecialVentEnd2(Clone)\"", "frames 1");
		Assert.True(Blob.controlsOn && !Shown("Main Camera/Airflow"));
		Assert.Equal(18, body.velocity.y, 3);
		Assert.Contains("coin: ending", shown);
		Assert.Equal(2, events.chanceFactor);
	}

	[Fact]
	public void EscapePausesARunUntilDismissedAndLeavingTheAppPausesToo()
	{
		StartAtMenu();
		Do("frames 1", "click GUI PlayNormal", "press Jump", "press Escape", "frames 1");
		Assert.True(Shown("GUI/ExitUi/Exit"));
		Assert.Equal(0, Time.timeScale);
		Assert.False(Blob.controlsOn);
		// Behaviour.enabled is public and Field looks only at non-public fields, so this reads a
		// private field of that name declared in the fluid script.
		Assert.False((bool)Field(Get<fluid>("fluid"), "enabled"));
		Do("click GUI/ExitUi ExitDismiss");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Blob.controlsOn && !Shown("GUI/ExitUi/Exit"));
		Assert.True((bool)Field(Get<fluid>("fluid"), "enabled"));
		Do("pause");
		Assert.True(Shown("GUI/ExitUi/Exit") && Time.timeScale == 0);
		Assert.EndsWith("quit\n", Do("click GUI/ExitUi ExitConfirm"));
	}

	[Fact]
	public void LeavingBeforeTheFirstJumpDoesNotPauseAndExitGameErasesTheSave()
	{
		StartRun("pause");
		Assert.False(Shown("GUI/ExitUi/Exit"));
		Assert.Equal(1, Time.timeScale);
		Assert.EndsWith("quit\n", Do("click GUI ExitGame"));
		Assert.Empty(PlayerPrefs.All());
	}
}
