// Stand-in for the Unity engine: only the members this project calls, plus the engine's frame loop
// (Start once before a component's first frame, Update on each frame). It is not Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        private static readonly List<Object> _objects = new List<Object>();

        public string name { get; set; }

        protected Object() {
            lock (_objects) {
                _objects.Add(this);
            }
        }

        public static Object[] FindObjectsOfType(Type type) {
            lock (_objects) {
                return _objects.FindAll(type.IsInstanceOfType).ToArray();
            }
        }

        public static void DontDestroyOnLoad(Object target) {
            // There is a single scene here, so nothing is ever unloaded.
        }
    }

    public class GameObject : Object {
        public T AddComponent<T>() where T : Component {
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }

    public class Component : Object {
    }

    public class MonoBehaviour : Component {
        internal bool started;

        internal void Call(string method) {
            MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            info?.Invoke(this, null);
        }
    }

    public static class Application {
        public static bool isEditor {
            get { return false; }
        }

        public static string persistentDataPath {
            get {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "GSP");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Not Unity's: plays one frame of the engine on the calling thread, which is then the
        /// main thread. Components that have not started yet get Start, then every one gets Update.
        /// </summary>
        public static void RunFrame() {
            Object[] behaviours = Object.FindObjectsOfType(typeof(MonoBehaviour));
            foreach (MonoBehaviour behaviour in behaviours) {
                if (!behaviour.started) {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours) {
                behaviour.Call("Update");
            }
        }
    }

    public static class Debug {
        public static void Log(object message) {
            Console.Out.WriteLine(message);
        }

        public static void LogException(Exception exception) {
            Console.Error.WriteLine(exception);
        }
    }
}
