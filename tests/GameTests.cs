/*
 * Drives the game scene through the shared harness by feeding it typed commands. Each test enters
 * the game from the menu in the constructor. It then moves time forward with wait steps and
 * injects keys, clicks, damage calls and field writes. Results are checked against live scene
 * objects, drawn GUI lines and the printed log. Counting log lines, not just finding them, is how
 * the tests prove that ads and game over happen once.
 */
using System;
using UnityEngine;
using Xunit;

public class GameTests : GameTest {
	/// <summary>
	/// Screen points on the 1280 by 800 screen the harness sets, used for the dialog buttons.
	/// Replay reloads scene 1 and PauseMenu loads scene 0, as the pause test shows.
	/// </summary>
	const string Resume = "click 384 450", Replay = "click 896 450", PauseMenu = "click 640 450";

	/// <summary>
	/// The harness leaves the menu open, so this Play click is what makes every test here start
	/// inside the game scene.
	/// </summary>
	public GameTests() => Do("send Play OnClick");

	static Transform At(string name) => Find(name).transform;

	[Fact]
	public void AdsStartOnceWithTheGame() {
		var log = Do("wait 1");
		// Counting instead of Contains checks that each ad service starts only once per game
		// start.
		Assert.Equal(1, Count(log, "Unity Ads: initialize"));
		Assert.Equal(1, Count(log, "Heyzap: start"));
	}

	[Fact]
	public void WavesFollowEachOtherUntilTheStageIsComplete() {
		Do("wait 0.02");
		Assert.True(Active("Wave1") && !Active("Gun"));
		var banner = Get<GUITexture>("WaveBanner(Clone)");
		Assert.Equal("texWave1", banner.texture.name);
		// The banner is nearly opaque two seconds in and has been destroyed about 4.1 seconds
		// after the wave began.
		Do("wait 2");
		Assert.True(banner.color.a > 0.95f);
		Do("wait 2.1");
		Assert.Null(Find("WaveBanner(Clone)"));
		var log = "";
		for (int wave = 1; wave <= 10; wave++) {
			// Setting totalEnemies to 0 makes the wave count as cleared on its next update, so one
			// 0.02 second step is enough to log Wave Completed.
			log = Do($"set Wave{wave} WaveScript totalEnemies 0", "wait 0.02");
			Assert.Contains("Wave Completed", log);
			Assert.Null(Find("Wave" + wave));
			Assert.Equal("texWaveCompleted" + wave, Engine.objects.FindLast(g => g.name == "WaveBanner(Clone)").guiTexture.texture.name);
			// The gap before the next wave lies between about 6.9 and 7.1 seconds: after 6.88
			// seconds the next wave is still inactive, and 0.2 seconds later it is active.
			Do("wait 6.88");
			Assert.False(Drawn("DrawTexture texLevelCompleteText"));
			if (wave < 10) Assert.False(Active("Wave" + (wave + 1)));
			log = Do("wait 0.2");
			if (wave < 10) Assert.True(Active("Wave" + (wave + 1)));
		}
		// Only after the tenth wave does the level complete screen appear, and the log from the
		// last wait steps must hold exactly one interstitial.
		log += Do("wait 1");
		Assert.True(Drawn("DrawTexture texLevelCompleteText") && Drawn("Button btnMenu") && Drawn("Button btnReplay"));
		Assert.Equal(1, Count(log, "Heyzap: would show an interstitial ad"));
	}

	[Fact]
	public void PauseFreezesTheGameUntilResumedAndItsDialogReloads() {
		Do("wait 1");
		// Pausing sets timeScale to 0, hides the health bar, stops the Apache sound and the
		// soldier's agent, and shows one video ad.
		var log = Do("key P", "wait 1");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Drawn("Button btnResume") && Drawn("Button btnMenu") && Drawn("Button btnReplay"));
		Assert.False(Drawn("DrawTexture healthBar"));
		Assert.False(Get<AudioSource>("Apache").isPlaying);
		Assert.True(Get<NavMeshAgent>("Soldier").isStopped);
		Assert.Equal(1, Count(log, "Unity Ads: would show a video ad"));
		Do(Resume);
		Assert.Equal(1, Time.timeScale);
		Assert.True(Get<AudioSource>("Apache").isPlaying);
		// A click near the top right corner, followed by half a second, shows one more video ad.
		Assert.Equal(1, Count(Do("click 1216 50", "wait 0.5"), "Unity Ads: would show a video ad"));
		// Replay must restore timeScale to 1 and clear PlayerRotation.isPause, so the new run
		// starts again at wave 1.
		Assert.Contains("Loaded scene 1 Game", Do(Replay));
		Assert.Equal(1, Time.timeScale);
		Do("wait 0.02");
		Assert.True(Active("Wave1") && !PlayerRotation.isPause);
		Assert.Equal(1, Get<GameManagerScript>("GameManager").currWave);
		Assert.Contains("Loaded scene 0 MainMenu", Do("key P", PauseMenu));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void NextWaveTimerAndBannerFadeStandStillWhilePaused() {
		Do("wait 1", "key P");
		var banner = Get<GUITexture>("WaveBanner(Clone)");
		var alpha = banner.color.a;
		// While paused, clearing the wave and waiting 10 seconds must neither change the banner's
		// alpha nor start wave 2. The wait only counts once timeScale returns, so wave 2 is active
		// 7.1 seconds after Resume.
		Do("set Wave1 WaveScript totalEnemies 0", "wait 10");
		Assert.Equal(alpha, banner.color.a);
		Assert.False(Active("Wave2"));
		Do(Resume, "wait 7.1");
		Assert.True(Active("Wave2"));
	}

