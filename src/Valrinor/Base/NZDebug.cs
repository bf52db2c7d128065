/*
 * Routes log messages through one shared instance, filtered by a level that starts at NONE, so
 * nothing but exceptions prints until logLevel is raised. The static constructor fetches the
 * singleton and decides once whether output goes to Unity's console (when running in the editor)
 * or to standard output. It picks matching prefixes and format strings, with colour tags only for
 * the Unity case. Each static entry point reads the level under a lock, formats the message with
 * the time and thread id, and hands it to the Unity or Console writer.
 */
using System;
using System.Threading;
using UnityEngine;

namespace Valrinor.Base {
    public class NZDebug : NZSingleton<NZDebug> {
        /// <summary>
        /// Values are ordered so a level admits every message at or below it; for example DEBUG
        /// lets Debug through but drops Verbose, Enter, Leave and Callback.
        /// </summary>
        public enum LogLevel {
            NONE	=	0,
            ERROR	=	1,
            DEBUG	=	2,
            VERBOSE	=	3,
        };
        private static string __prefixEnter = "";
        private static string __prefixLeave = "";
        private static string __prefixCallback = "";
        private static string __fmtVerbose = "";
        private static string __fmtDebug = "";
        private static string __fmtError = "";
        private static string __fmtWarning = "";

        public bool useUnityLog = true;

        private LogLevel _level;

        private object _sync;

        /// <summary>
        /// Runs before the first use of any static member; the prefixes and formats chosen here are
        /// not revisited if useUnityLog is changed later.
        /// </summary>
        static NZDebug() {
            NZDebug.Instance.useUnityLog = Application.isEditor;
            if (NZDebug.Instance.useUnityLog) {
                __prefixEnter =         "<color=cyan>[ENTER]</color> ";
                __prefixLeave =         "<color=cyan>[LEAVE]</color> ";
                __prefixCallback =      "<color=cyan>[CALLBACK]</color> ";
                // Placeholders are filled as {0} the current local time, {1} the managed thread id
                // and {2} the message text.
                __fmtVerbose =          "<color=green>[{0}][VERBOSE][{1}]</color> {2}";
                __fmtDebug =            "<color=yellow>[{0}][DEBUG][{1}]</color> {2}";
                __fmtError =            "[{0}][ERROR][{1}] {2}";
                __fmtWarning =          "[{0}][WARNING][{1}] {2}";
            } else {
                __prefixEnter =         "[ENTER] ";
                __prefixLeave =         "[LEAVE] ";
                __prefixCallback =      "[CALLBACK] ";
                __fmtVerbose =          "[{0}][VERBOSE][{1}] {2}";
                __fmtDebug =            "[{0}][DEBUG][{1}] {2}";
                __fmtError =            "[{0}][ERROR][{1}] {2}";
                __fmtWarning =          "[{0}][WARNING][{1}] {2}";
            }
        }
        
        public NZDebug() {
            _level = LogLevel.NONE;
            _sync = new object();
        }
        
        /// <summary>
        /// Locking keeps reads and writes of the level consistent when several threads log or
        /// change the level at once.
        /// </summary>
        private LogLevel level {
            get {
                lock (_sync) {
                    return _level;
                }
            }
            set {
                lock (_sync) {
                    _level = value;
                }
            }
        }
        
        /////////////////Unity
        private void Unity_Log(string log) {
            UnityEngine.Debug.Log(log);
        }

        private void Unity_LogException(System.Exception e) {
            UnityEngine.Debug.LogException(e);
        }

        /////////////////System
        private void System_Log(string log) {
            Console.Out.WriteLine(log);
        }

        /// <summary>
        /// If writing the exception text throws, the second exception is written instead, followed
        /// by the current call stack.
        /// </summary>
        private void System_LogException(System.Exception e) {
            try {
                System_Log(e.ToString());
            } catch (System.Exception e2) {
                System_Log(e2.ToString());
                // Skipping zero frames means the printed trace starts at PrintStackTrace itself,
                // then its callers.
                PrintStackTrace(0);
            }
        }
        
        /////////////////////////////////Integration layer
        private void PrintStackTrace(int skipFrames) {
            // Passing true asks for file names and line numbers, which the loop below prints for
            // every captured frame, one indented line each.
            System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(skipFrames, true);
            string indent = "    ";
            for(int i=0; i <stackTrace.FrameCount; ++i)
            {
                System.Diagnostics.StackFrame sf = stackTrace.GetFrame(i);
                System_Log(string.Format(indent+" at {0} in {1}:{2}", sf.GetMethod(), sf.GetFileName(), sf.GetFileLineNumber()));
            }
        }
        /////////////////////////////////Access layer
        public static LogLevel logLevel {
            get {
                return NZDebug.Instance.level;
            }
            set {
                NZDebug.Instance.level = value;
            }
        }
        
        /// <summary>
        /// Enter, Leave and Callback only add a prefix and go through Verbose, so they print only
        /// when the level is VERBOSE.
        /// </summary>
        public static void Enter(string method) {
            Verbose(__prefixEnter+method);
        }

        public static void Leave(string method) {
            Verbose(__prefixLeave+method);
        }

        public static void Callback(string method) {
            Verbose(__prefixCallback+method);
        }

        public static void Verbose(string log) {
            if ( logLevel >= LogLevel.VERBOSE ) {
                if (NZDebug.Instance.useUnityLog) {
                    NZDebug.Instance.Unity_Log(string.Format(__fmtVerbose, DateTime.Now, Thread.CurrentThread.ManagedThreadId, log));
                } else {
                    NZDebug.Instance.System_Log(string.Format(__fmtVerbose, DateTime.Now, Thread.CurrentThread.ManagedThreadId, log));
                }
            }
        }

        public static void Debug(string log) {
            if ( logLevel >= LogLevel.DEBUG ) {
                if (NZDebug.Instance.useUnityLog) {
                    NZDebug.Instance.Unity_Log(string.Format(__fmtDebug, DateTime.Now, Thread.CurrentThread.ManagedThreadId, log));
                } else {
                    NZDebug.Instance.System_Log(string.Format(__fmtDebug, DateTime.Now, Thread.CurrentThread.ManagedThreadId, log));
                }
            }
        }

        /// <summary>
        /// Exceptions skip the level check and are written even when the level is NONE.
        /// </summary>
        public static void Exception(System.Exception e) {
            if (NZDebug.Instance.useUnityLog) {
                NZDebug.Instance.Unity_LogException(e);
            } else {
                NZDebug.Instance.System_LogException(e);
            }
        }
    }
}
