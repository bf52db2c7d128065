/*
 * Holds the SDK-wide debug level enum and system queries to the native layer. setDebugLevel
 * applies the level to the managed logger first, then sends it to the native side as an integer.
 * getCountry and getSDKVersion each ask for one string. Every request follows the same path:
 * serialize, send through GSPJsonBinder, then parse with JsonFx, falling back to MiniJSON when
 * "result" is missing.
 */
using UnityEngine;
using Valrinor.Base;
using System.Collections.Generic;
using GSP.Internal;
using System;


namespace GSP
{
	public sealed class GSPSystem
	{
		/// <summary>
		/// These integer values travel in the native request, so changing them changes what is
		/// sent; no member has the value 2.
		/// </summary>
		public enum GSPDebugLevel
		{
			GSP_DEBUG_LEVEL_VERBOSE = 0,
			GSP_DEBUG_LEVEL_DEBUG 	= 1,
			GSP_DEBUG_LEVEL_ERROR 	= 3,
			GSP_DEBUG_LEVEL_NONE 	= 4,
		};
		
		public static void setDebugLevel(GSPDebugLevel level)
		{
			GSPDebug.Enter("GSPSystem::setDebugLevel");
			// Set before the request, so the logging done while it runs already uses the new
			// NZDebug level.
			GSPDebug.debugLevel = level;	
			
			Dictionary<string, System.Object> dic = new Dictionary<string, System.Object> {
				{"uri", "GSP://system.setDebugLevel"},
				{"params", new Dictionary<string, System.Object> {{"level", (int)level}}}
			};
			
			string stringResponse = GSPJsonBinder.SynchronousRequest(GSPJsonParser.ObjectToJson(dic));
			Dictionary<string, System.Object> dicResponse = GSPJsonParser.JsonToObject<Dictionary<string, System.Object>>(stringResponse);
			GSPResult result = null;
			
			try
			{
				if (!dicResponse.ContainsKey("result"))
				{
					dicResponse.Clear();
					dicResponse = GSPMiniJsonParser.GetDictionary(stringResponse);
				}

				// This result is only written to the Leave log, and callers get no success or
				// failure value back.
				result = new GSPResult((Dictionary<string, System.Object>)dicResponse["result"]);
			}
			catch (Exception e)
			{
				GSPDebug.Log("Exception : " + e);
				result = new GSPResult(GSPResultCode.GSP_RESULT_INTERNAL_ERROR, e.ToString());
				
			}
			
			GSPDebug.Leave("GSPSystem::setDebugLevel - " + result);
		}
		
		public static string getCountry()
		{
			GSPDebug.Enter("GSPSystem::getCountry");
			
			Dictionary<string, System.Object> dic = new Dictionary<string, System.Object> {{"uri", "GSP://system.getCountry"}};
			string stringResponse = GSPJsonBinder.SynchronousRequest(GSPJsonParser.ObjectToJson(dic));
			Dictionary<string, System.Object> dicResponse = GSPJsonParser.JsonToObject<Dictionary<string, System.Object>>(stringResponse);
			GSPResult result = null;
			string country = null;
			
			try
			{
				if (!dicResponse.ContainsKey("result"))
				{
					dicResponse.Clear();
					dicResponse = GSPMiniJsonParser.GetDictionary(stringResponse);
				}

				result = new GSPResult((Dictionary<string, System.Object>)dicResponse["result"]);
				// Returns null when the result is not success or has no "country", and "" when an
				// exception is caught, so callers can see two different empty values.
				if (result.isSuccess() && dicResponse.ContainsKey("country")) {
					country = (string)dicResponse["country"];
				}
			}
			catch (Exception e)
			{
				GSPDebug.Log("Exception : " + e);
				result = new GSPResult(GSPResultCode.GSP_RESULT_INTERNAL_ERROR, e.ToString());
				country = "";
			}
			
			GSPDebug.Leave("GSPSystem::getCountry - " + result + ", " + country);
			return country;
		}
		
		public static string getSDKVersion()
		{
			GSPDebug.Enter("GSPSystem::getSDKVersion");
			
			Dictionary<string, System.Object> dic = new Dictionary<string, System.Object> {{"uri", "GSP://system.getSDKVersion"}};
			string stringResponse = GSPJsonBinder.SynchronousRequest(GSPJsonParser.ObjectToJson(dic));
			Dictionary<string, System.Object> dicResponse = GSPJsonParser.JsonToObject<Dictionary<string, System.Object>>(stringResponse);
			GSPResult result = null;
			string sdkVersion = null;
			
			try
			{
				if (!dicResponse.ContainsKey("result"))
				{
					dicResponse.Clear();
					dicResponse = GSPMiniJsonParser.GetDictionary(stringResponse);
				}

				result = new GSPResult((Dictionary<string, System.Object>)dicResponse["result"]);
				// Same rule for sdkVersion: null on a failed result or a missing key, "" after an
				// exception.
				if (result.isSuccess() && dicResponse.ContainsKey("sdkVersion")) {
					sdkVersion = (string)dicResponse["sdkVersion"];
				}
			}
			catch (Exception e)
			{
				GSPDebug.Log("Exception : " + e);
				result = new GSPResult(GSPResultCode.GSP_RESULT_INTERNAL_ERROR, e.ToString());
				sdkVersion = "";
			}
			
			GSPDebug.Leave("GSPSystem::getSDKVersion - " + result + ", " + sdkVersion);
			return sdkVersion;
		}
	}
}
