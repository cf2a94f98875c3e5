/*
 * Save slots of SaveMgr; each name is the file name under persistentDataPath.
 */

public enum E_SaveType
{
    StarScece,
}
