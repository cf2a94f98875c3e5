/*
 * Asks the server for a version switch on Awake and, when the reply arrives, turns it into a
 * start-screen type and enters the hall through SDKManager.
 */
using admob;
using AdmobSDK;
using System.Collections;
using UnityEngine;

public class SplashBanner : MonoBehaviour
{
    private static System.Action<string> mp;

    private void Awake()
    {
        HttpPost.GetVersionSwitch(OnResult);
    }

    private void OnResult(string ret)
    {
        Debug.Log("服务器验证返回： " + ret);

        E_StartUpType type = E_StartUpType.Addit;
        // Only "0", "1" and "2" are recognised; any other reply, including null, keeps the Addit
        // default set above.
        switch (ret)
        {
            case "0":
                type = E_StartUpType.Addit;
                break;

            case "1":
                type = E_StartUpType.FirstUI;
                break;

            case "2":
                type = E_StartUpType.SecondUI;
                break;
        }
        SDKManager.Instance.GoToHall(type);
    }

    private void ShowBannerGoHall()
    {
        // Oppo enters the hall at once and XiaoMi only shows the full-screen ad. Other networks
        // show it, then enter the hall after three scaled seconds in DelayGoHall.
        if (SDKManager.Instance.IsSDK(E_AdType.Oppo))
        {
            SDKManager.Instance.GoToHall(E_StartUpType.FirstUI);
        }
        else if (SDKManager.Instance.IsSDK(E_AdType.XiaoMi))
        {
            SDKManager.Instance.ShowFullBaner();
        }
        else//其他sdk 显示全屏
        {
            SDKManager.Instance.ShowFullBaner();
            StartCoroutine(DelayGoHall());
        }
    }

    IEnumerator DelayGoHall()
    {
        yield return new WaitForSeconds(3);
        SDKManager.Instance.GoToHall(E_StartUpType.FirstUI);
    }
}
