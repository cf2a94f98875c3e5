/*
 * Button handler that loads levelName asynchronously through SceneMgr, or calls DebugUtil.Error
 * when no SceneMgr instance exists.
 */
using UnityEngine;

namespace ValriTec
{
    public class UILoadLevel : MonoBehaviour
    {
        public string levelName;

        public void OnLoadLevel()
        {
            if (SceneMgr.Instance != null)
            {
                SceneMgr.Instance.LoadSceneAsync(levelName, true);
            }
            else
            {
                DebugUtil.Error("从_Init场景启动", true);
            }
        }
    }
}
