using UnityEngine;
using Valrinor.Base;
using GSP.Base;


namespace GSP
{
	public sealed class GSPSDKManager : NZSingletonGO<GSPSDKManager> 
	{
		/// <summary>
		/// Filled in through the Unity inspector; empty by default.
		/// </summary>
		public string appId = "";
		public string appSecret = "";
		public GSPSystem.GSPDebugLevel debugLevel = GSPSystem.GSPDebugLevel.GSP_DEBUG_LEVEL_NONE;

		/// <summary>
		/// Called by Unity once, after the inspector values are in place and before the first
		/// frame: sets the debug level, then initializes the session.
		/// </summary>
		void Start()
		{
			GSPSystem.setDebugLevel(debugLevel);
			GSPSession.initialize(appId, appSecret);
		}
	}
}
