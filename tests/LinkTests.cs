/*
 * Checks the app's start: linking a car named ARCore-01 and ignoring others, the mode menu,
 * language-dependent labels, and the About panel's timed show and hide. It also covers Xcode's hex
 * helpers and the device report sent over HTTP once the network is reachable, which is captured by
 * a local TCP listener.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// The car link, the mode menu, the language, the About panel, the hex helpers, the device report.
public class LinkTests : Harness
{
	[Fact]
	public void CarLinkHandshakeLaysOutTheModeButtons()
	{
		var log = Run("car ARCore-01", "wait 3");
		Assert.Contains("BLE subscribe FFE0/FFE4", log);
		Assert.Contains("BLE write ff90/ff93: 05", log);
		Assert.True(Xcode.connected);
		Assert.NotNull(Find("ExploreMode"));
		Assert.NotNull(Find("ChallengeMode"));
		Assert.Null(Find("LoadingText"));
		// No request goes out because Harness sets the network unreachable.
		Assert.DoesNotContain("WWW GET", log);
	}

	[Theory]
	[InlineData("T")]
	[InlineData("Space")]
	public void OtherCarsAreIgnoredAndKeysLayOutTheButtons(string key)
	{
		// A car with another name never links. Either key still lays out the buttons.
		Assert.DoesNotContain("BLE connected", Run("car Toy-01", "wait 3"));
		Assert.Null(Find("ChallengeMode"));
		Run("key " + key, "wait 1");
		Assert.NotNull(Find("ChallengeMode"));
	}

	[Theory]
	[InlineData("ChallengeMode", ARMode.challenge)]
	[InlineData("ExploreMode", ARMode.explore)]
	public void ModeMenuOpensTheTappedMode(string mode, ARMode expected)
	{
		Run("key T", "scene Menu", "wait 1", "tap " + mode);
		// The tap records the mode at once. The scene itself changes only after half a second,
		// with the loading spinner shown meanwhile.
		Assert.Equal(mode, loadingPageAn.batlle_type);
		Assert.Equal(expected, ARBattleManager.mode);
		Assert.Equal("Menu", Scene);
		Assert.NotNull(Find("loading"));
		Run("wait 0.5");
		Assert.Equal(mode, Scene);
	}

	[Theory]
	[InlineData("Chinese", "挑战模式", "     正在搜索AR Core..  ")]
	[InlineData("English", "Challenge Mode", "Searching for AR Core..")]
	public void LanguageSetsTheLabels(string language, string challenge, string searching)
	{
		// The language is set before the Loading scene loads. The labels are read after 1.1 s.
		Run("language " + language, "scene Loading", "wait 1.1");
		var page = Camera.main.GetComponent<loadingPageAn>();
		Assert.Equal(challenge, page.ChanllengeMode.GetComponent<TextMesh>().text);
		Assert.Equal(searching, page.LoadingText.GetComponent<TextMesh>().text);
	}

	[Fact]
	public void AboutPanelShowsThenHidesItself()
	{
		var version = Find("version").transform;
		Run("send AboutUs us_msg", "wait 1");
		// After one second the panel has grown to this scale. The check is to four decimals.
		Assert.Equal(0.5017668f, version.localScale.x, 4);
		Assert.Null(Find("LoadingText"));
		// Five seconds later the panel has shrunk to zero and the waiting screen is back.
		Run("wait 5");
		Assert.Equal(0, version.localScale.x);
		Assert.NotNull(Find("SearchingMode"));
		Assert.NotNull(Find("LoadingText"));
	}

	[Fact]
	public void AboutPanelKeepsTheWaitingTextHiddenWhenLinked()
	{
		// After key T lays out the buttons, a second us_msg closes the panel, and the waiting text
		// stays hidden.
		Run("key T", "wait 1", "send AboutUs us_msg", "wait 1", "send AboutUs us_msg", "wait 1");
		Assert.Equal(0, Find("version").transform.localScale.x);
		Assert.NotNull(Find("EndlessMode"));
		Assert.Null(Find("LoadingText"));
	}

	[Fact]
	public void HexHelpers()
	{
		var xcode = Get<Xcode>("Xcode");
		// 3F800000 is 1.0 as an IEEE 754 single, and -2.5 survives the round trip.
		Assert.Equal("3F800000", xcode.FloatToHex(1f));
		Assert.Equal(1f, xcode.HexToFloat("3F800000"));
		Assert.Equal(-2.5f, xcode.HexToFloat(xcode.FloatToHex(-2.5f)));
		Assert.Equal("", Xcode.ToHexString(null));
		Assert.Equal("AE00CF", Xcode.ToHexString(new byte[] { 0xAE, 0x00, 0xCF }));
		Assert.Throws<FormatException>(() => xcode.HexToFloat("XYZ"));
	}

	[Fact]
	public void DeviceReportGoesOutWhenTheNetworkIsReachable()
	{
		// Through a proxy on this machine, which answers 404: the error is ignored.
		var proxy = new TcpListener(IPAddress.Loopback, 0);
		proxy.Start();
		var requests = new ConcurrentQueue<string>();
		Task.Run(() =>
		{
			try
			{
				while (true)
				{
					using var client = proxy.AcceptTcpClient();
					var stream = client.GetStream();
					// Only the request line is kept, which is enough to check the URL.
					requests.Enqueue(new StreamReader(stream).ReadLine());
					stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"));
				}
			}
			catch (SocketException) { }
		});
		var previous = HttpClient.DefaultProxy;
		// DefaultProxy is process-wide, so the previous value is restored in the finally block.
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)proxy.LocalEndpoint).Port);
		try
		{
			Assert.Contains("WWW GET", Run("network ReachableViaLocalAreaNetwork", "car ARCore-01", "wait 1"));
			// The request runs on another thread. The loop polls up to 50 times, about five
			// seconds, for the routine to finish, stepping the engine each time.
			for (int i = 0; i < 50 && Engine.routines.Count > 0; i++) { Thread.Sleep(100); Run("wait 0.1"); }
			Assert.Empty(Engine.routines);
			// Through a proxy the request line carries the full URL.
			Assert.Contains("GET http://www.device-registry.example/?m=Arcore&a=w_ble_mac&mac=00:1A:7D:00:00:00 HTTP/1.1", requests);
		}
		finally
		{
			HttpClient.DefaultProxy = previous;
			proxy.Stop();
		}
	}
}
