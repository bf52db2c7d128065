// Plays Unity's part for the SDK: builds a scene with GSPSDKManager, filled as the inspector would
// fill it, and one game script, then runs frames until the script has ended.
using System;
using System.Collections.Generic;
using System.Threading;
using GSP;
using GSP.Base;
using UnityEngine;

public class ExampleGame : MonoBehaviour
{
	public string[] properties = new string[0];
	public bool ended;

	void Start()
	{
		// ended is set only at the end of this callback, so Main keeps running frames until the
		// callback has run.
		GSPSession.checkIn(result =>
		{
			Console.WriteLine("checkIn: " + result);
			GSPLocalPlayer player;
			Console.WriteLine("getLocalPlayer: " + GSPLocalPlayer.getLocalPlayer(out player));
			if (player != null)
			{
				Console.WriteLine("playerId: " + player.id);
				List<string> keys = new List<string>();
				foreach (string property in properties)
				{
					bool isPrivate = property.StartsWith("private:");
					// The "private:" prefix is cut off before splitting, and Split with a count of
					// 2 keeps any later '=' in the value. For example, "private:gold=a=b" gives
					// the private key "gold" with value "a=b", and "nick" alone gives value "".
					string[] keyValue = property.Substring(isPrivate ? "private:".Length : 0).Split('=', 2);
					keys.Add(keyValue[0]);
					Console.WriteLine("setCustomProperty " + keyValue[0] + ": " + player.setCustomProperty(keyValue[0], keyValue.Length > 1 ? keyValue[1] : "", isPrivate));
				}
				// The player is fetched again so the properties can be read back. If this fetch
				// fails, player can be null, which is why ?. is used below.
				Console.WriteLine("getLocalPlayer: " + GSPLocalPlayer.getLocalPlayer(out player));
				foreach (string key in keys)
				{
					Console.WriteLine(key + " = " + player?.getCustomProperty(key));
				}
			}
			Console.WriteLine("country: " + GSPSystem.getCountry());
			Console.WriteLine("sdkVersion: " + GSPSystem.getSDKVersion());
			Console.WriteLine("uninitialize: " + GSPSession.uninitialize());
			ended = true;
		});
	}
}

public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length < 2)
		{
			Console.Error.WriteLine("usage: Example APP_ID APP_SECRET [key=value | private:key=value]...");
			return 2;
		}
		// The manager is created before the game, and RunFrame starts components in creation
		// order, so its Start runs ahead of ExampleGame.Start in the first frame.
		GSPSDKManager manager = new GameObject().AddComponent<GSPSDKManager>();
		manager.appId = args[0];
		manager.appSecret = args[1];
		string level = Environment.GetEnvironmentVariable("GSP_DEBUG_LEVEL");
		if (!string.IsNullOrEmpty(level))
		{
			// A name that is not a GSPDebugLevel member throws.
			manager.debugLevel = Enum.Parse<GSPSystem.GSPDebugLevel>(level);
		}
		ExampleGame game = new GameObject().AddComponent<ExampleGame>();
		game.properties = args[2..];
		while (!game.ended)
		{
			Application.RunFrame();
			Thread.Sleep(10);
		}
		return 0;
	}
}
