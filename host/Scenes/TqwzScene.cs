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
            Camera cam = Build.MainCamera();
            cam.orthographic = true;
            GameObject camera = cam.gameObject;
            camera.transform.position = new Vector3(0, 0, -10);
            GameObject input = Build.Root("InputManager");
            input.AddComponent<InputManager>();

            GameObject canvas = Build.Root("Canvas");
            GameObject panel = Build.PlayAgainPanel(canvas);
            Build.Add<UIManager>(canvas, "_uiPlayAgain", panel.AddComponent<UIPlayAgain>());
            Build.Wake(camera, input, canvas);
        }
    }
}
