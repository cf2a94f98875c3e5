/*
 * The scene builders by scene name: when a scene loads, its builder creates the objects the
 * scripts look up, as Unity's scene file would.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Scenes
    {
        private static readonly Dictionary<string, Action> _builders = new Dictionary<string, Action>();

        /// <summary>
        /// The address HttpPost's ip setting takes; nothing listens there unless a version server runs.
        /// </summary>
        public static string VersionServerUrl = "http://127.0.0.1:9/game/";

        /// <summary>
        /// Hooks the builders to scene loads; EngineLoop.Reset clears the hook, so each start calls it.
        /// </summary>
        public static void Register()
        {
            // Every builder is a static class with a SceneName constant and a Load method.
            foreach (Type t in typeof(Scenes).Assembly.GetTypes())
            {
                FieldInfo name = t.GetField("SceneName", BindingFlags.Public | BindingFlags.Static);
                MethodInfo load = t.GetMethod("Load", BindingFlags.Public | BindingFlags.Static, Type.EmptyTypes);
                if (name != null && load != null)
                    _builders[(string)name.GetValue(null)] = (Action)Delegate.CreateDelegate(typeof(Action), load);
            }
            SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);
        }

        static void Build(string name)
        {
            Action build;
            if (_builders.TryGetValue(name, out build))
                build();
            else
                Console.Error.WriteLine("no builder for scene " + name);
        }
    }
}
