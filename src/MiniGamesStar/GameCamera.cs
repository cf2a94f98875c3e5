/*
 * Sizes the orthographic camera so the visible width is always 720 world units, then anchors the
 * star board's bottom-left corner and the score flight target relative to that height.
 */
using UnityEngine;

namespace MiniGamesStar {
    public class GameCamera : MonoBehaviour
    {
        //施工之前应该是-360,-640,-288,-16的比例
        //视口区域缩小
        float HeightBetweenBottom = 100;
        public Transform TransStarRoot;
        void Awake()
        {
            var tCamera = GetComponent<Camera>();
            // World height for a 720-unit width. For a 1080x1920 screen this gives 1280, so
            // orthographicSize is 640. The ratio 1.777 is not below 1.45, so the 100-unit bottom
            // gap is kept: the root sits at (-360, -540) and FlyScoreEndPoint at y = 640 -
            // 640*145/640 = 495.
            float tHeight = UnityEngine.Screen.height * 720 * 1.0f / UnityEngine.Screen.width;
            tCamera.orthographicSize = tHeight * 0.5f;
            if (UnityEngine.Screen.height * 1.0f / UnityEngine.Screen.width < 1.45f)//1280/720=1.7777
            {
                HeightBetweenBottom = 0;
            }

            TransStarRoot.localPosition = new Vector3(-360, -tCamera.orthographicSize + HeightBetweenBottom, 0); //星星底部上移
            MatchMgr.FlyScoreEndPoint = Vector3.up * (tCamera.orthographicSize - tCamera.orthographicSize * (145 * 1.0f / 640));

        }
    }
}
