/*
 * Runs the tower-defence scene ctr_test and checks the gun's targeting and kills, bullets hitting
 * the plane, the tower losing health as enemies reach it, and the countdown. It also checks which
 * way enemies face in the Defense scene.
 */
using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Tower defence (ctr_test): the gun, its bullets, the tower's health and countdown.
public class TowerTests : Harness
{
	[Theory]
	[InlineData("EnterARBattle")]
	[InlineData("g_omenu")]
	public void MenuOpensTowerDefence(string message)
	{
		Run("key T", "scene Menu", "send Menu " + message, "wait 0.05");
		Assert.Equal("ctr_test", Scene);
	}

	[Fact]
	public void GunShootsTheEnemyInTheTargetZoneDead()
	{
		Run("scene ctr_test");
		var tower = Get<plyer_state>("tower");
		// Within three seconds the gun brings the enemy's blood down through 75 to 0. The tower
		// scores 100 and keeps its full 1000.
		var log = Run("wait 3");
		Assert.Contains("blood_num is75", log);
		Assert.Contains("blood_num is0", log);
		Assert.Null(Find("R09"));
		Assert.Equal(100, tower.score);
		Assert.Equal(1000, tower.blood_num);
		Assert.False(gun_crl.fire_state);
		Assert.NotNull(Find("Explosion_004(Clone)"));
	}

	[Fact]
	public void EnemyLeavingTheTargetZoneStopsTheGun()
	{
		Run("scene ctr_test", "wait 2");
		Assert.True(gun_crl.fire_state);
		// Moving R09 out of the target zone stops the gun within one frame.
		Run("move R09 0 0 30", "wait 0.05");
		Assert.False(gun_crl.fire_state);
	}

	[Fact]
	public void TenEnemiesReachingTheTowerEndTheGame()
	{
		Run("scene ctr_test", "wait 0.05", "move R01 0 0 -6", "wait 0.05");
		var tower = Get<plyer_state>("tower");
		// Each enemy that reaches the tower costs 100, so 1000 becomes 900, and after nine more
		// enemies it is 900 minus 9 × 100, which is 0.
		Assert.Equal(900, tower.blood_num);
		Assert.Null(Find("R01"));
		Assert.True(Get<AudioSource>("enemies").isPlaying);
		var model = Find("R02");
		for (int i = 0; i < 9; i++)
		{
			Assert.Null(Find("gameover"));
			var enemy = (GameObject)Object.Instantiate(model);
			// Each clone gets a parent and one frame before it is placed on the tower.
			enemy.transform.parent = model.transform.parent;
			Run("wait 0.05");
			enemy.transform.position = tower.transform.position;
			Run("wait 0.05");
		}
		Assert.Equal(0, tower.blood_num);
		Run("wait 0.5");
		Assert.Equal(1, Find("gameover").transform.localScale.x, 3);
	}

	[Fact]
	public void CountdownEndsTheGameAndStopsTheGun()
	{
		Run("scene ctr_test", "wait 0.05");
		Assert.Equal("599", Get<TextMesh>("time").text);
		Run("wait 1");
		Assert.Equal("598", Get<TextMesh>("time").text);
		// The countdown shows 599 and then 598 a second later. Setting it to 2 ends the game
		// within two seconds, stopping the gun even though it was forced on.
		Get<plyer_state>("tower").timecount = 2;
		gun_crl.fire_state = true;
		Run("wait 2");
		Assert.NotNull(Find("gameover"));
		Assert.False(gun_crl.fire_state);
	}

	[Fact]
	public void BulletsOnThePlaneLeaveSmoke()
	{
		Run("scene ctr_test");
		// A bullet placed at z 14 is removed within half a second and leaves smoke.
		var bullet = Object.Instantiate(Resources.Load("bullet"), new Vector3(0, 0, 14), Quaternion.identity);
		Run("wait 0.5");
		Assert.True(bullet == null);
		Assert.NotNull(Find("Smoke_Spider_Missile(Clone)"));
	}

	[Fact]
	public void DefenseEnemiesFaceTheLineAndPassThrough()
	{
		Run("scene Defense");
		// Defense has no enemy parent or this object, so both are created for Spawn and the enemy.
		new GameObject("Legs_Transformer_Med 1");
		new GameObject("enemy");
		var enemy = Spawn("R10", 3, 10);
		// For an enemy at (3, 0, 10), atan2(3, 16) is about 10.62 degrees, so it should face about
		// 190.62.
		Assert.Equal(180 + Math.Atan2(3, 16) * 180 / Math.PI, enemy.transform.eulerAngles.y, 2);
		Assert.True(enemy.GetComponent<SphereCollider>().isTrigger);
	}
}
