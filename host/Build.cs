/*
 * Small helpers the scene builders share: objects by path, components with inspector values,
 * UI buttons and labels, and prefabs handed to the Resources stand-in.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Build
    {
        /// <summary>
        /// Finds or creates the object at a slash path under parent (or a new root), returning the leaf.
        /// </summary>
        public static GameObject Go(string path, GameObject parent = null)
        {
            GameObject cur = parent;
            foreach (string part in path.Split('/'))
            {
                Transform found = cur == null ? null : cur.transform.Find(part);
                if (found != null)
                {
                    cur = found.gameObject;
                    continue;
                }
                var go = new GameObject(part);
                if (cur != null)
                    go.transform.SetParent(cur.transform, false);
                cur = go;
            }
            return cur;
        }

        /// <summary>
        /// A root built inactive, so that its components wake only once their inspector values are
        /// set, when Scene activates it.
        /// </summary>
        public static GameObject Root(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        /// <summary>
        /// An inactive root tagged MainCamera with its Camera, so Camera.main finds it once awake.
        /// </summary>
        public static Camera MainCamera(string name = "Main Camera")
        {
            GameObject go = Root(name);
            go.tag = "MainCamera";
            return go.AddComponent<Camera>();
        }

        /// <summary>
        /// Activates the roots in order: each one's Awake and OnEnable run, as a scene load does.
        /// </summary>
        public static void Wake(params GameObject[] roots)
        {
            foreach (GameObject root in roots)
                root.SetActive(true);
        }

        public static T Add<T>(GameObject go, params object[] fieldsAndValues) where T : Component
        {
            T comp = go.AddComponent<T>();
            for (int i = 0; i + 1 < fieldsAndValues.Length; i += 2)
                Inspector.Set(comp, (string)fieldsAndValues[i], fieldsAndValues[i + 1]);
            return comp;
        }

        public static Button Button(GameObject parent, string path, string label = null)
        {
            GameObject go = Go(path, parent);
            Button btn = go.AddComponent<Button>();
            if (label != null)
                Text(go, "Text", label);
            return btn;
        }

        /// <summary>
        /// A UI button whose click loads levelName through UILoadLevel.
        /// </summary>
        public static Button LoadLevelButton(GameObject parent, string path, string label, string levelName)
        {
            Button btn = Button(parent, path, label);
            btn.onClick.AddListener(Add<ValriTec.UILoadLevel>(btn.gameObject, "levelName", levelName).OnLoadLevel);
            return btn;
        }

        public static Text Text(GameObject parent, string path, string text = "")
        {
            GameObject go = Go(path, parent);
            Text t = go.AddComponent<Text>();
            t.text = text;
            return t;
        }

        /// <summary>
        /// The play-again panel under parent with the children UIPlayAgainBase (and Snake's panel) look up.
        /// </summary>
        public static GameObject PlayAgainPanel(GameObject parent)
        {
            GameObject panel = Go("UIPlayAgain", parent);
            Button(panel, "ButtonPlayAgain", "Play again");
            Button(panel, "ButtonHome", "Home");
            Go("GoScoreCurrent", panel);
            Go("GoHighScore", panel);
            foreach (string name in new[] { "TextScore", "TextHighScore", "TextOverHead", "TextTips" })
                Text(panel, name);
            return panel;
        }

        /// <summary>
        /// Builds a prefab asset (no messages run in it) and, given a path, hands it to Resources.
        /// </summary>
        public static GameObject Prefab(string resourcePath, Func<GameObject> build)
        {
            GameObject asset = EngineLoop.BuildAsset(build);
            if (resourcePath != null)
                Resources.Add(resourcePath, asset);
            return asset;
        }
    }
}
