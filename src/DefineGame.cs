/*
 * Fixed layout constants: a 720x1280 design resolution, sort orders for star and jump items, a
 * jump height, a colour-change period and FairyGUI package paths.
 */
using UnityEngine;

public class DefineGame
{
    // 配置标准分辨率
    public const int DESIGN_WIDTH = 720;
    public const int DESIGN_HEIGHT = 1280;
    // UI层级配置
    public const int SortOrder_WhiteBorder = 0;
    /// <summary>
    /// These sort orders are ranks relative to one another, not a sequence, so keep their relative
    /// order when adding layers.
    /// </summary>
    public const int SortOrder_WhiteBorderJump = 2;
    public const int SortOrder_StarItem = 1;
    public const int SortOrder_JumpItem = 4;
    public const int SortOrder_BlockScore = 12;
    // 飞行选中弹出高度
    public const int Select_Jump_Height = 22;
    // 点击小关卡复活颜色更改周期
    public const int ClickCloseChangeColor = 10;
    // 资源路径
    public const string PackageResPath_Star = "Star/UI";
    public const string PackageResPath_Hall = "Hall/UI";

}
