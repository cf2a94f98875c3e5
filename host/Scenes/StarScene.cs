/*
 * The "Star" scene: the game camera over the star board, MatchLayer/StarRoot with the colour menu
 * and the hammer, and GameMgrStar with its clips, particle prefabs and the flying score label.
 * On the 720x1280 screen the star in column x, row y (from the bottom left) is at (72x+36, 72y+136).
 */
using MiniGamesStar;
using UnityEngine;

namespace Host
{
    public static class StarScene
    {
        public const string SceneName = "Star";

        public static void Load()
        {
            GameObject match = Build.Root("MatchLayer");
            GameObject starRoot = Build.Go("StarRoot", match);
            GameObject menu = Build.Go("ChangeColor", starRoot);
            // The colour menu: five 72-pixel items in a row above the arrow that points at the star.
            for (int i = 0; i < 5; i++)
            {
                GameObject item = Build.Go("Item" + (i + 1), menu);
                item.AddComponent<SpriteRenderer>();
                item.transform.localPosition = new Vector3((i - 2) * 80, 72, 0);
            }
            Build.Go("Arrow", menu);
            Build.Go("Hammer", starRoot);

            Camera cam = Build.MainCamera("GameCamera");
            cam.orthographic = true;
            GameObject camera = cam.gameObject;
            Build.Add<GameCamera>(camera, "TransStarRoot", starRoot.transform);

            GameObject mgr = Build.Root("GameMgrStar");
            AudioSource fall = mgr.AddComponent<AudioSource>();
            Build.Add<GameMgrStar>(mgr,
                "AudioBtnClick", new AudioClip { name = "button_start", length = 0.2f },
                "AudioFall", new AudioClip { name = "fall", length = 0.2f },
                "AudioSourceFall", fall,
                "ParticleBlueBlockItem", Particle("BlueBlock"), "ParticleRedBlockItem", Particle("RedBlock"),
                "ParticleYellowBlockItem", Particle("YellowBlock"), "ParticleGreenBlockItem", Particle("GreenBlock"),
                "ParticlePurpleBlockItem", Particle("PurpleBlock"), "ParticleStar", Particle("Star"),
                "ParticlePoint", Particle("Point"), "ParticleRewardBg", Particle("RewardBg"),
                "ParticleRain", Particle("Rain"),
                "ScorePreb", Build.Prefab(null, () =>
                {
                    var go = new GameObject("Score");
                    go.AddComponent<TextMesh>();
                    go.AddComponent<MeshRenderer>();
                    return go;
                }));
            Build.Wake(camera, match, mgr);
        }

        static GameObject Particle(string name)
        {
            return Build.Prefab(null, () =>
            {
                var go = new GameObject("Particle" + name);
                go.AddComponent<ParticleSystem>();
                return go;
            });
        }
    }
}
