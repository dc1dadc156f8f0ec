/*
 * Polls a chosen set of keys each frame and raises KeyBoardEvent on each press and release. Keys
 * join through addKey, or through addMap, which also registers the source key, and only registered
 * keys are ever checked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Events
{
    public enum KeyboardEventType
    {
        DOWN,
        UP
    }

    /// <summary>
    /// Reports the added keys going down and up. A mapped key reports as the key it maps to.
    /// </summary>
    public class KeyboardEventSystem : MonoBehaviour
    {
        public event UnityAction<KeyboardEventType, KeyCode> KeyBoardEvent;

        /// <summary>
        /// The keys polled in Update; addKey keeps each key here once.
        /// </summary>
        private readonly List<KeyCode> keys = new List<KeyCode>();
        private readonly Dictionary<KeyCode, KeyCode> maps = new Dictionary<KeyCode, KeyCode>();

        public void addKey(KeyCode key)
        {
            if (!keys.Contains(key))
                keys.Add(key);
        }

        public void addMap(KeyCode from, KeyCode to)
        {
            addKey(from);
            // Mapping a key again replaces its target, and the target itself is not polled unless
            // added as well.
            maps[from] = to;
        }

        void Update()
        {
            foreach (KeyCode key in keys)
            {
                // After addMap(KeyCode.A, KeyCode.LeftArrow), pressing A reports DOWN with
                // LeftArrow.
                KeyCode reported = maps.TryGetValue(key, out KeyCode target) ? target : key;
                if (Input.GetKeyDown(key))
                    KeyBoardEvent?.Invoke(KeyboardEventType.DOWN, reported);
                if (Input.GetKeyUp(key))
                    KeyBoardEvent?.Invoke(KeyboardEventType.UP, reported);
            }
        }
    }
}
