/*
 * Converts between JSON text and objects with JsonFx, logging and swallowing any exception so
 * callers get a fallback value instead.
 */
using UnityEngine;
using System;


namespace GSP
{
	namespace Internal
	{
		internal class GSPJsonParser
		{
			/// <summary>
			/// Returns default(T), null for dictionaries, on parse failure, so callers must
			/// handle null.
			/// </summary>
			public static T JsonToObject<T>(string json)
			{
				try
				{
					JsonFx.Json.JsonReader reader = new JsonFx.Json.JsonReader();
					return reader.Read<T>(json);
				}
				catch (Exception e)
				{
					GSPDebug.Log("GSPJsonParser::JsonToObject Exception - " + e.ToString());
					return default(T);
				}
			}
			
			/// <summary>
			/// Returns null when JsonFx cannot write obj, so a caller that passes this on sends a
			/// null request string.
			/// </summary>
			public static string ObjectToJson(System.Object obj)
			{
				try
				{
					JsonFx.Json.JsonWriter writer = new JsonFx.Json.JsonWriter();					
					return writer.Write(obj);
				}
				catch (Exception e)
				{
					GSPDebug.Log("GSPJsonParser::ObjectToJson Exception - " + e.ToString());
					return null;
				}
			}
		}
	}
}
