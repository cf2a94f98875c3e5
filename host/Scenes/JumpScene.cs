/*
 * The "JumpNew" scene: the Jump GameMgr with its camera, labels, sounds, sound toggle and play-again
 * panel; the floor plane, the trail, the shadow pool, the stage root, the player, and the prefabs
 * Jump/JumpArriveCenter and Jump/Stage/Stage_1..33. Stage_28..30 are Mofang, Robot and Piano, after
 * the Box_028..030 children those scripts look up; the others take the plain kinds in turn (not
 * PowNumber: JumpPoolShadow keeps no shadow for it).
 */
using MiniGamesJump;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static class JumpScene
    {
        public const string SceneName = "JumpNew";

        static readonly E_StageType[] Kinds =
        {
            E_StageType.CubeNormal, E_StageType.CylinderNormal, E_StageType.CubeSpecial,
            E_StageType.CylinderSpecial, E_StageType.Chair, E_StageType.Unbrella, E_StageType.Cup,
        };

        public static void Load()
        {
            Build.Prefab("Jump/JumpArriveCenter", () => new GameObject("JumpArriveCenter"));
            for (int n = 1; n <= JumpPoolStage.STAGE_CNT; n++)
            {
                int num = n;
                Build.Prefab("Jump/Stage/Stage_" + n, () => Stage(num));
            }

            GameObject camera = Build.MainCamera().gameObject;
            camera.transform.position = new Vector3(-1.5f, 2.2f, -2f);
            GameObject events = Build.Root("EventSystem");
            events.AddComponent<EventSystem>();
            GameObject env = Build.Root("Env");
            GameObject plane = Build.Go("Plane", env);
            plane.tag = "Jump_Ground";
            plane.AddComponent<MeshRenderer>().sharedMaterial = new Material();
            plane.AddComponent<BoxCollider>().size = new Vector3(100f, 0.01f, 100f);
            GameObject trail = Build.Root("TrailRoot");
            Build.Go("Trail", trail);
            GameObject shadows = Build.Root("StageShadowRoot");
            foreach (string name in new[] { "ShadowCube", "ShadowCylinder", "ShadowUmbrella", "ShadowChair", "ShadowCup" })
                Build.Go(name, shadows);
            shadows.AddComponent<JumpPoolShadow>();
            GameObject stages = Build.Root("StageRoot");

            // The player's parent moves and turns in the jump; the player squats and holds the body.
            GameObject playerRoot = Build.Root("Player");
            GameObject body = Build.Go("JumpPlayer", playerRoot);
            body.transform.localPosition = 0.21f * Vector3.down;
            Build.Go("AnimArriveCenter", body).AddComponent<MeshRenderer>();
            Build.Go("TrailTarget", body);
            Build.Go("ParticleReadyJump", body);
            Build.Go("ParticleArrive", body).AddComponent<ParticleSystem>();
            Build.Go("ParticlePiano", body);
            body.AddComponent<Rigidbody>();
            body.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.4f, 0.3f);
            JumpPlayer player = body.AddComponent<JumpPlayer>();

            GameObject canvas = Build.Root("Canvas");
            Button exit = Build.Button(canvas, "ButtonExit", "Home");
            Text info = Build.Text(canvas, "LabelJumpInfo");
            Text total = Build.Text(canvas, "LabelTotalScore", "0");
            Text score = Build.Text(canvas, "LabelScore");
            Toggle sound = Build.Go("ToggleSound", canvas).AddComponent<Toggle>();
            GameObject panel = Build.PlayAgainPanel(canvas);

            GameObject mgr = Build.Root("GameMgr");
            Build.Add<MiniGamesJump.GameMgr>(mgr, "Player", player, "ExitBtn", exit,
                "TransCamera", camera.transform, "LabelJumpInfo", info, "LabelTotalScore", total,
                "LabelScore", score, "GoUIPlayAgain", panel, "SoundToggle", sound,
                "SoundStart", Resources.Load<AudioClip>("Sound/JumpStart"),
                "SoundEnd", Resources.Load<AudioClip>("Sound/JumpDead"),
                "SoundDunxia", Resources.Load<AudioClip>("Sound/JumpDunXia"),
                "AudioArriveCenter", Source(mgr, "Sound/JumpArrive"),
                "AudioStageDown", Source(mgr, "Sound/JumpArriveNormal"),
                "AudioMusic", Source(mgr, null));
            Build.Wake(camera, events, env, trail, shadows, stages, playerRoot, canvas, mgr);
        }

        static AudioSource Source(GameObject go, string clip)
        {
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip == null ? null : Resources.Load<AudioClip>(clip);
            return source;
        }

        /// <summary>
        /// Stage_n: a 0.75-wide, 0.45-high box standing on its origin, tagged Jump_Stage on the
        /// "Stage" layer (the player's landing ray skips Default).
        /// </summary>
        static GameObject Stage(int n)
        {
            var go = new GameObject("Stage_" + n);
            go.tag = "Jump_Stage";
            go.layer = LayerMask.NameToLayer("Stage");
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = new Vector3(0.75f, 0.45f, 0.75f);
            box.center = new Vector3(0f, 0.225f, 0f);
            if (n >= 28 && n <= 30)
                Build.Go("Box_0" + n + "_up", go);
            if (n == 28)
                go.AddComponent<StageMofang>();
            else if (n == 29)
                go.AddComponent<StageRobot>();
            else if (n == 30)
                go.AddComponent<StagePiano>();
            else
                Build.Add<StageBase>(go, "StageType", Kinds[(n - 1) % Kinds.Length]);
            return go;
        }
    }
}
