/*
 * The "BallTQWZ" scene: the main camera InputManager converts the mouse with, InputManager, and the
 * canvas with UIManager and its play-again panel (the children UIPlayAgainBase finds).
 */
using TalroDor.BallX;
using UnityEngine;

namespace Host
{
    public static class TqwzScene
    {
        public const string SceneName = "BallTQWZ";

        public static void Load()
        {
            GameObject camera = Build.Root("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>().orthographic = true;
            camera.transform.position = new Vector3(0, 0, -10);
            GameObject input = Build.Root("InputManager");
            input.AddComponent<InputManager>();

            GameObject canvas = Build.Root("Canvas");
            GameObject panel = Build.Go("UIPlayAgain", canvas);
            Build.Button(panel, "ButtonPlayAgain", "再玩一次");
            Build.Button(panel, "ButtonHome", "主页");
            Build.Go("GoScoreCurrent", panel);
            Build.Go("GoHighScore", panel);
            Build.Text(panel, "TextScore");
            Build.Text(panel, "TextHighScore");
            Build.Text(panel, "TextOverHead");
            Build.Text(panel, "TextTips");
            Build.Add<UIManager>(canvas, "_uiPlayAgain", panel.AddComponent<UIPlayAgain>());
            Build.Wake(camera, input, canvas);
        }
    }
}
