/*
 * The "Hall" scene: the hall canvas with every button, panel and the language dropdown that
 * UIHall looks up.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class HallScene
    {
        public const string SceneName = "Hall";

        /// <summary>
        /// Each name becomes a button under the scroll content, labelled with the name minus its
        /// "Button" prefix, so "ButtonTower" gets the label "Tower".
        /// </summary>
        static readonly string[] Games =
        {
            "ButtonJump", "ButtonKnife", "ButtonTQWZ", "ButtonTYT", "Button2048", "ButtonStar",
            "ButtonTower", "ButtonSnake", "ButtonMine", "ButtonPuzzleBall", "ButtonWaiting", "ButtonBack",
        };

        public static void Load()
        {
            GameObject camera = Build.MainCamera().gameObject;
            GameObject hall = Build.Root("UIHall");
            Build.Button(hall, "QuitBtn", "Quit");
            Build.Button(hall, "FirstPanel/JumpBtn", "Jump");
            Build.Button(hall, "FirstPanel/MoreBtn", "More");
            Build.Go("Image", hall);
            Build.Button(hall, "JumpHall/ButtonJump", "Jump");
            // With three options, App.Click on the dropdown steps its value 0, 1, 2 and then back
            // to 0.
            Dropdown dropdown = Build.Go("Dropdown", hall).AddComponent<Dropdown>();
            foreach (string lang in new[] { "Chinese", "English", "Vietnamese" })
                dropdown.options.Add(new Dropdown.OptionData(lang));
            Build.Button(hall, "ButtonShare", "Share");
            foreach (string name in Games)
                Build.Button(hall, "Scroll View/Viewport/Content/" + name, name.Substring(6));
            // ButtonBack is built as a button and then deactivated, so GameObject.Find, App.Click
            // and Show all miss it until it is activated.
            Build.Go("Scroll View/Viewport/Content/ButtonBack", hall).SetActive(false);
            // UIHall is added last on the inactive root, so its Awake runs at Wake, once every
            // child it looks up exists.
            hall.AddComponent<MiniGamesHall.UIHall>();
            Build.Wake(camera, hall);
        }
    }
}
