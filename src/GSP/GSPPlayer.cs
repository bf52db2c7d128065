/*
 * Exposes a player's attributes from the GSPObject dictionary: the id under "playerId" and custom
 * properties from the nested "customProperty" dictionary.
 */
using UnityEngine;
using Valrinor.Base;
using System.Collections.Generic;
using GSP.Internal;
using System;


namespace GSP
{
	namespace Base
	{
		public class GSPPlayer : GSPObject
		{
			private const string keyForId = "playerId";
			private const string keyForName = "name";
			private const string keyForAppId = "appId";
			private const string keyForCustomProperty = "customProperty";


			public GSPPlayer(Dictionary<string, System.Object> dic)
				: base(dic)
			{
			}

			public GSPPlayer() {
			}



			public string id {
				get {
					return (string)getAttribute(keyForId);
				}
			}

			/// <summary>
			/// Returns "" when the nested dictionary or the key is missing. It also returns "" when
			/// the value is not a string, because the failed cast is caught.
			/// </summary>
			public virtual string getCustomProperty(string key) 
			{    
				try
				{
					Dictionary<string, object> dicCustomProperty = (Dictionary<string, object>)(getAttribute(keyForCustomProperty));
					if (dicCustomProperty != null && dicCustomProperty.ContainsKey(key))
					{
						return (string)dicCustomProperty[key];
					}
				}
				catch (Exception e)
				{
					GSPDebug.Log("Exception : " + e);
				}
				
				return "";
			}
		}
	}
}
