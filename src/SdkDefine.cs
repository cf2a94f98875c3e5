/*
 * Which ad network SDKManager builds, how the hall starts up (the version server's switch), and
 * the analytics events the games record through SDKConroller.
 */

public enum E_AdType
{
    Google,
    Google4399S,
    Oppo,
    XiaoMi,
    Tencent,
    Vivo,
}

public enum E_StartUpType
{
    Addit,
    FirstUI,
    SecondUI,
}

public enum DefineSdkEvent
{
    PassLevel_PuzzleNum,
    PassLevel_Jump,
    Begin_BallTYT,
    PassLevel_PopStar,
    Ad_Star_GetLooseItem,
    Ad_Star_JiaYou,
    Ad_Star_Recovery,
}
