// Stand-in for UnityEngine.SceneManagement: a load happens at the end of the frame; it destroys every
// root not kept by DontDestroyOnLoad, makes the scene active and raises sceneLoaded, in whose handler
// the host builds the scene's objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }

        /// <summary>The live root objects not kept by DontDestroyOnLoad.</summary>
        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject root in EngineLoop.Roots())
            {
                if (!root._keep)
                {
                    roots.Add(root);
                }
            }
            return roots.ToArray();
        }
    }

    public static class SceneManager
    {
        private static string _active = "";
        private static string _pending;
        private static readonly List<AsyncOperation> _operations = new List<AsyncOperation>();

        /// <summary>Raised after a load; cleared by EngineLoop.Reset.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return new Scene(_active);
        }

        public static void LoadScene(string sceneName)
        {
            _pending = sceneName;
        }

        /// <summary>Done after the load at the end of the frame.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            _pending = sceneName;
            AsyncOperation op = new AsyncOperation();
            _operations.Add(op);
            return op;
        }

        internal static void RunPendingLoad()
        {
            if (_pending == null)
            {
                return;
            }
            string name = _pending;
            _pending = null;
            List<Object> unload = new List<Object>();
            foreach (GameObject root in EngineLoop.Roots())
            {
                if (!root._keep)
                {
                    unload.Add(root);
                }
            }
            EngineLoop.DestroyAll(unload);
            _active = name;
            AsyncOperation[] ops = _operations.ToArray();
            _operations.Clear();
            if (sceneLoaded != null)
            {
                sceneLoaded(GetActiveScene(), LoadSceneMode.Single);
            }
            foreach (AsyncOperation op in ops)
            {
                op.progress = 1f;
                op.isDone = true;
            }
        }

        internal static void Reset()
        {
            _active = "";
            _pending = null;
            _operations.Clear();
            sceneLoaded = null;
        }
    }
}
