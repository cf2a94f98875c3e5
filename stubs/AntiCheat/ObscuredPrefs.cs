// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredPrefs: stores values in plain form
// through UnityEngine.PlayerPrefs.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        // A uint is kept in PlayerPrefs' int slot bit for bit.
        public static void SetUInt(string key, uint value)
        {
            PlayerPrefs.SetInt(key, unchecked((int)value));
        }

        public static uint GetUInt(string key, uint defaultValue = 0)
        {
            return unchecked((uint)PlayerPrefs.GetInt(key, unchecked((int)defaultValue)));
        }
    }
}
