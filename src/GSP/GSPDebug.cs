/*
 * Wraps NZDebug as the SDK's internal logger. Enter, Leave, Callback and Log each forward to it,
 * with Log going to the verbose channel, and setting debugLevel also sets NZDebug's log level.
 */
using UnityEngine;
using Valrinor.Base;


namespace GSP
{
	namespace Internal
	{
		internal class GSPDebug
		{
			private static GSP.GSPSystem.GSPDebugLevel _debugLevel;
			public static GSPSystem.GSPDebugLevel debugLevel
			{
				get
				{
					return _debugLevel;
				}
				set
				{
					_debugLevel = value;
					
					switch (debugLevel) {
					case GSPSystem.GSPDebugLevel.GSP_DEBUG_LEVEL_NONE:
						NZDebug.logLevel = NZDebug.LogLevel.NONE;
						break;
						
					case GSPSystem.GSPDebugLevel.GSP_DEBUG_LEVEL_VERBOSE:
						NZDebug.logLevel = NZDebug.LogLevel.VERBOSE;
						break;
						
					case GSPSystem.GSPDebugLevel.GSP_DEBUG_LEVEL_DEBUG:
						NZDebug.logLevel = NZDebug.LogLevel.DEBUG;
						break;
						
					case GSPSystem.GSPDebugLevel.GSP_DEBUG_LEVEL_ERROR:
						NZDebug.logLevel = NZDebug.LogLevel.ERROR;
						break;
						
					// Each of the four GSPDebugLevel members maps to an NZDebug level. Only a
					// value cast from another integer, such as (GSPDebugLevel)2, lands here. That
					// value leaves NZDebug.logLevel as it was, though _debugLevel still stores it.
					default:
						break;
					}
				}
			}
			
			public static void Enter(string method)
			{
				NZDebug.Enter(method);
			}
			
			public static void Leave(string method)
			{
				NZDebug.Leave(method);
			}
			
			public static void Callback(string method)
			{
				NZDebug.Callback(method);
			}
			
			public static void Log(string log)
			{
				NZDebug.Verbose(log);
			}
		}
	}
}
