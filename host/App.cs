/*
 * Plays Unity's part for the program and the tests: loads a scene through the scene builders,
 * steps 1/60 s frames and delivers the player's input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FairyGUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class App
    {
        public const float FrameTime = 1f / 60f;

        /// <summary>
        /// Raised when the program asks to quit (Application.Quit).
        /// </summary>
        public static bool QuitAsked { get; private set; }

        /// <summary>
        /// Resets the engine and loads the named scene, as the program's start does.
        /// </summary>
        public static void Start(string scene = "_Start")
        {
            EngineLoop.Reset();
            QuitAsked = false;
            EngineLoop.QuitRequested -= OnQuit;
            EngineLoop.QuitRequested += OnQuit;
            Scenes.Register();
            SceneManager.LoadScene(scene);
            Step(2);
        }

        /// <summary>
        /// Starts the program, waits for the hall, then enters a game scene through SceneMgr, as a
        /// hall button does.
        /// </summary>
        public static void StartGame(E_SceneType scene)
        {
            Start();
            WaitForScene("Hall");
            SceneMgr.Instance.LoadSceneAsync(scene);
            WaitForScene(scene.ToString());
        }

        /// <summary>
        /// Steps frames until the named scene is active (at most ten seconds of game time).
        /// </summary>
        public static void WaitForScene(string name)
        {
            for (int i = 0; i < 600 && SceneManager.GetActiveScene().name != name; i++)
                Step();
            if (SceneManager.GetActiveScene().name != name)
                throw new InvalidOperationException("scene " + name + " not reached, at " + SceneManager.GetActiveScene().name);
            Step(2);
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames && !QuitAsked; i++)
                EngineLoop.Step(FrameTime);
        }

        public static void Wait(float seconds)
        {
            Step(Mathf.Max(1, Mathf.CeilToInt(seconds / FrameTime)));
        }

        internal static void OnQuit()
        {
            QuitAsked = true;
        }

        public static GameObject Find(string path)
        {
            GameObject go = GameObject.Find(path);
            if (go == null)
                throw new ArgumentException("no active object " + path);
            return go;
        }

        /// <summary>
        /// Clicks a UI Button by its object path (not while it is not interactable; a Toggle flips, a
        /// Dropdown picks its next option), a FairyGUI button as "window/child path", or an OnGUI
        /// button as "gui:label".
        /// </summary>
        public static void Click(string path)
        {
            GameObject go = GameObject.Find(path);
            if (path.StartsWith("gui:"))
                GUI.Press(path.Substring(4));
            else if (go != null && go.GetComponent<Button>() != null)
                go.GetComponent<Button>().OnPointerClick(null);
            else if (go != null && go.GetComponent<Toggle>() != null)
                go.GetComponent<Toggle>().isOn = !go.GetComponent<Toggle>().isOn;
            else if (go != null && go.GetComponent<Dropdown>() != null)
                go.GetComponent<Dropdown>().value = (go.GetComponent<Dropdown>().value + 1) % go.GetComponent<Dropdown>().options.Count;
            else
            {
                GObject obj = GRoot.FindByPath(path);
                if (obj == null)
                    throw new ArgumentException("no button " + path);
                if (!obj.FireClick())
                    throw new ArgumentException("button not clickable " + path);
            }
            Step();
        }

        /// <summary>
        /// Presses the mouse (and one touch) at a screen point, holds it, and lets go.
        /// </summary>
        public static void Hold(float x, float y, float seconds)
        {
            var pos = new Vector3(x, y, 0);
            Input.SetMouse(pos, true);
            Input.SetTouches(new Touch { fingerId = 0, position = pos, phase = TouchPhase.Began });
            Step();
            int frames = Mathf.Max(0, Mathf.CeilToInt(seconds / FrameTime) - 1);
            for (int i = 0; i < frames && !QuitAsked; i++)
            {
                Input.SetTouches(new Touch { fingerId = 0, position = pos, phase = TouchPhase.Stationary });
                Step();
            }
            Input.SetMouse(pos, false);
            Input.SetTouches(new Touch { fingerId = 0, position = pos, phase = TouchPhase.Ended });
            Step();
            Input.SetTouches();
            Step();
        }

        public static void Tap(float x, float y)
        {
            Hold(x, y, 0);
        }

        /// <summary>
        /// Drags on an object: the EventSystem handlers it has receive begin, drag and end, and the
        /// mouse moves by the same amount over a few frames.
        /// </summary>
        public static void Drag(string path, float dx, float dy)
        {
            GameObject go = path == "-" ? null : Find(path);
            var start = new Vector2(Screen.width / 2f, Screen.height / 2f);
            var data = new PointerEventData(EventSystem.current) { position = start, pressPosition = start };
            const int steps = 6;
            Input.SetMouse(start, true);
            if (go != null)
            {
                foreach (var h in go.GetComponents<Component>().OfType<IPointerDownHandler>().ToList()) h.OnPointerDown(data);
                foreach (var h in go.GetComponents<Component>().OfType<IBeginDragHandler>().ToList()) h.OnBeginDrag(data);
            }
            Step();
            for (int i = 1; i <= steps; i++)
            {
                var pos = start + new Vector2(dx, dy) * i / steps;
                data.delta = pos - data.position;
                data.position = pos;
                Input.SetMouse(pos, true);
                if (go != null)
                    foreach (var h in go.GetComponents<Component>().OfType<IDragHandler>().ToList()) h.OnDrag(data);
                Step();
            }
            Input.SetMouse(data.position, false);
            if (go != null)
            {
                foreach (var h in go.GetComponents<Component>().OfType<IEndDragHandler>().ToList()) h.OnEndDrag(data);
                foreach (var h in go.GetComponents<Component>().OfType<IPointerUpHandler>().ToList()) h.OnPointerUp(data);
            }
            Step();
        }

        public static void Key(KeyCode key)
        {
            Input.SetKey(key, true);
            Step();
            Input.SetKey(key, false);
            Step();
        }

        /// <summary>
        /// Delivers a contact to both objects, as a physics engine reports it.
        /// </summary>
        public static void Collide(string a, string b, string message = "OnCollisionEnter2D")
        {
            Contact(Find(a), Find(b), message);
        }

        public static void Contact(GameObject a, GameObject b, string message)
        {
            bool trigger = message.StartsWith("OnTrigger");
            bool twoD = message.EndsWith("2D");
            a.SendMessage(message, Payload(b, trigger, twoD));
            b.SendMessage(message, Payload(a, trigger, twoD));
        }

        static object Payload(GameObject other, bool trigger, bool twoD)
        {
            if (trigger)
                return twoD ? (object)other.GetComponent<Collider2D>() : other.GetComponent<Collider>();
            return twoD ? (object)new Collision2D(other) : new Collision(other);
        }

        /// <summary>
        /// The active objects with their texts, the world position of what is seen, hit or looks,
        /// and the FairyGUI windows showing.
        /// </summary>
        public static string Show()
        {
            var sb = new StringBuilder();
            sb.AppendLine("scene " + SceneManager.GetActiveScene().name);
            foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
                ShowTree(root.transform, "", sb);
            foreach (GameObject root in EngineLoop.KeptRoots())
                ShowTree(root.transform, "", sb);
            foreach (string line in GRoot.Describe())
                sb.AppendLine("window " + line);
            return sb.ToString();
        }

        static void ShowTree(Transform t, string prefix, StringBuilder sb)
        {
            if (!t.gameObject.activeInHierarchy)
                return;
            string path = prefix + t.name;
            string extra = "";
            if (t.GetComponent<Button>() != null) extra += " [button]";
            if (t.GetComponent<Text>() != null) extra += " \"" + t.GetComponent<Text>().text + "\"";
            if (t.GetComponent<TextMesh>() != null) extra += " \"" + t.GetComponent<TextMesh>().text + "\"";
            if (t.GetComponent<Renderer>() != null && t.GetComponent<Renderer>().sharedMaterial != null) extra += " [" + t.GetComponent<Renderer>().sharedMaterial.name + "]";
            if (t.GetComponent<Toggle>() != null) extra += " [toggle " + (t.GetComponent<Toggle>().isOn ? "on" : "off") + "]";
            if (t.GetComponent<Dropdown>() != null) extra += " [dropdown " + t.GetComponent<Dropdown>().value + "]";
            if (t.GetComponent<TextMesh>() != null || t.GetComponent<Renderer>() != null || t.GetComponent<Collider>() != null
                || t.GetComponent<Collider2D>() != null || t.GetComponent<Camera>() != null) extra += " at " + t.position;
            sb.AppendLine(path + extra);
            for (int i = 0; i < t.childCount; i++)
                ShowTree(t.GetChild(i), path + "/", sb);
        }
    }
}
