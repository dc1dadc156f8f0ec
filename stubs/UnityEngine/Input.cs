// Stand-in for Unity's Input and Camera: the host sets the pointer, buttons and keys between
// frames; each frame sees what went down or up since the last one. The camera is orthographic.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Space, UpArrow, RightArrow, LeftArrow, A, D, W }

    public static class Input
    {
        static readonly bool[] held = new bool[3], now = new bool[3], before = new bool[3];
        static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();
        static Vector2 pointer;

        /// <summary>The pointer in screen pixels, from the world point the host set.</summary>
        public static Vector3 mousePosition
        {
            get
            {
                Vector3 screen = Camera.main == null ? Vector3.zero : Camera.main.WorldToScreenPoint(pointer);
                return new Vector3(screen.x, screen.y, 0);
            }
        }

        public static bool GetMouseButton(int button) => now[button];
        public static bool GetMouseButtonDown(int button) => now[button] && !before[button];
        public static bool GetMouseButtonUp(int button) => !now[button] && before[button];
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !keysBefore.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !keys.Contains(key) && keysBefore.Contains(key);

        // Host side.
        public static void SetPointer(Vector2 world) => pointer = world;
        public static void SetMouseButton(int button, bool down) => held[button] = down;

        public static void SetKey(KeyCode key, bool down)
        {
            if (down) heldKeys.Add(key); else heldKeys.Remove(key);
        }

        internal static Vector2 PointerWorld() => pointer;

        internal static void NextFrame()
        {
            for (int i = 0; i < held.Length; i++)
            {
                before[i] = now[i];
                now[i] = held[i];
            }
            keysBefore.Clear();
            keysBefore.UnionWith(keys);
            keys.Clear();
            keys.UnionWith(heldKeys);
        }

        internal static void Reset()
        {
            System.Array.Clear(held);
            System.Array.Clear(now);
            System.Array.Clear(before);
            heldKeys.Clear();
            keys.Clear();
            keysBefore.Clear();
            pointer = Vector2.zero;
        }
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The scene's active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                {
                    if (go.CompareTag("MainCamera") && go.activeInHierarchy && go.GetComponent<Camera>() is Camera camera)
                        return camera;
                }
                return null;
            }
        }

        float HalfWidth => orthographicSize * Screen.width / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (screen.x / Screen.width * 2 - 1) * HalfWidth,
                p.y + (screen.y / Screen.height * 2 - 1) * orthographicSize, p.z + screen.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 p = transform.position;
            return new Vector3(((world.x - p.x) / HalfWidth + 1) / 2 * Screen.width,
                ((world.y - p.y) / orthographicSize + 1) / 2 * Screen.height, world.z - p.z);
        }
    }
}
