/*
 * Menu button handler that stores its rows, cols and bombs in ModuleLevel's static fields and then
 * loads levelName through SceneMgr, where GameManager reads those values to build the board. With
 * no SceneMgr instance it calls DebugUtil.Error instead.
 */
using UnityEngine;

namespace MiniGamesMine
{
    public class LoadGameOnClick : MonoBehaviour {

        public int rows;
        public int cols;
        public int bombs;
        public string levelName;

    	public void OnClick()
    	{
            ModuleLevel.rows = rows;
            ModuleLevel.cols = cols;
            ModuleLevel.bombs = bombs;

    		if (SceneMgr.Instance != null)
            {
                SceneMgr.Instance.LoadSceneAsync(levelName, true);
    		}
    		else
    		{
                DebugUtil.Error("从_init场景启动", true);
    		}
    	}
    }

}