	[Fact]
	public void HealthAtZeroEndsTheGameOnce() {
		// The second hit lands after death, and a pause and resume follow it, yet the log must
		// still hold one interstitial.
		var log = Do("wait 0.5", "call Apache ApnaStatus ApplyDamage 100 false", "wait 0.5", "call Apache ApnaStatus ApplyDamage 10 false", "key P", Resume, "wait 0.5");
		Assert.True(Active("Explosion") && !Active("Gun"));
		Assert.True(Drawn("DrawTexture texGameOverText") && Drawn("Button btnMenu") && Drawn("Button btnReplay"));
		Assert.Equal(1, Count(log, "Heyzap: would show an interstitial ad"));
		Assert.False(Get<AudioSource>("Apache").isPlaying);
		Assert.True(PlayerRotation.isPause);
	}

	[Fact]
	public void AndroidBackPausesAndResumesButNotAfterGameOver() {
		Do("platform Android", "key Escape");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Drawn("Button btnResume"));
		Do("key Escape");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Get<AudioSource>("Apache").isPlaying);
		// After game over the back key no longer pauses: timeScale stays 1 and no Resume button is
		// drawn.
		Assert.Contains("Heyzap: would show an interstitial ad", Do("call Apache ApnaStatus ApplyDamage 100 false", "key Escape"));
		Assert.Equal(1, Time.timeScale);
		Assert.True(Drawn("DrawTexture texGameOverText") && !Drawn("Button btnResume"));
	}

	[Fact]
	public void HelicopterFliesToItsStartThenCirclesTheTarget() {
		Do("wait 1");
		var heli = At("Apache");
		var toTarget = At("Target").position - heli.position;
		var forward = heli.rotation * new Vector3(0, 0, 1);
		var length = Vector3.Distance(toTarget, default);
		// Compares the helicopter's forward vector with the unit vector toward Target, so it must
		// face the target to within 0.01.
		Assert.True(Vector3.Distance(forward, new Vector3(toTarget.x / length, toTarget.y / length, toTarget.z / length)) < 0.01f);
		Assert.Equal(-62, heli.position.z, 0);
		Assert.False(Active("Gun"));
		Assert.Contains("position1 acheived", Do("wait 4.2"));
		Assert.True(Vector3.Distance(heli.position, At("HeliStart").position) <= 2);
		Assert.True(Active("Gun"));
		var radius = Vector3.Distance(heli.position, At("Target").position);
		var angle = MathF.Atan2(heli.position.z, heli.position.x);
		Do("wait 2");
		Assert.Equal(radius, Vector3.Distance(heli.position, At("Target").position), 2);
		// While circling, the radius holds to two decimals and the angle from atan2 of z over x
		// grows by 10 degrees in 2 seconds, about 5 degrees a second.
		Assert.Equal(10, (MathF.Atan2(heli.position.z, heli.position.x) - angle) * 180 / MathF.PI, 0);
		var position = heli.position;
		Do("call Apache ApnaStatus ApplyDamage 100 false", "wait 1");
		// Once dead, the helicopter stays where it is.
		Assert.Equal(position, heli.position);
	}

	[Fact]
	public void HelicopterCirclesRoundToEachWavesSpot() {
		// A high move speed and zero rotation speed let each move finish within the 2.5 second
		// wait.
		Do("wait 5.5", "set Apache HeliRotation positionMoveSpeed 45", "set Apache HeliRotation rotationSpeed 0");
		foreach (var (wave, x, z) in new[] { (2, 1, 0), (3, 0, 1), (4, -1, 0), (5, 0, -1) }) {
			// Clearing positionAcheived forces a new move. The log may spell the word either way,
			// so acheived is turned into achieved before the check.
			Assert.Contains($"achieved", Do($"set GameManager GameManagerScript currWave {wave}", "set Apache HeliRotation positionAcheived false", "wait 2.5").Replace("acheived", "achieved"));
			var p = At("Apache").position;
			// The dot product with the wave's axis must exceed 29. For wave 3, with axis (0, 1),
			// the helicopter must sit at z above 29.
			Assert.True(p.x * x + p.z * z > 29, $"wave {wave} at {p}");
		}
	}

	[Fact]
	public void SoldierRunsToADestinationThenStandsFiringAtTheApache() {
		var ai = Get<EnemyFakeAI>("Soldier");
		var animation = Get<Animation>("Soldier");
		var agent = Get<NavMeshAgent>("Soldier");
		// Copying entry 0 into entry 1 makes the first two clips identical, so the later check on
		// Standing_Firing_Up holds whichever of them plays.
		ai.StaticAnimations[1] = ai.StaticAnimations[0];
		Do("wait 0.1");
		// The destination starts as the soldier's own transform and has become a Dest point by 0.3
		// seconds.
		Assert.Equal("Soldier", ai.currentDest.name);
		Do("wait 0.2");
		Assert.StartsWith("Dest", ai.currentDest.name);
		Assert.Equal(("Run", false), (animation.playing, agent.isStopped));
		Assert.Equal(ai.currentDest.position, agent.destination);
		Do("wait 5");
		Assert.True(Vector3.Distance(At("Soldier").position, ai.currentDest.position) < 5);
		Assert.Equal(("Standing_Firing_Up", true), (animation.playing, agent.isStopped));
		Assert.True(Active("MuzzleFlash"));
		var angles = At("Soldier").eulerAngles;
		Assert.Equal((0f, 0f), (angles.x, angles.z));
		var toApache = At("Apache").position - At("Soldier").position;
		// Wraps the heading error into the range minus 180 to 180. A bearing of 10 against a yaw
		// of 350 gives (10 - 350 + 540) % 360 - 180 = 20.
		Assert.InRange((MathF.Atan2(toApache.x, toApache.z) * 180 / MathF.PI - angles.y + 540) % 360 - 180, -3, 3);
		// The static flag stops the firing on the next update, and the harness resets it before
		// every test.
		EnemyFakeAI.playerDead = true;
		Do("wait 0.02");
		Assert.Equal("IDLE", animation.playing);
		Assert.False(Active("MuzzleFlash"));
	}

	[Fact]
	public void PlayerHealthTakesDamageDrawsItsBarAndSmokes() {
		Do("wait 0.02");
		// Full health draws a bar 598.40 wide, and after 60 damage it is 239.36, which is 0.4 of
		// full, so the width follows the health left. Passing true to ApplyDamage vibrates and
		// passing false does not.
		Assert.True(Drawn("DrawTexture healthBar (x:384.00, y:16.00, width:598.40,"));
		Assert.Contains("Handheld.Vibrate", Do("call Apache ApnaStatus ApplyDamage 60 true"));
		Assert.True(Drawn("DrawTexture healthBar (x:384.00, y:16.00, width:239.36,"));
		Assert.DoesNotContain("Handheld.Vibrate", Do("call Apache ApnaStatus ApplyDamage 1 false"));
		var health = Get<PlayerHealth>("Apache");
		// GradualDamage 3 0.9 takes nothing in the first 0.86 seconds. After that, each of the
		// three later waits removes one point and vibrates, ending at 36.
		Do("call Apache PlayerHealth GradualDamage 3 0.9", "wait 0.86");
		Assert.Equal(39, health.health);
		foreach (var (wait, left) in new[] { (0.04, 38), (0.3, 37), (0.1, 36) }) {
			Assert.Contains("Handheld.Vibrate", Do($"wait {wait}"));
			Assert.Equal(left, health.health);
		}
	}

	[Fact]
	public void SmokeGrowsAsHealthFallsAndHealthStopsAtZero() {
		var health = Get<PlayerHealth>("Apache");
		// Damage adds up from 100, so the pairs read as health against smoke: 51 gives 0
		// particles, 50 gives 50, 30 gives 100, 20 gives 200 and 10 gives 300.
		foreach (var (damage, particles) in new[] { (49, 0), (1, 50), (19, 50), (1, 100), (9, 100), (1, 200), (9, 200), (1, 300) }) {
			Do($"call Apache ApnaStatus ApplyDamage {damage} false");
			Assert.Equal(particles, Get<ParticleSystem>("Apache").maxParticles);
		}
		// The final 50 damage is more than the 10 health left, and health stops at 0.
		Do("call Apache ApnaStatus ApplyDamage 50 false");
		Assert.Equal(0, health.health);
	}

	[Fact]
	public void EnemyHealthBarShrinksWithHp() {
		Do("set Soldier Status hp 25", "wait 0.02");
		// An hp of 25 scales the bar to half its width.
		Assert.Equal(0.5f, At("SoldierHealthBar").localScale.x, 3);
	}

	[Fact]
	public void CharacterAnimatorFollowsTheAxesAndFire1() {
		Do("axis Vertical 1", "axis Horizontal -0.5", "button Fire1 on", "wait 0.04");
		var values = Get<Animator>("Character").values;
		// Holding Fire1 gives sprint 0.2 after 0.04 seconds, and releasing it brings sprint back
		// to 0.
		Assert.Equal((1f, -0.5f, 0.2f), (values["walk"], values["turn"], values["sprint"]));
		Do("button Fire1 off", "wait 0.04");
		Assert.Equal(0, values["sprint"]);
	}
}
