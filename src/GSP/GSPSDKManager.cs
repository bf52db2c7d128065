using UnityEngine;
using Valrinor.Base;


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

	}
}
