using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace Valrinor.Base {
    /// <summary>
    /// Runs work off the main thread and hands results back to it: actions queued from any thread
    /// run in Update, on the main thread. Reached through NZSingletonGO&lt;NZAsyncManager&gt;.
    /// </summary>
    public class NZAsyncManager : MonoBehaviour {
        private readonly Queue<Action> _queue = new Queue<Action>();

        public void RunAsync(Action action) {
            ThreadPool.QueueUserWorkItem(state => action());
        }

        public void QueueOnMainThread(Action action) {
            lock (_queue) {
                _queue.Enqueue(action);
            }
        }

        /// <summary>
        /// Called by the engine each frame; actions queued while these run wait for the next frame.
        /// </summary>
        private void Update() {
            Action[] actions;
            lock (_queue) {
                actions = _queue.ToArray();
                _queue.Clear();
            }
            foreach (Action action in actions) {
                action();
            }
        }
    }
}
