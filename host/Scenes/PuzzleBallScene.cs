/*
 * The "PuzzleBall_SelectLevel" scene: the level-select canvas (a scroll view of 60 level buttons,
 * the gift button with its countdown label and effect, the back button) with SelectLevelControler,
 * MonoUtils, and the Sound, Music and Toast objects.
 */
using MiniGames.PuzzleBall;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class PuzzleBallScene
    {
        public const string SceneName = "PuzzleBall_SelectLevel";

        public static void Load()
        {
            GameObject sound = Build.Root("Sound");
            sound.AddComponent<AudioSource>();
            Build.Add<Sound>(sound, "buttonClip", Resources.Load<AudioClip>("PuzzleBall/Button"));
            GameObject music = Build.Root("Music");
            AudioSource track = music.AddComponent<AudioSource>();
            track.clip = Resources.Load<AudioClip>("PuzzleBall/Music");
            track.loop = true;
            music.AddComponent<Music>();
            GameObject toast = Build.Root("Toast");
            Build.Add<Toast>(toast, "label", Build.Text(toast, "Text"));
            GameObject utils = Build.Root("MonoUtils");
            utils.AddComponent<MonoUtils>();

            GameObject canvas = Build.Root("Canvas");
            // A 1000-high view over rows of five 150-high level buttons, laid down from the top.
            RectTransform view = Build.Go("Scroll View", canvas).AddComponent<RectTransform>();
            view.sizeDelta = new Vector2(720, 1000);
            RectTransform content = Build.Go("Viewport/Content", view.gameObject).AddComponent<RectTransform>();
            content.pivot = new Vector2(0.5f, 1);
            content.sizeDelta = new Vector2(720, 12 * 150);
            for (int i = 0; i < 60; i++)
            {
                Button level = Build.Button(content.gameObject, "Level" + (i + 1), (i + 1).ToString());
                level.transform.localPosition = new Vector3((i % 5 - 2) * 140, -(i / 5) * 150 - 75, 0);
            }
            Button gift = Build.Button(canvas, "ButtonGift");
            Text giftLabel = Build.Text(gift.gameObject, "TextTime");
            GameObject effect = Build.Go("Effect", gift.gameObject);
            Button back = Build.Button(canvas, "ButtonBack", "Back");
            var select = Build.Add<SelectLevelControler>(canvas, "scrollContent", content, "scrollRect", view,
                "giftButton", gift, "giftLable", giftLabel, "GoGiftEffect", effect);
            // The scene's persistent listeners.
            gift.onClick.AddListener(select.OnGiftClick);
            back.onClick.AddListener(select.OnBackBtnClick);
            Build.Wake(sound, music, toast, utils, canvas);
        }
    }
}
