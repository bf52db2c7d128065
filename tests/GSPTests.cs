/*
 * Checks the GSP SDK through its public calls, judging results by their result codes and, for
 * logging, by what reaches Console.Out. Calls that take a callback are followed by RunFramesUntil,
 * which plays engine frames on the test thread until the callback has stored its result, so a test
 * can also check which thread the callback ran on. CheckedInPlayer runs initialize, checkIn and
 * getLocalPlayer in the order that later player calls need. Tests that depend on a session call
 * initialize or uninitialize themselves, because the SDK's state is shared across the process.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using GSP;
using GSP.Base;
using UnityEngine;
using Valrinor.Base;
using Xunit;


/// <summary>
/// The native side keeps one state per process, so all tests stay in this class and run one at a
/// time. The thread that runs a test plays the engine's frames and is its main thread.
/// </summary>
public class GSPTests
{
	/// <summary>
	/// Environment.SetEnvironmentVariable does not reach the native environment on Unix, so LC_ALL
	/// is set through libc for the native side to read. The last argument, 1, replaces any existing
	/// value.
	/// </summary>
	[DllImport("libc")]
	private static extern int setenv(string name, string value, int overwrite);

	/// <summary>
	/// Each step is asserted, so a test using this fails at the first refused call rather than
	/// later with a null player.
	/// </summary>
	private static GSPLocalPlayer CheckedInPlayer(string appId)
	{
		Assert.True(GSPSession.initialize(appId, "secret").isSuccess());
		Assert.True(GSPSession.checkIn().isSuccess());
		GSPLocalPlayer player;
		Assert.True(GSPLocalPlayer.getLocalPlayer(out player).isSuccess());
		return player;
	}

	private static void RunFramesUntil(Func<bool> done)
	{
		// done is checked before each frame, so no frame runs if it already holds. After 500
		// frames, each followed by a 10 ms sleep, the test fails.
		for (int frame = 0; !done(); ++frame)
		{
			Assert.True(frame < 500, "no callback after 500 frames");
			Application.RunFrame();
			Thread.Sleep(10);
		}
	}

	[Fact]
	public void InitializeAndUninitialize()
	{
		Assert.Equal(GSPResultCode.GSP_RESULT_INVALID_ARGUMENT, GSPSession.initialize("app", "").code);
		Assert.True(GSPSession.initialize("app", "secret").isSuccess());
		Assert.True(GSPSession.uninitialize().isSuccess());
		Assert.Equal(GSPResultCode.GSP_RESULT_NOT_INITIALIZED, GSPSession.uninitialize().code);
		Assert.Equal(GSPResultCode.GSP_RESULT_NOT_INITIALIZED, GSPSession.checkIn().code);
	}

	[Fact]
	public void GetLocalPlayerNeedsCheckIn()
	{
		GSPSession.initialize("app", "secret");
		GSPLocalPlayer player;
		Assert.Equal(GSPResultCode.GSP_RESULT_NOT_CHECKED_IN, GSPLocalPlayer.getLocalPlayer(out player).code);
		Assert.Null(player);

		Assert.True(GSPSession.checkIn().isSuccess());
		Assert.True(GSPLocalPlayer.getLocalPlayer(out player).isSuccess());
		// The id is the app id joined to the user name by a colon: "app:" followed by
		// Environment.UserName.
		Assert.Equal("app:" + Environment.UserName, player.id);
	}

	[Fact]
	public void CheckInCallbackArrivesOnTheFrameThread()
	{
		GSPSession.initialize("app", "secret");
		GSPResult result = null;
		int callbackThread = 0;
		GSPSession.checkIn(r => { result = r; callbackThread = Environment.CurrentManagedThreadId; });
		RunFramesUntil(() => result != null);

		Assert.True(result.isSuccess());
		// The test thread is the one running frames, so equal ids show the callback ran during a
		// frame and not on a worker thread.
		Assert.Equal(Environment.CurrentManagedThreadId, callbackThread);
	}

	[Fact]
	public void CustomPropertiesAreReadBack()
	{
		GSPLocalPlayer player = CheckedInPlayer("app");
		Assert.True(player.setCustomProperty("level", "7", false).isSuccess());
		Assert.True(player.setCustomProperty("nick", "hero", false).isSuccess());
		// Setting "level" again, now private, replaces the public "7". The read below gets the
		// newer value with its quotes and non-ASCII text intact.
		Assert.True(player.setCustomProperty("level", "비밀 \"7\"", true).isSuccess());
		Assert.Equal(GSPResultCode.GSP_RESULT_INVALID_ARGUMENT, player.setCustomProperty("", "x", false).code);

		GSPLocalPlayer.getLocalPlayer(out player);
		Assert.Equal("비밀 \"7\"", player.getCustomProperty("level"));
		Assert.Equal("hero", player.getCustomProperty("nick"));
		Assert.Equal("", player.getCustomProperty("missing"));
	}

	[Fact]
	public void CustomPropertyCallbackArrivesOnTheFrameThread()
	{
		GSPLocalPlayer player = CheckedInPlayer("app");
		GSPResult result = null;
		int callbackThread = 0;
		player.setCustomProperty("gold", "100", true, r => { result = r; callbackThread = Environment.CurrentManagedThreadId; });
		RunFramesUntil(() => result != null);

		Assert.True(result.isSuccess());
		Assert.Equal(Environment.CurrentManagedThreadId, callbackThread);
		GSPLocalPlayer.getLocalPlayer(out player);
		Assert.Equal("100", player.getCustomProperty("gold"));
	}

	[Fact]
	public void PlayerOfAnEarlierAppIsRefused()
	{
		GSPLocalPlayer earlier = CheckedInPlayer("first");
		CheckedInPlayer("second");
		// After a second initialize under another app id, the player object from the first is
		// refused with INVALID_UID.
		Assert.Equal(GSPResultCode.GSP_RESULT_INVALID_UID, earlier.setCustomProperty("gold", "100", false).code);
	}

	[Fact]
	public void SetDebugLevel()
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			GSPSystem.setDebugLevel(GSPSystem.GSPDebugLevel.GSP_DEBUG_LEVEL_DEBUG);
			Assert.Equal(NZDebug.LogLevel.DEBUG, NZDebug.logLevel);
			GSPSystem.setDebugLevel(GSPSystem.GSPDebugLevel.GSP_DEBUG_LEVEL_ERROR);
			Assert.Equal(NZDebug.LogLevel.ERROR, NZDebug.logLevel);
			// Switching to DEBUG and then to ERROR logged nothing, while switching to VERBOSE
			// below logs a line tagged [VERBOSE].
			Assert.Equal("", output.ToString());

			GSPSystem.setDebugLevel(GSPSystem.GSPDebugLevel.GSP_DEBUG_LEVEL_VERBOSE);
			Assert.Equal(NZDebug.LogLevel.VERBOSE, NZDebug.logLevel);
			Assert.Contains("[VERBOSE]", output.ToString());

			// 2 is no GSPDebugLevel: the native side refuses it and the level stays.
			GSPSystem.setDebugLevel((GSPSystem.GSPDebugLevel)2);
			Assert.Contains("GSP_RESULT_INVALID_ARGUMENT", output.ToString());
			Assert.Equal(NZDebug.LogLevel.VERBOSE, NZDebug.logLevel);

			GSPSystem.setDebugLevel(GSPSystem.GSPDebugLevel.GSP_DEBUG_LEVEL_NONE);
			Assert.Equal(NZDebug.LogLevel.NONE, NZDebug.logLevel);
			int written = output.ToString().Length;
			GSPSystem.getSDKVersion();
			Assert.Equal(written, output.ToString().Length);
		}
		finally
		{
			Console.SetOut(console);
		}
	}

	[Fact]
	public void CountryComesFromTheLocale()
	{
		setenv("LC_ALL", "ko_KR.UTF-8", 1);
		Assert.Equal("KR", GSPSystem.getCountry());
		setenv("LC_ALL", "C", 1);
		Assert.Null(GSPSystem.getCountry());
		Assert.False(string.IsNullOrEmpty(GSPSystem.getSDKVersion()));
	}

	[Fact]
	public void SDKManagerInitializesOnItsFirstFrame()
	{
		// Any session left by an earlier test is ended first. The result is ignored because there
		// may be no session to end.
		GSPSession.uninitialize();
		GSPSDKManager manager = new GameObject().AddComponent<GSPSDKManager>();
		manager.appId = "app";
		manager.appSecret = "secret";
		manager.debugLevel = GSPSystem.GSPDebugLevel.GSP_DEBUG_LEVEL_ERROR;
		// One frame runs the manager's Start, which applies debugLevel and initializes the SDK, so
		// checkIn then succeeds without an explicit initialize.
		Application.RunFrame();
		Assert.Equal(NZDebug.LogLevel.ERROR, NZDebug.logLevel);
		Assert.True(GSPSession.checkIn().isSuccess());

		GSPSession.uninitialize();
		manager = new GameObject().AddComponent<GSPSDKManager>();
		manager.appSecret = "secret";
		Application.RunFrame();
		Assert.Equal(GSPResultCode.GSP_RESULT_NOT_INITIALIZED, GSPSession.checkIn().code);

		// Unity sends OnDestroy when a scene unloads: the singleton is still found after it.
		typeof(NZSingletonGO<GSPSDKManager>).GetMethod("OnDestroy", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(manager, null);
		Assert.NotNull(GSPSDKManager.Instance);
	}
}
