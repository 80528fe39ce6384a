/*
 * Drives challenge mode through host commands and checks the game's statics and scene objects.
 * Most tests open the mode with Challenge(), place enemies with Spawn, and then either fire by
 * releasing Firebutton or send hits straight through Kill before waiting and asserting. GameOver()
 * spends all five lives and is shared by the game-over, retry and menu tests, which start from its
 * end state. Harness resets weaponType and Frozen_all_state before each test, so tests can set
 * them freely.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Challenge mode: waves, shooting, power-ups, lives, game over and its buttons, effects.
public class ChallengeTests : Harness
{
	// Opens ChallengeMode from the menu with spawning paused, so the test places the enemies.
	void Challenge()
	{
		// "key T" lays out the mode buttons without a linked car. The half-second wait after the
		// tap is the delay the mode scene takes to open.
		Run("key T", "scene Menu", "wait 1", "tap ChallengeMode", "wait 0.5", "send Xcode set_get_Battery_false", "wait 1");
		Assert.Equal("ChallengeMode", Scene);
	}

	static void Kill(EnemyManager enemy)
	{
		// Sends the hits directly, so the kill's effect happens without aiming the guns. Four hits
		// is the count FourShotsKillTheEnemyAhead shows kills an R10.
		for (int i = 0; i < 4; i++) enemy.SendMessage("gotHit");
	}

	[Fact]
	public void WavesSpawnAtThePosPointsEveryThreeSeconds()
	{
		Run("key T", "scene Menu", "wait 1", "tap ChallengeMode", "wait 0.5");
		// The tests count 60 frames a second, so a tick every three seconds is 180 frames apart.
		// 450 frames are then long enough for three ticks.
		var spawns = Spawns(450);
		Assert.Contains("BLE write ffe5/ffe9: FF 55 07 00 02 05 00 00 00 00", Log);
		var points = Enumerable.Range(1, 4).Select(i => Find("Pos" + i).transform.position.ToString()).ToList();
		// Positions are compared as Vector3.ToString strings, so they match to two decimals.
		Assert.All(spawns, s => Assert.Contains(s.position, points));
		var ticks = spawns.Select(s => s.frame).Distinct().ToList();
		Assert.Equal(3, ticks.Count);
		// Zip pairs each tick with the one before it. For example, ticks at frames 20, 200 and 380
		// give gaps of 180 and 180.
		Assert.All(ticks.Skip(1).Zip(ticks, (next, tick) => next - tick), gap => Assert.InRange(gap, 179, 181));
		var enemies = Find("enemy").transform;

		var far = enemies.GetChild(0).gameObject;
		// An enemy placed this far out is expected to be gone within 0.05 s.
		far.transform.position = new Vector3(0, 0, 28);
		Run("wait 0.05");
		Assert.True(far == null);
	}

	[Fact]
	public void FourShotsKillTheEnemyAhead()
	{
		Challenge();
		// x -3 lies ahead of a gun, unlike x 0 in the next test, which is between the guns.
		var enemy = Spawn("R10", -3, 20);
		for (int i = 0; i < 3; i++) Run("release Firebutton", "wait 0.1");
		// Three shots take lifeValue from 100 to 10, so each shot costs 30, and the fourth shot
		// kills and scores 100.
		Assert.Equal(10, enemy.lifeValue);
		Assert.Contains("GUI label: 100", Run("release Firebutton", "wait 0.1", "show"));
		Assert.Equal("Death", enemy.GetComponent<Animator>().state);
		Assert.NotNull(Find("Smoke_Spider_Missile(Clone)"));
		var body = enemy.transform.GetChild(0).gameObject;
		Run("wait 1.5");
		bool flickered = false;
		// The for's second clause steps the engine after each check, so 45 frames are sampled. Any
		// frame with the body inactive counts as a flicker.
		for (int i = 0; i < 45; i++, Engine.Step()) flickered |= !body.activeSelf;
		Assert.True(flickered);
		Assert.True(enemy == null);
	}

	[Fact]
	public void ShotsOnlyGoStraightAheadOfTheGuns()
	{
		Challenge();
		// x 0 lies between the guns, so all four shots miss and lifeValue stays at its full 100.
		var between = Spawn("R10", 0, 20);
		for (int i = 0; i < 4; i++) Run("release Firebutton", "wait 0.1");
		Assert.Equal(100, between.lifeValue);
	}

	[Theory]
	[InlineData("R03", 30, 36)]
	[InlineData("R02", 30, 33)]
	[InlineData("R03", 90, 96)]
	public void WeaponBoostForFiveSeconds(string type, int weapon, int boosted)
	{
		Challenge();
		// The boost adds to the current weapon, so the weapon is set first. R03 adds 6 (30 to 36,
		// 90 to 96) and R02 adds 3 (30 to 33).
		ARBattleManager.weaponType = weapon;
		Kill(Spawn(type, -3, 20));
		Assert.Equal(boosted, ARBattleManager.weaponType);
		Run("wait 5.1");
		Assert.Equal(weapon, ARBattleManager.weaponType);
	}

	[Fact]
	public void R04ClearsEveryEnemy()
	{
		Challenge();
		Spawn("R10", 3, 20);
		Spawn("R11", -3, 12);
		Kill(Spawn("R04", -3, 20));
		Run("wait 0.05");
		// Zero children means the R04 itself is gone as well as the R10 and R11.
		Assert.Equal(0, Find("enemy").transform.childCount);
		Assert.NotNull(Find("Explosion_004(Clone)"));
	}

	[Theory]
	[InlineData("R01")]
	[InlineData("R06")]
	public void InvincibleForTenSecondsLosesNoLife(string type)
	{
		Challenge();
		Kill(Spawn(type, -3, 20));
		Assert.True(ARBattleManager.playerInvincible);
		// z -1 puts the enemy at the base at once, which would normally cost a life, as GameOver()
		// shows.
		Spawn("R10", 0, -1);
		Run("wait 0.1");
		Assert.Equal(5, ARBattleManager.playerLife);
		Assert.NotNull(Find("life5"));
		// Together with the earlier 0.1 s wait, this passes the ten seconds of invincibility.
		Run("wait 10");
		Assert.False(ARBattleManager.playerInvincible);
	}

	[Fact]
	public void R07FreezesTheOthersForEightSeconds()
	{
		Challenge();
		var others = new[] { Spawn("R10", 3, 20), Spawn("R13", 3, 12) };
		Run("wait 0.05");
		Kill(Spawn("R07", -3, 20));
		Assert.True(PlayState.Frozen_all_state);
		Assert.All(others, e => Assert.Equal(0, e.GetComponent<Animator>().speed));
		Run("wait 8.1");
		Assert.False(PlayState.Frozen_all_state);
		// The last argument compares to three decimal places.
		Assert.All(others, e => Assert.Equal(0.4f, e.GetComponent<Animator>().speed, 3));
	}

	// Five enemies reach the base; returns the one that stood by.
	EnemyManager GameOver()
	{
		Challenge();
		// This kill gives the score of 100 that the game-over panel shows.
		Kill(Spawn("R10", -3, 20));
		var bystander = Spawn("R11", 3, 20);
		// Each pass sends one R12 to the base. For example, the first pass leaves playerLife at 4
		// and removes life5, and the fifth pass reaches 0 and removes life1.
		for (int life = 4; life >= 0; life--)
		{
			Assert.NotNull(Find("life" + (life + 1)));
			Spawn("R12", 0, -1);
			Run("wait 0.05");
			Assert.Equal(life, ARBattleManager.playerLife);
			Assert.Null(Find("life" + (life + 1)));
		}
		return bystander;
	}

	[Fact]
	public void LivesRunOutAndTheGameEnds()
	{
		var bystander = GameOver();
		Assert.True(Xcode.gameOver);
		Assert.True(bystander == null);
		// Child 2 of the panel's first child holds the final score text.
		Assert.Equal("100", Find("GameOver").transform.GetChild(0).GetChild(2).GetComponent<TextMesh>().text);
		Run("wait 0.5");
		Assert.Equal(1, Find("panel").transform.localScale.x, 3);
		Assert.False(Get<EasyJoystick>("Movejoystick").enable);
		Assert.False(Get<EasyButton>("Firebutton").enable);
		Assert.False(Get<EasyButton>("ChangeWeapon").enable);
		Assert.DoesNotContain("GUI label", Run("show"));
		Assert.False(Get<Xcode>("Xcode").IsInvoking("NewEnemy"));
	}

	[Fact]
	public void RetryStartsAgainWithTheLabelBackAfterASecondAndAHalf()
	{
		GameOver();
		// The battery flag is set true again before the retry, unlike Challenge(). That is why
		// enemies appear afterwards.
		Run("send Xcode set_is_game_over_true", "send Xcode set_get_Battery_true", "wait 0.5", "tap BtnRetry", "wait 0.5");
		Assert.Equal("ChallengeMode", Scene);
		Assert.Equal(0, Xcode.Score);
		Assert.Equal(5, ARBattleManager.playerLife);
		Assert.NotNull(Find("life5"));
		// Straight after the retry the score label is hidden, and it comes back one second later,
		// 1.5 s after the tap.
		Assert.DoesNotContain("GUI label", Run("show"));
		Assert.Contains("GUI label: 0", Run("wait 1", "show"));
		Assert.NotEqual(0, Find("enemy").transform.childCount);
	}

	[Fact]
	public void MenuButtonGoesBackToTheMenu()
	{
		GameOver();
		Run("wait 0.5", "tap BtnMenu", "wait 0.5");
		Assert.Equal("Menu", Scene);
		Assert.Equal(0, Xcode.Score);
	}

	[Fact]
	public void EffectsTurnAndPulse()
	{
		Challenge();
		var scan = Find("scanObj").transform;
		float before = scan.eulerAngles.z;
		Run("wait 0.5");
		// Adding 360 before the modulo keeps the turn positive across the wrap. For example, a z
		// of 10 before and 330 after gives 40.
		Assert.Equal(40, (before - scan.eulerAngles.z + 360) % 360, 1);

		Run("scene Menu", "wait 1", "tap ExploreMode");
		var spinner = Find("loading").transform;
		Run("wait 0.05");
		Assert.NotEqual(0, spinner.eulerAngles.z);

		Run("wait 1");
		var marker = Find("marker").transform;
		float low = 1, high = 0;
		// Samples the marker's scale for 90 frames, stepping after each read, to catch both ends
		// of its pulse.
		for (int i = 0; i < 90; i++, Engine.Step())
		{
			low = System.Math.Min(low, marker.localScale.x);
			high = System.Math.Max(high, marker.localScale.x);
		}
		Assert.Equal(0.08f, low, 2);
		Assert.Equal(0.2f, high, 2);

		// A ScreenShot component on a new object is expected to write two numbered captures within
		// one frame.
		var shots = new GameObject("camera").AddComponent<ScreenShot>();
		var log = Run("wait 0.05");
		Assert.Contains("CaptureScreenshot RobotA0.png", log);
		Assert.Contains("CaptureScreenshot RobotA1.png", log);
	}
}
