/*
 * Waits three seconds after the object starts, then loads the Hall scene through SceneMgr using
 * the default screen fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GotoHall : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(ChangeScene(3));
    }

    public IEnumerator ChangeScene(float delay)
    {
        yield return new WaitForSeconds(delay);
        SceneMgr.Instance.LoadSceneAsync(E_SceneType.Hall);
    }
}
