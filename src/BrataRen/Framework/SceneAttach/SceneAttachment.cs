using System;
using System.Collections;
using UnityEngine;

namespace BrataRen.Framework.SceneAttach
{
    /// <summary>
    /// Gives code that is not on a GameObject a place on the scene: a MonoBehaviour on an object
    /// that survives scene loads, made on first use. Its coroutines run on unscaled time (the
    /// routines wait with null or real-time waits), and it passes the application's pause and
    /// resume on to the pause listeners.
    /// </summary>
    public static class SceneAttachment
    {
        private static SceneAttachmentBehaviour _behaviour;

        /// <summary>
        /// A destroyed object compares equal to null, so after the object is gone (an engine
        /// restart) the next use makes a new one, without the old listeners.
        /// </summary>
        private static SceneAttachmentBehaviour Behaviour
        {
            get
            {
                if (_behaviour == null)
                {
                    GameObject attachment = new GameObject("SceneAttachment");
                    UnityEngine.Object.DontDestroyOnLoad(attachment);
                    _behaviour = attachment.AddComponent<SceneAttachmentBehaviour>();
                }
                return _behaviour;
            }
        }

        /// <summary>
        /// Makes the persistent object now, before anything attaches to it.
        /// </summary>
        public static void Initialize()
        {
            _behaviour = Behaviour;
        }

        public static Coroutine AttachCoroutine(IEnumerator routine)
        {
            return Behaviour.StartCoroutine(routine);
        }

        public static void KillCoroutine(Coroutine routine)
        {
            Behaviour.StopCoroutine(routine);
        }

        public static void AddPauseListener(Action<bool> listener)
        {
            Behaviour.pauseListeners.Add(listener);
        }

        public static void RemovePauseListener(Action<bool> listener)
        {
            Behaviour.pauseListeners.Remove(listener);
        }

        public static void AddQuitListener(Action listener)
        {
            Behaviour.quitListeners.Add(listener);
        }
    }
}
