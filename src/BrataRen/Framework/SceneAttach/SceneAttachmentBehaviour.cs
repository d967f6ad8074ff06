using System;
using System.Collections.Generic;
using UnityEngine;

namespace BrataRen.Framework.SceneAttach
{
    /// <summary>
    /// The component SceneAttachment puts on its persistent object.
    /// </summary>
    public class SceneAttachmentBehaviour : MonoBehaviour
    {
        internal readonly List<Action<bool>> pauseListeners = new List<Action<bool>>();
        internal readonly List<Action> quitListeners = new List<Action>();

        /// <summary>
        /// Calls a copy of the listeners, so a listener may add or remove listeners.
        /// </summary>
        private void OnApplicationPause(bool paused)
        {
            foreach (Action<bool> listener in pauseListeners.ToArray())
            {
                listener(paused);
            }
        }

        private void OnApplicationQuit()
        {
            foreach (Action listener in quitListeners.ToArray())
            {
                listener();
            }
        }
    }
}
