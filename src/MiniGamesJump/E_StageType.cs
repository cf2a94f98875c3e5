/*
 * Kinds of jump stage; JumpPoolShadow maps each to the shadow it casts.
 */

namespace MiniGamesJump
{
    public enum E_StageType
    {
        CubeNormal,
        CubeSpecial,
        CylinderNormal,
        CylinderSpecial,
        Piano,
        Robot,
        MoFang,
        Chair,
        Unbrella,
        Cup,
        PowNumber,
    }
}
