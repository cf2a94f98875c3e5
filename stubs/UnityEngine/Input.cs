// Stand-in for UnityEngine's Time and Input: time follows EngineLoop.Step; input is static state the
// host and tests set (SetMouse, SetKey, SetTouches), with Down/Up edges for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }

        public static float deltaTime { get; private set; }

        public static float unscaledTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        /// <summary>
        /// This only moves forward by the stepped time in Advance, like unscaledTime, so it stands
        /// still between steps; Unity reads the real clock.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }

        /// <summary>
        /// Any value is stored here, while Unity accepts only a scale from 0 to 100 and reports an
        /// error otherwise.
        /// </summary>
        public static float timeScale { get; set; } = 1f;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public Vector2 deltaPosition { get; set; }

        public float deltaTime { get; set; }

        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Menu = 319,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    public static class Input
    {
        private static readonly bool[] _held = new bool[3];
        private static readonly bool[] _pressed = new bool[3];
        private static readonly bool[] _released = new bool[3];
        private static readonly bool[] _down = new bool[3];
        private static readonly bool[] _up = new bool[3];
        private static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _keysPressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();
        private static Touch[] _touches = new Touch[0];

        /// <summary>
        /// This is settable here so the host and tests can move the mouse, and mouseScrollDelta is
        /// settable too; in Unity both are read-only.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        /// <summary>Scroll of the current frame; cleared at the end of each frame.</summary>
        public static Vector2 mouseScrollDelta { get; set; }

        // ---- controls for the host and tests ----

        /// <summary>Moves the mouse and sets whether button is held; a change gives Down/Up next frame.</summary>
        public static void SetMouse(Vector3 position, bool held, int button = 0)
        {
            mousePosition = position;
            SetMouseButton(button, held);
        }

        public static void SetMouseButton(int button, bool held)
        {
            if (_held[button] != held)
            {
                _held[button] = held;
                (held ? _pressed : _released)[button] = true;
            }
        }

        public static void SetKey(KeyCode key, bool held)
        {
            if (!held)
            {
                _keys.Remove(key);
            }
            else if (_keys.Add(key))
            {
                _keysPressed.Add(key);
            }
        }

        /// <summary>Current touches; after a frame Began/Moved become Stationary and Ended/Canceled vanish.</summary>
        public static void SetTouches(params Touch[] touches)
        {
            _touches = (Touch[])touches.Clone();
        }

        internal static void BeginFrame()
        {
            for (int i = 0; i < 3; i++)
            {
                _down[i] = _pressed[i];
                _up[i] = _released[i];
                _pressed[i] = _released[i] = false;
            }
            MovePending(_keysDown, _keysPressed);
            for (int i = 0; i < _touches.Length; i++)
            {
                _touches[i].deltaTime = Time.unscaledDeltaTime;
            }
        }

        private static void MovePending(HashSet<KeyCode> edge, HashSet<KeyCode> pending)
        {
            edge.Clear();
            edge.UnionWith(pending);
            pending.Clear();
        }

        internal static void EndFrame()
        {
            List<Touch> next = new List<Touch>();
            foreach (Touch t in _touches)
            {
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                {
                    continue;
                }
                Touch s = t;
                s.phase = TouchPhase.Stationary;
                s.deltaPosition = Vector2.zero;
                next.Add(s);
            }
            _touches = next.ToArray();
            mouseScrollDelta = Vector2.zero;
        }

        internal static void Reset()
        {
            for (int i = 0; i < 3; i++)
            {
                _held[i] = _pressed[i] = _released[i] = _down[i] = _up[i] = false;
            }
            foreach (HashSet<KeyCode> set in new[] { _keys, _keysPressed, _keysDown })
            {
                set.Clear();
            }
            _touches = new Touch[0];
            mousePosition = Vector3.zero;
            mouseScrollDelta = Vector2.zero;
        }

        // ---- queries ----

        public static bool GetMouseButton(int button)
        {
            return _held[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return _down[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return _up[button];
        }

        public static bool GetKey(KeyCode key)
        {
            return _keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return _keysDown.Contains(key);
        }

        /// <summary>"Mouse ScrollWheel" follows mouseScrollDelta.y; other axes are 0.</summary>
        public static float GetAxis(string axisName)
        {
            // Any other name, defined or not, gives 0 here, while Unity returns input for its
            // configured axes and throws an ArgumentException for a name that is not set up.
            return axisName == "Mouse ScrollWheel" ? mouseScrollDelta.y : 0f;
        }

        public static bool anyKey
        {
            get { return _keys.Count > 0 || _held[0] || _held[1] || _held[2]; }
        }

        public static int touchCount
        {
            get { return _touches.Length; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])_touches.Clone(); }
        }

        public static Touch GetTouch(int index)
        {
            return _touches[index];
        }
    }
}
