/*
 * Looks up a per-version switch value from a remote server and caches it. GetVersionSwitch answers
 * at once from PlayerPrefs when "1" or "2" is stored under the app version; otherwise it fetches
 * through the scene instance's coroutine. Network errors and having no connection both report "0".
 */
using System.Collections;
using UnityEngine;

public class HttpPost : MonoBehaviour{

    private static HttpPost instance;
    [SerializeField] private string ip = "http://203.0.113.10:8080/game/";
    private string gameName = "fengkuangtiaoyitiao";
    private string channel = "vivo";

    /// <summary>
    /// Example: with app version 1.2 the address ends in gameName/channel/1.2/, so each release
    /// queries its own value.
    /// </summary>
    private string url {
        get {
            return ip + gameName + "/" + channel + "/" + Application.version+"/";
        }
    }
    void Awake() {
        instance = this;
    }
    public static bool IsNetworkReach() {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    /// <summary>
    /// Needs a HttpPost in the scene whose Awake has run; the callback may run immediately or only
    /// after the download finishes.
    /// </summary>
    public static void GetVersionSwitch(System.Action<string> callback) {
        string result= PlayerPrefs.GetString(Application.version, "0");
        if (result == "1" || result == "2") {
            callback(result);
        } else {
            if (IsNetworkReach()) {
                instance.StartCoroutine(instance.SendGet(instance.url, callback));
            } else {
                Debug.Log("网络不可用");
                callback("0");
            }
        }
        
    }

   IEnumerator SendGet(string _url,System.Action<string> callback) {
        Debug.Log("SendGet");
        WWW getData = new WWW(_url);

        yield return getData;

        if(getData.error!=null){
            Debug.Log(getData.error);
            callback("0");
        }else{
            // Any other reply, including "0", is passed on but not stored, so it is fetched again
            // on the next call.
            if(getData.text == "1" || getData.text == "2") {
                PlayerPrefs.SetString(Application.version, getData.text);
            }
            callback(getData.text);
            Debug.Log(getData.text);
        }
        getData.Dispose();
    }
    IEnumerator SendPost(string _url,WWWForm _wForm) {

        WWW postData = new WWW(_url, _wForm);

        yield return postData;

        if (postData.error != null) {
            Debug.Log(postData.error);
        } else {
            Debug.Log(postData.text);
        }
    }

    void OnDestroy() {
        instance = null;
    }
}
