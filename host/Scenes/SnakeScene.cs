/*
 * The "Snake" scene: GameMgrSnake with its pool of block, food, wall and body prefabs, the player
 * with the "Body" root its pieces hang under, the camera, and the canvas with the score, the tip
 * and the play-again panel, whose play-again button calls GameMgrSnake.ReStartGame.
 */
using MiniGames.Snake;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class SnakeScene
    {
        public const string SceneName = "Snake";

        public static void Load()
        {
            GameObject block = Build.Prefab(null, () =>
            {
                GameObject go = Piece(new GameObject("Block"), "Count");
                Build.Go("Square", go).AddComponent<SpriteRenderer>();
                return go;
            });
            GameObject food = Build.Prefab(null, () => Piece(new GameObject("Food"), "Num"));
            food.GetComponent<Collider2D>().isTrigger = true;
            GameObject wall = Build.Prefab(null, () => Piece(new GameObject("Wall"), null));
            GameObject snake = Build.Prefab(null, () => new GameObject("SnakeBody"));

            Camera cam = Build.MainCamera();
            GameObject camera = cam.gameObject;
            cam.orthographic = true;
            cam.orthographicSize = 640;
            camera.transform.position = new Vector3(0, 0, -10);
            GameObject body = Build.Root("Body");
            GameObject player = Piece(Build.Root("Player"), "Num");
            player.AddComponent<Rigidbody2D>().gravityScale = 0;
            Build.Go("Circle", player);
            Player p = player.AddComponent<Player>();
            GameObject container = Build.Root("BlockContainer");
            GameObject pool = Build.Root("PoolMgr");
            Build.Add<PoolMgr>(pool, "PrefabSnake", snake, "PrefabBlock", block, "PrefabFood", food, "PrefabWall", wall);

            GameObject canvas = Build.Root("Canvas");
            Text score = Build.Text(canvas, "TextScore", "0");
            GameObject tip = Build.Text(canvas, "TextTip", "按住屏幕左右滑动").gameObject;
            GameObject panel = Build.PlayAgainPanel(canvas);
            Button again = panel.transform.Find("ButtonPlayAgain").GetComponent<Button>();
            UIPlayAgain ui = panel.AddComponent<UIPlayAgain>();

            GameObject mgr = Build.Root("GameMgrSnake");
            GameMgrSnake game = Build.Add<GameMgrSnake>(mgr,
                "cellColors", new[] { Color.cyan, Color.yellow, Color.red, Color.magenta }, "colorStep", 10,
                "_numberOfColumn", 5, "BlockContainer", container.transform, "_player", p,
                "_transCamera", camera.transform, "_gaiLvEmpty", 30f, "_gaiLvBlock", 30f, "_gaiLvFood", 20f,
                "_gaiLvWall", 20f, "_uiPlayAgain", ui, "_labelScore", score, "_goTipLabel", tip,
                "_blockDestroyInterval", 0.3f);
            // The scene's persistent listener: nothing in the code calls ReStartGame.
            again.onClick.AddListener(game.ReStartGame);
            Build.Wake(camera, body, player, container, pool, canvas, mgr);
        }

        /// <summary>
        /// A board piece or the player: a 2D collider and, given a label name, a child with a TextMesh.
        /// </summary>
        static GameObject Piece(GameObject go, string label)
        {
            go.AddComponent<BoxCollider2D>();
            if (label != null)
            {
                GameObject text = Build.Go(label, go);
                text.AddComponent<TextMesh>();
                text.AddComponent<MeshRenderer>();
            }
            return go;
        }
    }
}
