/*
 * Represents the signed-in player and sends its requests to the native layer. Each request is a
 * dictionary with a "uri" and optional "params", serialized and sent through GSPJsonBinder, and
 * the reply is parsed into a GSPResult plus any payload. Instances are only created in this class:
 * getLocalPlayer builds one from the reply's "localPlayer" object, or an empty one on error.
 * Custom property reads check the private set first, and setting a property sends the whole stored
 * dictionary.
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
		public sealed class GSPLocalPlayer : GSPPlayer
		{
			private const string keyForPrivateProperty = "privateProperty";

			private GSPLocalPlayer()
				: base()
			{
			}

			private GSPLocalPlayer(Dictionary<string, System.Object> dic)
				: base(dic)
			{
			}


			public static GSPResult getLocalPlayer(out GSPLocalPlayer localPlayer)
			{
				GSPDebug.Enter("GSPLocalPlayer::getLocalPlayer");
				
				Dictionary<string, System.Object> dic = new Dictionary<string, System.Object> {
					{"uri", "GSP://localPlayer.getLocalPlayer"}
				};
				string stringResponse = GSPJsonBinder.SynchronousRequest(GSPJsonParser.ObjectToJson(dic));
				Dictionary<string, System.Object> dicResponse = GSPJsonParser.JsonToObject<Dictionary<string, System.Object>>(stringResponse);
				GSPResult result = null;
				localPlayer = null;
				
				try
				{
					// When JsonFx's dictionary lacks "result", the same text is parsed again with
					// MiniJSON. A null dictionary from either parser throws here or on the next
					// lookup and ends in the catch.
					if (!dicResponse.ContainsKey("result"))
					{
						dicResponse.Clear();
						dicResponse = GSPMiniJsonParser.GetDictionary(stringResponse);
					}

					result = new GSPResult((Dictionary<string, System.Object>)dicResponse["result"]);

					// A failed result leaves localPlayer null, while the catch below hands back an
					// empty player. A null player therefore does not by itself signal failure, and
					// an error can still come with a non-null player.
					if (result.isSuccess() && dicResponse.ContainsKey("localPlayer"))
					{
						localPlayer = new GSPLocalPlayer((Dictionary<string, System.Object>)dicResponse["localPlayer"]);
					}
				}
				catch (Exception e)
				{
					GSPDebug.Log("Exception : " + e);
					result = new GSPResult(GSPResultCode.GSP_RESULT_INTERNAL_ERROR, e.ToString());
					localPlayer = new GSPLocalPlayer();
				}
				
				GSPDebug.Leave("GSPLocalPlayer::getLocalPlayer - " + result);
				return result;
			}

			public override string getCustomProperty(string key) 
			{    
				try
				{
					// Private properties stored under "privateProperty" take precedence over
					// public ones with the same key, and a missing private entry falls through to
					// the base lookup. A non-string value throws, is logged, and gives "".
					Dictionary<string, object> dicCustomProperty = (Dictionary<string, object>)(getAttribute(keyForPrivateProperty));
					if (dicCustomProperty != null && dicCustomProperty.ContainsKey(key))
					{
						return (string)dicCustomProperty[key];
					}

					return base.getCustomProperty(key);
				}
				catch (Exception e)
				{
					GSPDebug.Log("Exception : " + e);
				}

				return "";
			}
			
			public GSPResult setCustomProperty(string key, string property, bool isPrivate)
			{
				GSPDebug.Enter("GSPLocalPlayer::setCustomProperty");
				
				// m_dic is only read and sent as it is. This object's stored properties are not
				// updated from the reply, so its getCustomProperty keeps returning the old values.
				Dictionary<string, System.Object> dic = new Dictionary<string, System.Object> {
					{"uri", "GSP://localPlayer.setCustomProperty"},
					{"params", new Dictionary<string, System.Object> {{"localPlayer", m_dic}, {"key", key}, {"property", property}, {"isPrivate", isPrivate}}}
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

					result = new GSPResult((Dictionary<string, System.Object>)dicResponse["result"]);
				}
				catch (Exception e)
				{
					GSPDebug.Log("Exception : " + e);
					result = new GSPResult(GSPResultCode.GSP_RESULT_INTERNAL_ERROR, e.ToString());
				}
				
				GSPDebug.Leave("GSPLocalPlayer::setCustomProperty - " + result);
				return result;
			}
			
			public void setCustomProperty(string key, string property, bool isPrivate, Action<GSPResult> action)
			{
				GSPDebug.Enter("GSPLocalPlayer::setCustomProperty<async>");
				
				// The synchronous overload runs inside RunAsync, and its result is handed to
				// action through QueueOnMainThread. This method returns nothing and logs Leave
				// once the work is handed off.
				NZSingletonGO<NZAsyncManager>.Instance.RunAsync (()=> 
				                                                 {
					// Request
					GSPResult result = setCustomProperty(key, property, isPrivate);
					
					// Callback
					NZSingletonGO<NZAsyncManager>.Instance.QueueOnMainThread(()=> 
					                                                         {
						GSPDebug.Callback("GSPLocalPlayer::setCustomProperty<async> - " + result);
						action(result);
					}
					                                                         );
					
				}
				                                                 );
				
				GSPDebug.Leave("GSPLocalPlayer::setCustomProperty<async>");
			}
		}
	}
}
