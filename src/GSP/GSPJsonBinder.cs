/*
 * Sends a JSON request string to the native GSPJsonBinder library and reads back its JSON response
 * in three calls. The request is submitted for a handle, the response length is asked for, and
 * then the text is copied into a buffer of that size. Any failure along the way is caught and
 * answered with a JSON object shaped like a native response, so callers always get a string to
 * parse.
 */
using UnityEngine;
using GSP;
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;


namespace GSP 
{
	namespace Internal
	{
		internal class GSPJsonBinder
		{
			private const string nativeLibName = "GSPJsonBinder";
			
			#region Dll binding functions
			[DllImport(nativeLibName, EntryPoint = "GSPSynchronousRequest", CallingConvention = CallingConvention.Cdecl)]
			private static extern int internal_synchronousRequest(string request);
			
			[DllImport(nativeLibName, EntryPoint = "GSPGetResponseLength", CallingConvention = CallingConvention.Cdecl)]
			private static extern int internal_getResponseLength(int responseHandle);
			
			[DllImport(nativeLibName, EntryPoint = "GSPGetResponse", CallingConvention = CallingConvention.Cdecl)]
			private static extern bool internal_getResponse(int responseHandle, StringBuilder strBuilder, int bufferSize);
			
			#endregion
			
			
			/// <summary>
			/// Never throws; native failures are turned into a JSON response whose result code is
			/// GSP_RESULT_INTERNAL_ERROR, so every caller parses the same shape.
			/// </summary>
			public static string SynchronousRequest(string request)
			{
				GSPDebug.Enter("GSPJsonBinder::SynchronousRequest");
				
				try
				{
					int responseHandle = internal_synchronousRequest(request);
					
					// A handle of 0 means the native call failed; any other value identifies the
					// response used by the next two calls.
					if (responseHandle == 0)
					{
						throw new Exception("internal_synchronousRequest failure");
					}
					
					int responseLength = internal_getResponseLength(responseHandle);
					if (responseLength <= 0)
					{
						throw new Exception("internal_getResponseLength returned 0");
					}

					// The capacity is one more than the reported length, so a length of 42 gives
					// 43, and that capacity is what the native side is told it may fill.
					StringBuilder responseBuffer = new StringBuilder(responseLength + 1);
					if (!internal_getResponse(responseHandle, responseBuffer, responseBuffer.Capacity))
					{
						throw new Exception("internal_getResponse failure");
					}

					GSPDebug.Leave("GSPJsonBinder::SynchronousRequest - " + responseBuffer);
					return responseBuffer.ToString();
				}
				catch (Exception e)
				{
					GSPDebug.Log("Exception : " + e);

					// Builds {"result":{"code":..., "description":...}} so the output of this
					// catch parses the same way as a real native reply.
					Dictionary<string, System.Object> dic = new Dictionary<string, System.Object> { 
						{
							"result", new Dictionary<string, System.Object> {
								{"code", (int)GSPResultCode.GSP_RESULT_INTERNAL_ERROR},
								{"description", e.ToString()}
							}
						}
					};

					GSPDebug.Leave("GSPJsonBinder::SynchronousRequest");					
					return GSPJsonParser.ObjectToJson(dic);
				}
			}
		}
	}
}
