// Stand-in for UnityEngine's Resources, TextAsset, AssetBundle and WWW: assets come from host-registered
// prefabs (Resources.Add) or from the repository's Resources/ folder; WWW reads files or fetches http.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Resources.Load looks at host-registered assets before files under the repository's Resources
    /// folder; there the extension decides between text, image and sound, and each file yields one
    /// cached object. AssetBundle finds its assets by name through Resources, and WWW either
    /// fetches http on a task or reads a local file. TextAsset here gives text only and lacks
    /// Unity's bytes property.
    /// </summary>
    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            _bytes = Encoding.UTF8.GetBytes(text);
        }

        internal TextAsset(byte[] bytes)
        {
            _bytes = bytes;
        }

        public string text
        {
            get { return new StreamReader(new MemoryStream(_bytes), Encoding.UTF8, true).ReadToEnd(); }
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> _registered = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();
        private static readonly string[] _textExts = { ".txt", ".xml", ".csv", ".json", ".bytes" };
        private static readonly string[] _imageExts = { ".png", ".jpg" };
        private static readonly string[] _soundExts = { ".wav", ".ogg", ".mp3" };

        /// <summary>Registers a host-built asset (a prefab from EngineLoop.BuildAsset) under path (stand-in only).</summary>
        public static void Add(string path, Object asset)
        {
            if (string.IsNullOrEmpty(asset.name))
            {
                asset.name = Path.GetFileName(path);
            }
            _registered[path] = asset;
        }

        internal static void Reset()
        {
            _registered.Clear();
            _loaded.Clear();
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        /// <summary>A registered asset first, else a file Resources/path.ext of a kind that fits type.</summary>
        public static Object Load(string path, Type type)
        {
            Object asset;
            if (_registered.TryGetValue(path, out asset))
            {
                return Fit(asset, type);
            }
            string dir = Path.Combine(Application.RootPath, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string leaf = Path.GetFileName(path);
            foreach (string file in Directory.GetFiles(dir, leaf + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(file) == leaf)
                {
                    asset = FromFile(file, type);
                    if (asset != null)
                    {
                        return asset;
                    }
                }
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in LoadAll(path, typeof(T)))
            {
                list.Add((T)o);
            }
            return list.ToArray();
        }

        /// <summary>Everything registered at or under path, then every fitting file in the folder
        /// Resources/path (subfolders too) or the single file Resources/path.ext.</summary>
        private static Object[] LoadAll(string path, Type type)
        {
            List<Object> list = new List<Object>();
            foreach (KeyValuePair<string, Object> p in _registered)
            {
                if (p.Key == path || p.Key.StartsWith(path.TrimEnd('/') + "/") || path.Length == 0)
                {
                    Object o = Fit(p.Value, type);
                    if (o != null)
                    {
                        list.Add(o);
                    }
                }
            }
            string dir = Path.Combine(Application.RootPath, "Resources", path);
            if (Directory.Exists(dir))
            {
                List<string> files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
                files.Sort(StringComparer.Ordinal);
                foreach (string file in files)
                {
                    Object o = FromFile(file, type);
                    if (o != null)
                    {
                        list.Add(o);
                    }
                }
            }
            else
            {
                Object o = Load(path, type);
                if (o != null && !list.Contains(o))
                {
                    list.Add(o);
                }
            }
            return list.ToArray();
        }

        private static Object Fit(Object asset, Type type)
        {
            if (type.IsInstanceOfType(asset))
            {
                return asset;
            }
            GameObject go = asset as GameObject;
            return go != null && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
        }

        // One object per file and kind, so loading twice gives the same asset, as in Unity.
        private static Object FromFile(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            Type kind = null;
            if (Array.IndexOf(_textExts, ext) >= 0)
            {
                kind = typeof(TextAsset);
            }
            else if (Array.IndexOf(_imageExts, ext) >= 0)
            {
                kind = type == typeof(Sprite) ? typeof(Sprite) : typeof(Texture2D);
            }
            else if (Array.IndexOf(_soundExts, ext) >= 0)
            {
                kind = typeof(AudioClip);
            }
            if (kind == null || !type.IsAssignableFrom(kind))
            {
                return null;
            }
            string key = kind.Name + ":" + Path.GetFullPath(file);
            Object asset;
            if (!_loaded.TryGetValue(key, out asset))
            {
                // Image and sound files give empty Sprite, Texture2D or AudioClip objects that
                // carry only a name, since their file content is never read; Unity loads the
                // pixels or samples.
                asset = kind == typeof(TextAsset) ? new TextAsset(File.ReadAllBytes(file)) : (Object)Activator.CreateInstance(kind);
                asset.name = Path.GetFileNameWithoutExtension(file);
                _loaded[key] = asset;
            }
            return asset;
        }
    }

    /// <summary>A bundle whose assets are looked up by name through Resources (extension and an
    /// "assets/resources/" prefix dropped).</summary>
    public class AssetBundle : Object
    {
        public Object LoadAsset(string name)
        {
            string path = name.Replace('\\', '/');
            if (path.StartsWith("assets/resources/", StringComparison.OrdinalIgnoreCase))
            {
                path = path.Substring("assets/resources/".Length);
            }
            string ext = Path.GetExtension(path);
            return Resources.Load(ext.Length > 0 ? path.Substring(0, path.Length - ext.Length) : path);
        }

        public AssetBundleRequest LoadAssetAsync(string name)
        {
            // The request comes back already finished, while Unity's AssetBundleRequest completes
            // over later frames.
            AssetBundleRequest request = new AssetBundleRequest();
            request.asset = LoadAsset(name);
            request.progress = 1f;
            request.isDone = true;
            return request;
        }

        /// <summary>
        /// Empty here. In Unity, Unload frees the bundle, and with true it also destroys the
        /// objects loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public class WWWForm
    {
        internal HttpContent Content()
        {
            // Posts an empty form body, because this WWWForm takes no fields, while Unity's
            // WWWForm adds them with AddField.
            return new FormUrlEncodedContent(new Dictionary<string, string>());
        }
    }

    /// <summary>http(s) is fetched on a background task (no request when internetReachability is
    /// NotReachable); file://, jar:file:// and plain paths are read at once.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly Task _task;
        private byte[] _bytes;
        private string _error;

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    _error = "Cannot resolve destination host";
                    return;
                }
                _task = Task.Run(() => Fetch(url, form));
                return;
            }
            string path = url;
            foreach (string prefix in new[] { "jar:file://", "file://" })
            {
                if (path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    path = path.Substring(prefix.Length);
                    break;
                }
            }
            if (File.Exists(path))
            {
                _bytes = File.ReadAllBytes(path);
            }
            else
            {
                _error = "Couldn't open file " + path;
            }
        }

        private void Fetch(string address, WWWForm form)
        {
            try
            {
                HttpResponseMessage response = form == null
                    ? _client.GetAsync(address).GetAwaiter().GetResult()
                    : _client.PostAsync(address, form.Content()).GetAwaiter().GetResult();
                byte[] body = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                if (response.IsSuccessStatusCode)
                {
                    _bytes = body;
                }
                else
                {
                    _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                _error = e.Message;
            }
        }

        public string url { get; private set; }

        /// <summary>Waits for a pending http request (at most the 10 s timeout), so runs do not depend
        /// on how fast frames are stepped.</summary>
        public bool isDone
        {
            get
            {
                if (_task != null && !_task.IsCompleted)
                {
                    _task.Wait(TimeSpan.FromSeconds(11));
                }
                return _task == null || _task.IsCompleted;
            }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        /// <summary>Null when the request succeeded.</summary>
        public string error
        {
            get { return isDone ? _error : null; }
        }

        public byte[] bytes
        {
            get { return isDone ? _bytes : null; }
        }

        public string text
        {
            get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (bytes == null)
                {
                    return null;
                }
                // The bundle is made without reading the downloaded bytes, so its contents come
                // from Resources whatever was fetched; Unity builds the bundle from those bytes.
                AssetBundle bundle = new AssetBundle();
                bundle.name = Path.GetFileName(url);
                return bundle;
            }
        }

        /// <summary>
        /// Empty here; Unity's Dispose aborts a pending request and frees its data.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
