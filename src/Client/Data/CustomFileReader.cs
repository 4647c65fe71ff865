/*
 * Checks for and opens files by path, using the plugin singleton on Android and System.IO
 * elsewhere, so callers get one Stream-based API on every platform.
 */
using System;
using System.IO;
using UnityEngine;
using norleTia.Platform;
using Common;
using LitJson;
using UnityAssetEx;

namespace Client.Data
{
    class CustomFileReader
    {

        public static bool Exists(string path)
        {
            bool exist = false;
            // On Android, existence is decided by the plugin instead of File.Exists.
            if (Application.platform == RuntimePlatform.Android)
            {
                exist = Singleton<PluginToolWrapper>.singleton.FileExist(path);
            }
            else
            {
                exist = System.IO.File.Exists(path);
            }
            return exist;
        }

        public static Stream OpenFile(string path)
        {
            Stream stream = null;
            try
            {

                if (Application.platform == RuntimePlatform.Android)
                {
                    XLog.GetLog<CustomFileReader>().Debug(string.Format("OpenFile:{0}", path));
                    // The Android branch reads the whole file into a byte array and wraps it in a
                    // MemoryStream.
                    byte[] bytes = Singleton<PluginToolWrapper>.singleton.OpenFile(path);
                    if (null == bytes)
                    {
                        XLog.GetLog<CustomFileReader>().Error(string.Format("null == bytes:{0}", path));
                    }
                    else
                    {
                        stream = new MemoryStream(bytes);
                    }
                }
                else
                {
                    // Elsewhere the file is opened for reading directly, and the caller must
                    // dispose the stream.
                    stream = System.IO.File.OpenRead(path);
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed, so callers must check for a null return.
                XLog.GetLog<CustomFileReader>().Fatal(e.ToString());
            }
            return stream;
        }
    }
}
