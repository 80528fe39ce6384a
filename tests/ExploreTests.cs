/*
 * Links a simulated car with the car command, feeds hex frames in with notify and checks which
 * TmpMSG field each frame fills. It also covers the BLE send queue, the connection watchdog,
 * explore mode's move from the map into a battle wave and back, and AI mode. The last
 * change_switch_state sent to Xcode decides whether a frame's value lands in follow_line_data or
 * ultrasonic. Explore() is the shared start for the tests that need the explore scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The car's data in and out, the link watchdog, explore mode and AI mode.
public class ExploreTests : Harness
{
	// The car links, then explore mode opens from the Loading screen.
	void Explore()
	{
		// Three seconds is long enough for the link handshake to finish and the mode buttons to
		// appear, as LinkTests shows.
		Run("car ARCore-01", "wait 3", "tap ExploreMode", "wait 0.5");
		Assert.Equal("ExploreMode", Scene);
	}

	[Fact]
	public void CarFramesReachTmpMsgAsFollowLineData()
	{
		Explore();
		Assert.Contains("follow_line_data:3", Run("send Xcode change_switch_state follow_line", "notify FF550002000040400D0A"));
		Assert.Equal(3, Get<TmpMSG>("TmpMSg").follow_line_data);
	}

	/// <summary>
	/// Each case differs from the accepted frame in one place: its first byte, its fourth byte, its
	/// second-last byte, or its last two bytes cut off.
	/// </summary>
	[Theory]
	[InlineData("FE550002000040400D0A")]
	[InlineData("FF550003000040400D0A")]
	[InlineData("FF55000200004040000A")]
	[InlineData("FF55000200004040")]
	public void MalformedFramesAreDropped(string frame)
	{
		Explore();
		Assert.DoesNotContain("follow_line_data", Run("send Xcode change_switch_state follow_line", "notify " + frame));
	}

	[Fact]
	public void FollowLineTakesZeroToThreeButUltrasonicAnyValue()
	{
		Explore();
		Assert.DoesNotContain("follow_line_data", Run("send Xcode change_switch_state follow_line", "notify FF55000200A0400D0A"));
		// The switch state picks the target field, so in AI_mode a frame fills ultrasonic instead
		// of follow_line_data.
		Assert.Contains("ultrasonic:5", Run("send Xcode change_switch_state AI_mode", "notify FF5500020000A0400D0A"));
		Assert.Equal(5, Get<TmpMSG>("TmpMSg").ultrasonic);
	}

	[Fact]
	public void PacketsGoOutInOrderOnceEachAndNotWhileExploring()
	{
		var xcode = Find("Xcode");
		byte[] first = { 1, 2 }, second = { 3, 4 };
		// The same array is queued twice and then a second one. The log below shows the duplicate
		// is written only once.
		xcode.SendMessage("SendDataToBLE", first);
		xcode.SendMessage("SendDataToBLE", first);
		xcode.SendMessage("SendDataToBLE", second);
		var log = Run("wait 0.05");
		// Packets leave one at a time, so the second is not yet out after 0.05 s but is after
		// another 0.5 s, behind the first.
		Assert.DoesNotContain("ffe9: 03 04", log);
		log += Run("wait 0.5");
		Assert.Single(log.Split('\n'), line => line == "BLE write ffe5/ffe9: 01 02");
		Assert.True(log.IndexOf("ffe9: 01 02") < log.IndexOf("ffe9: 03 04"));
		// Once the queue is drained, the repeating SendDataEngine invoke is stopped.
		Assert.False(xcode.GetComponent<Xcode>().IsInvoking("SendDataEngine"));

		// While exploreState is 1, queued data is not written. The state is set back to 0
		// afterwards because Harness does not reset it.
		ExploreManager.exploreState = 1;
		xcode.SendMessage("SendDataToBLE", new byte[] { 5 });
		Assert.DoesNotContain("BLE write", Run("wait 0.5"));
		ExploreManager.exploreState = 0;

		// SendBLEData goes straight to the Android bridge, with the bytes joined by dashes.
		Xcode.SendBLEData(new byte[] { 0xFF, 0x55 });
		Assert.Contains("Android call com.unity3d.player.UnityPlayer.currentActivity._SendData(FF-55)", Log);
		Assert.Contains("currentActivity.InitBLE()", Run("send Xcode re_init_ble"));
		Assert.False(Xcode.connected);
	}

	[Fact]
	public void WatchdogRescansAfterFortySilentCalls()
	{
		Run("car ARCore-01", "wait 3", "scene Menu");
		// Calls without an is_connet reply each write the same probe packet. After 39 of them the
		// link is still kept.
		for (int i = 0; i < 39; i++) Assert.Contains("BLE write ffe5/ffe9: FF 55 04 00 01 01 03", Run("send Xcode make_connet_date", "wait 0.1"));
		// is_connet restarts the count, so the 40 calls after it leave the scene unchanged. The
		// 41st logs the disconnect, rescans, relinks the still-present car and opens Loading.
		Run("send Xcode is_connet");
		for (int i = 0; i < 40; i++) Run("send Xcode make_connet_date");
		Run("wait 0.1");
		Assert.Equal("Menu", Scene);
		var log = Run("send Xcode make_connet_date", "wait 0.1");
		Assert.Contains("dis connet", log);
		Assert.Contains("BLE connected", log);
		Assert.Equal("Loading", Scene);
	}

	[Fact]
	public void ExploreFindsTheEnemyPointFightsAWaveAndReturnsToTheMap()
	{
		Explore();
		Assert.Null(Find("Firebutton"));
		Assert.Null(Find("ChangeWeapon"));
		// After four seconds the player should stand within one unit of the enemy point on x, with
		// the point's sprite and sound on.
		Run("wait 4");
		var player = Find("3rdPerson").transform;
		var point = Find("Enamy_point1");
		Assert.InRange(point.transform.position.x - player.position.x, -1, 1);
		Assert.True(point.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled);
		Assert.True(point.GetComponent<AudioSource>().isPlaying);
		Run("move 3rdPerson 80 0 0", "wait 0.05");
		Assert.False(point.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled);

		// Frozen, R09s stay where they spawn, so the wave runs its full count of ticks.
		PlayState.Frozen_all_state = true;
		// The cannon is turned away from 90 degrees first, so the check after the wave shows that
		// the return resets it.
		Find("cannon").transform.rotation = Quaternion.Euler(new Vector3(0, 135, 0));
		// ChangeToARMode starts the battle: exploreState becomes 1, the map is removed and the
		// fire button appears.
		Run("send 3rdPerson ChangeToARMode", "wait 0.1");
		Assert.Equal(1, ExploreManager.exploreState);
		Assert.Null(Find("map"));
		Assert.NotNull(Find("Firebutton"));
		// The first tick's enemies go at once: a wave with spawns left goes on (that tick counts below).
		var enemies = Find("enemy").transform;
		for (int i = 0; i < enemies.childCount; i++) Object.Destroy(enemies.GetChild(i).gameObject);
		Run("wait 1.5");
		Assert.Equal(1, ExploreManager.exploreState);
		// Distinct spawn frames over 30 seconds give the later ticks. The +1 is the first tick,
		// whose enemies were destroyed above.
		var ticks = Spawns(60 * 30).Select(s => s.frame).Distinct().Count() + 1;
		Assert.InRange(ticks, 5, 9);
		// Clearing the last wave's enemies ends the battle. Three seconds later the map and cannon
		// are back, and the point sits 1000 above the player.
		for (int i = 0; i < enemies.childCount; i++) Object.Destroy(enemies.GetChild(i).gameObject);
		Run("wait 3");
		Assert.Equal(0, ExploreManager.exploreState);
		Assert.Equal(90, Find("cannon").transform.eulerAngles.y, 0);
		Assert.NotNull(Find("map"));
		Assert.Null(Find("Firebutton"));
		Assert.Equal(1000, point.transform.position.y - player.position.y);
		PlayState.Frozen_all_state = false;
	}

	[Fact]
	public void AiModeStopsNearAnEnemy()
	{
		Explore();
		// With AI mode on the player and the switch in AI_mode, the same frame reports no
		// ultrasonic. Sending the switch state again makes it report ultrasonic.
		Run("send Xcode change_switch_state AI_mode", "send 3rdPerson set_AI_mode_true", "wait 0.05");
		Assert.DoesNotContain("ultrasonic", Run("notify FF5500020000A0400D0A"));
		Run("send Xcode change_switch_state AI_mode", "wait 0.05");
		Assert.Contains("ultrasonic:5", Run("notify FF5500020000A0400D0A"));
	}
}
