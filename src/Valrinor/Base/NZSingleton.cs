using System;
using UnityEngine;

namespace Valrinor.Base {
    /// <summary>
    /// Lazy singleton for plain classes. The new() constraint means T has a public constructor, so
    /// other instances can still be made directly.
    /// </summary>
    public class NZSingleton<T> where T:class, new() {
        protected NZSingleton() {
        }

        public static T Instance {
            get {
                return Nested.instance;
            }
        }
        
        /// <summary>
        /// The nested class delays creating the instance until Instance is first read; the runtime
        /// runs its static initializer only once, even across threads.
        /// </summary>
        class Nested {
            internal static readonly T instance = new T();
        }
    }
    
    /// <summary>
    /// Singleton for a component: reuses one already in the scene, or creates one on a persistent
    /// GameObject.
    /// </summary>
    public class NZSingletonGO<T> :
        MonoBehaviour where T : MonoBehaviour {

        /// <summary>
        /// A plain bool records that lookup already ran; it is reset when that object is destroyed,
        /// so the next read looks again.
        /// </summary>
        private static bool _hasInstance = false;
        private static T _instance;
        private static System.Object _lock = 
            new System.Object(); 
        
        public static T Instance
        {
            get
            {
                // Returns null only when the application is quitting and no instance is left.
                if (applicationIsQuitting && !_hasInstance) {
                    NZDebug.Debug("[SingletonGO] Instance '"
                                 + typeof(T) +
                                 "' already destroyed on application quit." +
                                 " Won't create again - returning null.");
                    return null;
                } else {
                    lock (_lock) {
                        if (!_hasInstance)
                        {
                            UnityEngine.Object[] instances = FindObjectsOfType (typeof(T));
                            
                            // With several matches, the first found is used and the rest are left
                            // alone.
                            if (instances.Length >= 1) {
                                if (instances.Length > 1) {
                                    NZDebug.Debug ("[SingletonGO] Something went really wrong " +
                                                 " - there should never be more than 1 singleton!" +
                                                 " Reopenning the scene might fix it.");
                                }
                                
                                _instance = instances[0] as T;
                            } else {
                                GameObject singleton = new GameObject ();
                                _instance = singleton.AddComponent<T>();
                                singleton.name = "(singleton) " + typeof(T);
                                // Only the object created here survives scene loads; an instance
                                // found in the scene is not marked.
                                DontDestroyOnLoad(singleton);
                            }
                            
                            _hasInstance = true;
                        }
                        
                        return _instance;
                    }
                }
            }
        }
        
        private static bool applicationIsQuitting = false; 

        /// <summary>
        /// Destroying the instance, as a scene unload does, lets the next read look again.
        /// Subclasses overriding this must call base.OnDestroy().
        /// </summary>
        protected virtual void OnDestroy() {
            if (_instance == this) {
                _hasInstance = false;
            }
        }

        /// <summary>
        /// Sent by Unity on quit, before the objects are destroyed.
        /// </summary>
        private void OnApplicationQuit() {
            applicationIsQuitting = true;
        }
    }
}
