/*
 * The "BallTYT" scene: GameMgrBall with its states, pools, rows and game-over line, the launcher,
 * the guide, the floor and the triggers, the HUD and play-again panel, and the shape and ball
 * prefabs the pools load. The screen is 5.6 x 10 world units: launcher at the top, rows rising
 * from the bottom, the game-over line at y = 2.5.
 */
using System.Collections.Generic;
using MiniGamesBall;
using UnityEngine;

namespace Host
{
    public static class BallScene
    {
        public const string SceneName = "BallTYT";

        public static void Load()
        {
            Shape<CircularShape>("Circular");
            Shape<CrossShape>("Cross");
            Shape<SquareShape>("Square");
            Shape<TriangleShape>("Triangle");
            Build.Prefab("Ball/Ball", () =>
            {
                var ball = new GameObject("Ball");
                ball.AddComponent<SpriteRenderer>();
                ball.AddComponent<Rigidbody2D>();
                ball.AddComponent<CircleCollider2D>();
                ball.AddComponent<Ball>();
                return ball;
            });

            Camera cam = Build.MainCamera();
            cam.orthographic = true;
            GameObject camera = cam.gameObject;
            camera.transform.position = new Vector3(0, 0, -10);

            GameObject launch = Build.Root("launch");
            launch.transform.position = new Vector3(0, 4, 0);
            Build.Go("count", launch).AddComponent<TextMesh>();
            Build.Go("line", launch).SetActive(false);
            Build.Go("LaunchPos", launch).transform.localPosition = new Vector3(0, 0.3f, 0);

            GameObject guide = Build.Root("Guide");
            Build.Go("line", guide);
            Build.Go("Hand", guide);
            guide.AddComponent<UIGuide>();

            // The floor, the side triggers that lift a rolling ball and the recycle trigger at the top.
            GameObject floor = Wall("buttom", 0, -5, false);
            GameObject left = Wall("SideL", -2.9f, -4.5f, true);
            GameObject right = Wall("SideR", 2.9f, -4.5f, true);
            GameObject recycle = Wall("Recycle", 0, 5, true);

            GameObject ui = Build.Root("Canvas");
            GameObject hud = Build.Go("HUD", ui);
            GameObject panel = Build.PlayAgainPanel(ui);
            Build.Add<UIManager>(ui, "_goHUD", hud, "_labelCurrentScore", Build.Text(hud, "TextScore"),
                "_labelBestScore", Build.Text(hud, "TextBest"), "_btnHome", Build.Button(hud, "ButtonHome", "Home"),
                "_btnSpeed", Build.Button(hud, "ButtonSpeed", "Speed"), "_goSpeedingText", Build.Text(hud, "TextSpeeding", "x2.5").gameObject,
                "_uiPlayAgain", Build.Add<UIPlayAgain>(panel));

            GameObject mgr = Build.Root("GameMgrBall");
            GameObject states = Build.Go("States", mgr);
            states.AddComponent<InitState>();
            Build.Add<GuideState>(states).enabled = false;
            Build.Add<InputState>(states, "launch", launch).enabled = false;
            Build.Add<BallMoveState>(states).enabled = false;
            Build.Add<CreateShapeState>(states).enabled = false;
            Build.Add<GameOverState>(states).enabled = false;
            GameObject spawns = Build.Go("SpwanManager", mgr);
            spawns.transform.position = new Vector3(-2.75f, -5.5f, 0);
            // Ten rows (SpwanManager.Rows), each with the empty list Unity's serializer would give it.
            for (int i = 0; i < 10; i++)
                Build.Add<SpawnPoint>(Build.Go("container/" + i, spawns), "Shapes", new List<Shape>());
            GameObject overLine = Build.Go("GameOverPos", mgr);
            overLine.transform.position = new Vector3(0, 2.5f, 0);
            Build.Add<GameMgrBall>(mgr, "ObjectPoolManager", Build.Go("PoolMgr", mgr).AddComponent<PoolMgr>(),
                "SpwanManager", spawns.AddComponent<SpwanManager>(), "UIBallMgr", ui.GetComponent<UIManager>(),
                "GameOverPos", overLine.transform,
                "cellColors", new[] { new Color(1f, 0.8f, 0.2f), new Color(1f, 0.4f, 0.2f), new Color(0.8f, 0.1f, 0.3f) });
            // GameMgrBall finds "launch" and GuideState finds "Guide" while waking: those go first.
            Build.Wake(camera, launch, guide, floor, left, right, recycle, ui, mgr);
        }

        /// <summary>A shape prefab: the shape script, its sprite, its collider and the count label.</summary>
        static void Shape<T>(string name) where T : Shape
        {
            Build.Prefab("Ball/" + name, () =>
            {
                var go = new GameObject(name);
                go.AddComponent<SpriteRenderer>();
                go.AddComponent<BoxCollider2D>();
                Build.Go("Text", go).AddComponent<TextMesh>();
                go.AddComponent<T>();
                return go;
            });
        }

        static GameObject Wall(string name, float x, float y, bool trigger)
        {
            GameObject go = Build.Root(name);
            go.transform.position = new Vector3(x, y, 0);
            go.AddComponent<BoxCollider2D>().isTrigger = trigger;
            return go;
        }
    }
}
