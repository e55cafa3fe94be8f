// Stand-in helper (no library): runs the outside-service stand-ins' answers on a later frame, the way native callbacks arrive.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StandIn
{
    internal sealed class Later : MonoBehaviour
    {
        private static Later _runner;
        private readonly List<KeyValuePair<int, Action>> _queue = new List<KeyValuePair<int, Action>>();

        // Runs the action in the Update of a frame after this one (frames = 1 means the next frame).
        internal static void Run(Action action, int frames = 1)
        {
            if (_runner == null)
            {
                GameObject go = new GameObject("StandIn.Later");
                DontDestroyOnLoad(go);
                _runner = go.AddComponent<Later>();
            }
            _runner._queue.Add(new KeyValuePair<int, Action>(Time.frameCount + Math.Max(1, frames), action));
        }

        private void Update()
        {
            // One at a time, so an action that throws leaves the rest queued for the next frame.
            int i;
            while ((i = _queue.FindIndex(e => e.Key <= Time.frameCount)) >= 0)
            {
                Action action = _queue[i].Value;
                _queue.RemoveAt(i);
                action();
            }
        }
    }
}
