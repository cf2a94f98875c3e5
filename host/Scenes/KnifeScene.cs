/*
 * The "KnifeHome" scene: the home canvas with HomeController and GeneralFunction, whose apple
 * label is TopRightCorner/Text, and a home button back to the hall.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class KnifeScene
    {
        public const string SceneName = "KnifeHome";

        public static void Load()
        {
            GameObject canvas = Build.Root("Canvas");
            Build.Text(canvas, "TopRightCorner/Text");
            Button home = Build.Button(canvas, "BtnHome", "Home");
            home.onClick.AddListener(home.gameObject.AddComponent<HomeBtn>().OnBtnHomeClick);
            canvas.AddComponent<HomeController>();
            canvas.AddComponent<GeneralFunction>();
            Build.Wake(canvas);
        }
    }
}
