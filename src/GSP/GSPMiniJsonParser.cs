using System.Collections.Generic;
using System;


namespace GSP
{
	namespace Internal
	{
		internal class GSPMiniJsonParser
		{
			public static Dictionary<string, System.Object> GetDictionary(string output)
			{
				try
				{
					// "as" yields null when the JSON top level is not an object, for example an
					// array.
					Dictionary<string, System.Object> dic = MiniJSON.Json.Deserialize(output) as Dictionary<string, System.Object>;
					return dic;				}
				catch (Exception e)
				{
					GSPDebug.Log("GSPMiniJsonParser::GetDicResult Exception - " + e.ToString());
					return null;
				}
			}
		}
	}
}
