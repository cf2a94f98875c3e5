/*
 * Integer IDs for sounds. Codes starting at 1001 are background music tracks, and codes starting
 * at 2001 are one-shot effects for the star and jump modes.
 */
using UnityEngine;

public class SoundDefine
{
    /// <summary>  背景音乐-星星 </summary>
    public const int Star_Bg_GuZhang = 1001;
    /// <summary>
    /// Keep new music in the 1000s and new effects in the 2000s, so that each ID's kind can be read
    /// from its range.
    /// </summary>
    public const int Star_Bg_GameOver = 1002;
    /// <summary> 声音 ：点击主页按钮</summary>
    public const int Star_ClickButton = 2001;
    /// <summary> 声音：点赞 </summary>
    public const int Star_PopStar = 2002;
    /// <summary> 声音：选中 </summary>
    public const int Star_Select = 2003;
    /// <summary> 声音：左右基座活动时间 </summary>
    public const int Jump_Start = 2004;
    /// <summary> 声音：到达中间目标基座 </summary>
    public const int Jump_ArriveCenter = 2005;
    /// <summary> 声音：到达非中间目标基座  </summary>
    public const int Jump_ArriveNormal = 2006;
    /// <summary> 声音：死亡 </summary>
    public const int Jump_Dead = 2007;
    /// <summary> 声音：当前选中头像消失  （噗通入水声）</summary>
    public const int Jump_DunXia = 2008;

}
