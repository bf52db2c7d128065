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
        /// A plain bool records that lookup already ran; once true it is never reset, so later
        /// reads return the same reference even if that object was destroyed.
        /// </summary>
        private static bool _hasInstance = false;
        private static T _instance;
        private static System.Object _lock = 
            new System.Object(); 
        
        public static T Instance
        {
            get
            {
                // Returns null only when a destroy has been seen and no instance was ever
                // resolved.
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
        /// Any destruction, including a scene unload, sets the flag. Subclasses overriding this
        /// must call base.OnDestroy().
        /// </summary>
        protected virtual void OnDestroy() {
            applicationIsQuitting = true; 
        }
    }
}
