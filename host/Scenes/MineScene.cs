/*
 * Minesweeper: the "MineMenu" scene with its level buttons, and the "Mine" scene: GameManager,
 * BoardManager with its cell prefab, the panning camera that joins taps to cells, and the GUIManager
 * canvas with the counters, the clocks, the flag switch and the game-over and win panels, whose
 * buttons load the menu or the hall through UILoadLevel.
 */
using MiniGamesMine;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Builds the level menu: each button carries its board size and bomb count to the Mine scene,
    /// for example Hard with 30 rows, 16 columns and 99 bombs.
    /// </summary>
    public static class MineMenuScene
    {
        public const string SceneName = "MineMenu";

        public static void Load()
        {
            // The camera and the canvas go to Build.Wake only after every level button has been
            // added to the canvas.
            GameObject camera = Build.MainCamera().gameObject;
            GameObject canvas = Build.Root("Canvas");
            Level(canvas, "Easy", 9, 9, 10);
            Level(canvas, "Medium", 16, 16, 40);
            Level(canvas, "Hard", 30, 16, 99);
            Build.Wake(camera, canvas);
        }

        /// <summary>
        /// The button's object name and its caption are both the level name, so Medium makes a
        /// "Medium" button that passes 16, 16 and 40 and loads "Mine".
        /// </summary>
        static void Level(GameObject canvas, string name, int rows, int cols, int bombs)
        {
            Button btn = Build.Button(canvas, name, name);
            // Build.Add takes name and value pairs, and the returned LoadGameOnClick's OnClick
            // becomes the click listener.
            btn.onClick.AddListener(Build.Add<LoadGameOnClick>(btn.gameObject,
                "rows", rows, "cols", cols, "bombs", bombs, "levelName", MineScene.SceneName).OnClick);
        }
    }

    public static class MineScene
    {
        public const string SceneName = "Mine";

        /// <summary>
        /// The prefabs come first because the cell prefab refers to the number, bomb and explosion
        /// prefabs, and the GameManager comes last because it takes the BoardManager and GUIManager
        /// built before it.
        /// </summary>
        public static void Load()
        {
            GameObject text = Build.Prefab(null, () =>
            {
                var go = new GameObject("Number");
                go.AddComponent<TextMesh>();
                go.AddComponent<TextBehavior>();
                return go;
            });
            GameObject bomb = Build.Prefab(null, () =>
            {
                var go = new GameObject("Bomb");
                go.AddComponent<MeshRenderer>();
                go.AddComponent<RotateRandom>();
                return go;
            });
            GameObject explosion = Build.Prefab(null, () =>
            {
                var go = new GameObject("Explosion");
                go.AddComponent<ParticleSystem>();
                return go;
            });
            // The cell holds a flag child and hands CellBehavior the three prefabs above and two
            // fresh materials named Covered and Opened.
            GameObject cell = Build.Prefab(null, () =>
            {
                var go = new GameObject("Cell");
                go.AddComponent<MeshRenderer>();
                go.AddComponent<BoxCollider>();
                GameObject flag = Build.Go("Flag", go);
                flag.AddComponent<MeshRenderer>();
                Build.Add<CellBehavior>(go, "textObject", text, "flagMark", flag, "bomb", bomb,
                    "bombExplossion", explosion, "coveredMaterial", new Material { name = "Covered" },
                    "openedMaterial", new Material { name = "Opened" });
                return go;
            });

            // With the camera at z -10 looking at the board, an orthographicSize of 8 shows 16
            // world units from the bottom of the view to the top.
            Camera cam = Build.MainCamera();
            GameObject camera = cam.gameObject;
            camera.transform.position = new Vector3(0, 0, -10);
            cam.orthographic = true;
            cam.orthographicSize = 8;
            // panScale makes a drag move the board by as much as the pointer at the starting zoom.
            Build.Add<RBCameraPinchZoom>(camera, "selectedCamera", cam, "panMovement", PanType.XY,
                "orthoPinch", true, "wheelZoom", true, "MINSCALE", 3f, "MAXSCALE", 10f, "panScale", 16f / 1280f);
            camera.AddComponent<CellTapper>();

            // BoardManager gets the cell prefab and is passed on to the GameManager below.
            GameObject board = Build.Root("BoardManager");
            BoardManager boardMgr = Build.Add<BoardManager>(board, "cellPrefab", cell);

            GameObject canvas = Build.Root("Canvas");
            // The Flags and Bombs labels are found again by these names with transform.Find a few
            // lines down, so the names must match.
            Build.Text(canvas, "Flags", "0");
            Build.Text(canvas, "Bombs", "0");
            Build.Text(canvas, "Time", "0").gameObject.AddComponent<UpdateTime>();
            Build.Text(canvas, "TimePerBomb", "0").gameObject.AddComponent<UpdateTimePerBomb>();
            // The flag switch is a bare Toggle with a "Label" text child reading Flag.
            Toggle flagToggle = Build.Go("FlagToggle", canvas).AddComponent<Toggle>();
            Build.Text(flagToggle.gameObject, "Label", "Flag");
            GUIManager gui = Build.Add<GUIManager>(canvas, "labelFlags", canvas.transform.Find("Flags").GetComponent<Text>(),
                "labelBombs", canvas.transform.Find("Bombs").GetComponent<Text>(), "toggleFlag", flagToggle,
                "goGameOver", Panel(canvas, "GameOver", "Game over"), "goWin", Panel(canvas, "Win", "You win!"));
            // The paths such as "GameOver/MenuBtn" rely on Panel having made the GameOver and Win
            // objects in the GUIManager call above. Each panel gets one button for the menu and
            // one for the hall.
            foreach (string panel in new[] { "GameOver", "Win" })
            {
                Build.LoadLevelButton(canvas, panel + "/MenuBtn", "Menu", MineMenuScene.SceneName);
                Build.LoadLevelButton(canvas, panel + "/HallBtn", "Hall", HallScene.SceneName);
            }

            GameObject mgr = Build.Root("GameManager");
            // The manager type is written with its namespace.
            Build.Add<MiniGamesMine.GameManager>(mgr, "BoardMgr", boardMgr, "GUIMgr", gui);
            // Every root built here is woken in one call, in the order camera, board, canvas and
            // then manager.
            Build.Wake(camera, board, canvas, mgr);
        }

        /// <summary>
        /// Makes a named child of the canvas with a "Text" child that shows the message, and
        /// returns it so the GUIManager can take it as goGameOver or goWin.
        /// </summary>
        static GameObject Panel(GameObject canvas, string name, string text)
        {
            GameObject panel = Build.Go(name, canvas);
            Build.Text(panel, "Text", text);
            return panel;
        }
    }
}
