/*
 * Bookkeeping for assets loaded from asset bundles: AbInfo names the bundle that holds an asset
 * and the asset's full name inside it, AssetPack keeps a loaded asset with its keep-in-memory flag,
 * and Utility names the platform folder the bundles are built into.
 */
namespace AssetBundlePackage
{
    public class AbInfo
    {
        /// <summary>
        /// Bundle file under AbPrefab/platform; each asset has a bundle of its own name.
        /// </summary>
        public string AbName;
        /// <summary>
        /// The asset's path inside its bundle; sounds sit in the Sound folder.
        /// </summary>
        public string FullName;

        public AbInfo(string assetName)
        {
            AbName = assetName;
            FullName = "Sound/" + assetName;
        }
    }

    public class AssetPack
    {
        public UnityEngine.Object Asset;
        public bool IsKeepInMemory;

        public AssetPack(UnityEngine.Object asset, bool isKeepInMemory)
        {
            Asset = asset;
            IsKeepInMemory = isKeepInMemory;
        }
    }

    public static class Utility
    {
        /// <summary>
        /// The app is built for Android only: every ad network goes through the Java activity.
        /// </summary>
        public static string GetPlatformName()
        {
            return "Android";
        }
    }
}
