/*
 * Keeps named records across restarts: each is written as JSON to its own file under
 * persistentDataPath. GetElement gives null for a key never saved.
 */
using System.IO;
using UnityEngine;

namespace ValriTec
{
    public class GameSerializer
    {
        private static GameSerializer _instance;

        public static GameSerializer Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameSerializer();
                }
                return _instance;
            }
        }

        private static string PathOf(string key)
        {
            return string.Format("{0}/{1}.json", Application.persistentDataPath, key);
        }

        public T GetElement<T>(string key) where T : class
        {
            string path = PathOf(key);
            if (!File.Exists(path))
            {
                return null;
            }
            return JsonUtility.FromJson<T>(File.ReadAllText(path));
        }

        public void SaveElement<T>(T element, string key)
        {
            string path = PathOf(key);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonUtility.ToJson(element));
        }
    }
}
