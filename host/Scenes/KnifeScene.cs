/*
 * The "KnifeHome" scene: the home canvas with HomeController and GeneralFunction, whose apple
 * label is TopRightCorner/Text.
 */
using UnityEngine;

namespace Host
{
    public static class KnifeScene
    {
        public const string SceneName = "KnifeHome";

        public static void Load()
        {
            GameObject canvas = Build.Root("Canvas");
            Build.Text(canvas, "TopRightCorner/Text");
            canvas.AddComponent<HomeController>();
            canvas.AddComponent<GeneralFunction>();
            Build.Wake(canvas);
        }
    }
}
