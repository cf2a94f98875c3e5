/*
 * The "Tower" scene: the GameManager with its block prefab (BlockProperties over a child cube
 * 3 x 0.5) and its Perfect label prefab, the LevelManager, and the canvas with the UIManager's
 * texts, the play-again panel and the sound buttons wired as the scene does.
 */
using MiniGames.Tower;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class TowerScene
    {
        public const string SceneName = "Tower";

        public static void Load()
        {
            GameObject block = Build.Prefab(null, () =>
            {
                var go = new GameObject("Block");
                GameObject cube = Build.Go("Cube", go);
                cube.transform.localScale = new Vector3(3f, 0.5f, 3f);
                cube.AddComponent<MeshRenderer>();
                go.AddComponent<BlockProperties>();
                return go;
            });
            GameObject perfect = Build.Prefab(null, () =>
            {
                var go = new GameObject("Perfect");
                go.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("Sound/applause");
                GameObject label = Build.Go("Label", go);
                Build.Add<Perfect>(go, "_labelText", label.AddComponent<TextMesh>());
                return go;
            });

            GameObject levels = Build.Root("LevelManager");
            LevelManager levelManager = levels.AddComponent<LevelManager>();
            GameObject mgr = Build.Root("GameManager");
            Build.Add<MiniGames.Tower.GameManager>(mgr, "levelManager", levelManager, "blockPrefab", block, "perfectPrefab", perfect);

            GameObject canvas = Build.Root("Canvas");
            GameObject panel = Build.PlayAgainPanel(canvas);
            UIManager ui = Build.Add<UIManager>(canvas, "infoText", Build.Text(canvas, "TextInfo", "点击开始"),
                "counterText", Build.Text(canvas, "TextCounter", "0"), "levelText", Build.Text(canvas, "TextLevel"),
                "challengeText", Build.Text(canvas, "TextChallenge"), "notificationText", Build.Text(canvas, "TextNotification"),
                "_goUiPlayAgain", panel);
            Build.Button(canvas, "ButtonSoundOn", "声音开").onClick.AddListener(ui.onClickSoundOnButton);
            Build.Button(canvas, "ButtonSoundOff", "声音关").onClick.AddListener(ui.onClickSoundOffButton);
            // The UI listens first, so a challenge completed at game over keeps its notice showing.
            Build.Wake(canvas, mgr, levels);
        }
    }
}
