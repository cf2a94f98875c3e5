/*
 * Button handler that returns to the Hall scene, and does nothing if no SceneMgr exists.
 */
using UnityEngine;

public class HomeBtn : MonoBehaviour
{
    public void OnBtnHomeClick()
    {
        if (SceneMgr.Instance != null)
        {
            SceneMgr.Instance.LoadSceneAsync(E_SceneType.Hall);
        }
    }
}
