/*
 * Drives the login screen, where each of the two login buttons is shown only when its SDKConroller
 * flag is on. If both flags are off, login counts as successful at Start and the camera background
 * turns dark grey. Otherwise the first button asks the SDK to log in and loads the Hall scene from
 * its callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class Login : MonoBehaviour
{
    private Button _btnLogin = null;

    private Button _btnFacebook;
    void Awake()
    {
        _btnLogin = transform.Find("Canvas/ButtonLogin").GetComponent<Button>();
        _btnLogin.onClick.AddListener(OnBtnLoginClick);
        _btnLogin.gameObject.SetActive(SDKConroller.UseWifiLogin);

        _btnFacebook = transform.Find("Canvas/ButtonFaceBookLogin").GetComponent<Button>();
        _btnFacebook.onClick.AddListener(OnBtnFacebookClick);
        _btnFacebook.gameObject.SetActive(SDKConroller.UseFBLogin);
    }

    void Start()
    {
        if(!SDKConroller.UseWifiLogin && !SDKConroller.UseFBLogin)
        {
            GameMgr.IsLoginSuccess = true;
           GameObject.Find("Camera").GetComponent<Camera>().backgroundColor = new Color(54/255f,54/255f,54/255f,1);
        }
    }

    void OnBtnLoginClick()
    {
        SDKConroller.Instance.Login(GoToHallScene);
    }

    void GoToHallScene()
    {
        SceneMgr.Instance.LoadSceneAsync(E_SceneType.Hall);
    }

    void OnBtnFacebookClick()
    {

    }

    void OnInitSuccessCallBack()
    {
    }

}
