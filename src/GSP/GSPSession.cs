/*
 * Starts, ends and checks in the SDK session with the native layer. Each call builds a request
 * with its "uri" and sends it through GSPJsonBinder, and the reply's "result" becomes a GSPResult.
 * A JsonFx reply without "result" is parsed again with MiniJSON. Any exception, including one from
 * a null parse, becomes GSP_RESULT_INTERNAL_ERROR carrying the exception text. checkIn also has a
 * callback form that runs the synchronous one through NZAsyncManager.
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
		public sealed class GSPSession
		{
			public static GSPResult initialize(string appId, string appSecret)
			{
				GSPDebug.Enter("GSPSession::initialize");
				
				// Along with appId and appSecret, resPath passes Unity's
				// Application.persistentDataPath to the native side.
				Dictionary<string, System.Object> dic = new Dictionary<string, System.Object> {
					{"uri", "GSP://initialize"},
					{"params", new Dictionary<string, System.Object> {{"appId", appId}, {"appSecret", appSecret}, {"resPath", Application.persistentDataPath}}}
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
					
					// dicResponse["result"] must be a dictionary; any other type fails the cast
					// and is reported as an internal error.
					result = new GSPResult((Dictionary<string, System.Object>)dicResponse["result"]);
				}
				catch (Exception e)
				{
					GSPDebug.Log("Exception : " + e);
					result = new GSPResult(GSPResultCode.GSP_RESULT_INTERNAL_ERROR, e.ToString());
				}
				
				GSPDebug.Leave("GSPSession::initialize - " + result);
				return result;
			}
			
			public static GSPResult uninitialize() 
			{
				GSPDebug.Enter("GSPSession::uninitialize");
				
				// uninitialize sends only the uri, with no params.
				Dictionary<string, System.Object> dic = new Dictionary<string, System.Object> {{"uri", "GSP://uninitialize"}};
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

					result = new GSPResult((Dictionary<string, System.Object>)dicResponse["result"]);
				}
				catch (Exception e)
				{
					GSPDebug.Log("Exception : " + e);
					result = new GSPResult(GSPResultCode.GSP_RESULT_INTERNAL_ERROR, e.ToString());
				}
				
				GSPDebug.Leave("GSPSession::uninitialize - " + result);
				return result;
			}

			public static GSPResult checkIn() 
			{
				GSPDebug.Enter("GSPSession::checkIn");
				
				Dictionary<string, System.Object> dic = new Dictionary<string, System.Object> {{"uri", "GSP://session.checkIn"}};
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

					result = new GSPResult((Dictionary<string, System.Object>)dicResponse["result"]);
				}
				catch (Exception e)
				{
					GSPDebug.Log("Exception : " + e);
					result = new GSPResult(GSPResultCode.GSP_RESULT_INTERNAL_ERROR, e.ToString());
				}
				
				GSPDebug.Leave("GSPSession::checkIn - " + result);
				return result;
			}
			
			public static void checkIn(Action<GSPResult> action) 
			{
				GSPDebug.Enter("GSPSession::checkIn<async>");
				
				// The result of the synchronous checkIn is captured and handed to action through
				// QueueOnMainThread. A null action throws NullReferenceException when the queued
				// callback runs.
				NZSingletonGO<NZAsyncManager>.Instance.RunAsync (()=> 
				                                                 {
					// Request
					GSPResult result = checkIn();
					
					// Callback
					NZSingletonGO<NZAsyncManager>.Instance.QueueOnMainThread(()=> 
					                                                         {
						GSPDebug.Callback("GSPSession::checkIn<async> - " + result);
						action(result);
					}
					                                                         );
					
				}
				                                                 );
				
				// Leave is logged once the work is handed to RunAsync; the caller receives the
				// result only through action.
				GSPDebug.Leave("GSPSession::checkIn<async>");
			}
		}
	}
}
