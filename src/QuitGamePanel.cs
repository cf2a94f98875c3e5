/*
 * Quit confirmation dialog. A single scene instance registers itself, wires its buttons and hides
 * itself in Awake. OpenPanel toggles it and fills the text with a random tip each time it opens,
 * and quitting itself is left to SDKManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
public class QuitGamePanel : MonoBehaviour {

    private static QuitGamePanel instance;
    Text Desc;

    /// <summary>
    /// Expects a Button on the root and the children BG/Back, BG/Quit and BG/Text; the object must
    /// start active for Awake to run and register it.
    /// </summary>
    private void Awake() {
        instance = this;
        transform.GetComponent<Button>().onClick.AddListener(Close);
        transform.Find("BG/Back").GetComponent<Button>().onClick.AddListener(Close);
        transform.Find("BG/Quit").GetComponent<Button>().onClick.AddListener(ExitGame);
        Desc = transform.Find("BG/Text").GetComponent<Text>();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Does nothing when no panel has registered.
    /// </summary>
    public static void OpenPanel() {
        Debug.Log("open QuitGamePanel");
        if (instance != null) {
            instance.Open();
        }
    }


    void Open() {
        Debug.Log("open QuitGamePanel " + gameObject.activeSelf);
        if (gameObject.activeSelf) {
            Close();
        } else {
            gameObject.SetActive(true);
            Desc.text = TipsInfo.Desc;
        }
    }

    private void Close()
    {
        gameObject.SetActive(false);
    }

    private void ExitGame() {
        SDKManager.Instance.QuitApplication();
    }
}
public static class TipsInfo
{
    /// <summary>
    /// Public and mutable, so tips added or removed later change what Desc can return.
    /// </summary>
    public static List<string> Tips;
    static TipsInfo()
    {
        Tips = new List<string>();
        Tips.Add("谢谢你的每一次支持");
        Tips.Add("你多玩一分钟就是多支持我们一分钟");
        Tips.Add("你多看一条广告就是多支持我们一次");
        Tips.Add("你的下载就是对我们的支持");
        Tips.Add("你的每次打开就是再一次支持");
        Tips.Add("你就是我们的上帝");
        Tips.Add("我们就是独立的程序猿");
        Tips.Add("程序猿最讨厌康熙的哪个儿子？");
        Tips.Add("程序猿最讨厌胤禩。因为他是八阿哥（bug");
        Tips.Add("面试官问：你毕业才两年，这三年工作经验是怎么来的？ 程序员答：加班。");
        Tips.Add("世界上最远的距离，是我在if里你在else里，虽然经常一起出现，但却永不结伴执行。");
        Tips.Add("前端工程师说，我去交友网站找女朋友去了。朋友问，找到了么？工程师说，找到了他们页面的一个bug。");
        Tips.Add("程序员最讨厌的四件事：写注释、写文档、别人不写注释、别人不写文档……");
        Tips.Add("我发现这个开发团队有毒");
        Tips.Add("阿强，你老啦！");
        Tips.Add("小明，你真牛！");
        Tips.Add("小伙子，去哪了！");
        Tips.Add("人生啊，猿生啊！");
        Tips.Add("上帝啊，你可以点一下广告吗！");
    }

    public static string Desc
    {
        get {
            // Random.Range with int arguments excludes the upper bound, so with 19 tips the index
            // runs from 0 to 18; an empty list would throw.
            return Tips[UnityEngine.Random.Range(0, Tips.Count)];
        }
    }

}
