/*
 * Stores and reloads objects as JSON text files in Unity's persistent data folder, one "<enum
 * name>.msg" file per save type. Both methods build the same path, so data saved under a type
 * loads back under it; errors are logged, not thrown.
 */
using System;
using System.IO;
using UnityEngine;

public class SaveMgr
{
    public static T LoadFile<T>(E_SaveType saveType) where T : class, new()
    {
        try
        {
            T data = null;
            string filePath = string.Format("{0}/{1}.msg", Application.persistentDataPath, saveType.ToString());
            if (File.Exists(filePath))
            {
                data = JsonUtility.FromJson<T>(File.ReadAllText(filePath));
            }
            else
            {
                // A missing file gives a fresh default object, so first runs still get usable
                // data.
                data = new T();
            }

            return data;
        }
        catch (System.Exception e)
        {
            DebugUtil.Error("LoadFile has error, saveType = " + saveType.ToString() + "   " + e.ToString(), true);
            // Callers get null only when reading or parsing fails.
            return null;
        }
    }

    public static void SaveFile<T>(E_SaveType saveType, T objClass)
    {
        if (objClass == null)
        {
            // A null object writes nothing, leaving any existing file untouched.
            return;
        }

        try
        {
            string filePath = string.Format("{0}/{1}.msg", Application.persistentDataPath, saveType.ToString());
            File.WriteAllText(filePath, JsonUtility.ToJson(objClass));
        }
        catch (System.Exception e)
        {
            DebugUtil.Error("Save has error, saveType = " + saveType.ToString() + "   " + e.ToString(), true);
        }
    }
}
