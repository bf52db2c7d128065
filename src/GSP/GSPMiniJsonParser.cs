/*
 * Parses JSON with MiniJSON, returning null when parsing throws or when the top-level value is not
 * an object.
 */
using System.Collections.Generic;
using System;


namespace GSP
{
	namespace Internal
	{
		internal class GSPMiniJsonParser
		{
			public static Dictionary<string, System.Object> GetDictionary(string json)
			{
				try
				{
					return MiniJSON.Json.Deserialize(json) as Dictionary<string, System.Object>;
				}
				catch (Exception e)
				{
					GSPDebug.Log("GSPMiniJsonParser::GetDictionary Exception - " + e.ToString());
					return null;
				}
			}
		}
	}
}
