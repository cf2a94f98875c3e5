/*
 * The "Game2048" scene: the score, best and time labels, the tutorial, win and game-over panels,
 * the back and restart buttons, MaterialManager with a material per tile value, and GameMgr2048
 * with its tile prefab (TileBehavior, a renderer and a number label), receiving drags.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ValriTec;

namespace Host
{
    public static class Game2048Scene
    {
        public const string SceneName = "Game2048";

        public static void Load()
        {
            GameObject tile = Build.Prefab(null, () =>
            {
                var go = new GameObject("Tile");
                go.AddComponent<MeshRenderer>();
                Build.Go("Label", go).AddComponent<TextMesh>();
                go.AddComponent<TileBehavior>();
                return go;
            });

            GameObject camera = Build.MainCamera().gameObject;
            GameObject events = Build.Root("EventSystem");
            events.AddComponent<EventSystem>();
            GameObject canvas = Build.Root("Canvas");
            Build.Text(canvas, "CurrentScoreLabel", "0");
            Build.Text(canvas, "BestScoreLabel", "0");
            Build.Text(canvas, "TimeLabel", "00:00");
            Panel(canvas, "Tutorial", "Swipe to join equal tiles", true);
            Panel(canvas, "WinPanel", "You win!", false);
            GameObject gameOver = Panel(canvas, "GameOverPanel", "Game over", false);
            Button back = Build.Button(canvas, "BackBtn", "Back");
            Build.LoadLevelButton(canvas, "RestartBtn", "Restart", SceneName);

            var materials = new List<Material>();
            for (int value = 2; value <= 2048; value *= 2)
                materials.Add(new Material { name = value.ToString() });
            GameObject materialMgr = Build.Root("MaterialManager");
            Build.Add<MaterialManager>(materialMgr, "materials", materials);

            GameObject board = Build.Root("GameMgr2048");
            GameMgr2048 mgr = Build.Add<GameMgr2048>(board, "tilePrefab", tile, "tileWidth", 1.1f, "tileHeight", 1.1f,
                "boardSize", 4, "dragGap", 20, "totalCells", 0, "GameOverPanel", gameOver);
            back.onClick.AddListener(mgr.OnBackHomeBtnClick);
            Build.Wake(camera, events, canvas, materialMgr, board);
        }

        /// <summary>
        /// A UIScreenDisplay panel with one line of text, shown or hidden at the start.
        /// </summary>
        static GameObject Panel(GameObject canvas, string name, string text, bool shown)
        {
            GameObject panel = Build.Go(name, canvas);
            panel.AddComponent<UIScreenDisplay>();
            Build.Text(panel, "Text", text).gameObject.SetActive(shown);
            return panel;
        }
    }
}
