/*
 * The "Loading" scene: GotoHall, which goes on to the hall 3 s after the scene starts.
 */
using UnityEngine;

namespace Host
{
    public static class LoadingScene
    {
        public const string SceneName = "Loading";

        public static void Load()
        {
            GameObject go = Build.Root("GotoHall");
            go.AddComponent<GotoHall>();
            Build.Wake(go);
        }
    }
}
