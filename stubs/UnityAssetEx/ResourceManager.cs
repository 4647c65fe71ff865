// Stand-in for the maker's asset library: files the game opens by path lie under StreamingAssets.
using System.IO;
using UnityEngine;

namespace UnityAssetEx.Export
{
    /// <summary>
    /// Turns a path relative to StreamingAssets into a full path.
    /// </summary>
    public class ResourceManager
    {
        public static string GetFullPath(string strPath)
        {
            return Path.Combine(Application.streamingAssetsPath, strPath);
        }

        public static string GetFullPath(string strPath, bool bFlag)
        {
            return GetFullPath(strPath);
        }
    }
}
