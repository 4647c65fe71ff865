/*
 * Stores and reads plain UTF-8 text files under Unity's persistent data folder, with one file per
 * save type. Every path goes through GetPath, which joins the persistent data folder, the file
 * name and the ".txt" extension. The enum overloads first turn the save type into a file name with
 * GetFileTypeName. SaveString can refuse to overwrite an existing file, and it can copy the old
 * content into a time-stamped backup before writing. Write errors are logged and reported as
 * false, but delete and read errors are not caught.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace Client.Data
{
    internal class FileManager
    {
        /// <summary>
        /// Returns false without writing when the file exists and overrideOldSave is false. A
        /// backup is made only when createBackup and overrideOldSave are both set. The backup's
        /// result is not checked, so a failed backup does not stop the main write.
        /// </summary>
        public static bool SaveString( EnumLocalSaveType saveType, string content, bool overrideOldSave = true, bool createBackup = false )
        {
            if ( IsTextFileExit(saveType) && overrideOldSave == false )
            {
                return false;
            }

            if(createBackup && overrideOldSave)
            {
                // The backup name is the type name plus a suffix of two-digit year, month, day,
                // unpadded hour, minutes and seconds. It is written through the string overload,
                // so it gets the same folder and extension. If no file exists yet, LoadString
                // returns an empty string and the backup file is empty.
                SaveString(GetFileTypeName(saveType) + DateTime.Now.ToString("_yy_MM_dd_H_mm_ss"), LoadString(saveType));
            }

            try
            {
                File.WriteAllText(GetPath(GetFileTypeName(saveType)), content, Encoding.UTF8);                
            }
            catch(Exception ex)
            {
                Debug.LogError(ex.ToString());
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Writes under a raw file name with no save-type mapping; the backup step above uses this
        /// overload.
        /// </summary>
        public static bool SaveString( string fileName, string content)
        {
            try
            {
                File.WriteAllText(GetPath(fileName), content, Encoding.UTF8);                
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// 删除本地文本单机
        /// </summary>
        /// <returns></returns>
        public static bool DeleteStringFile( EnumLocalSaveType saveType) 
        {
            if (IsTextFileExit(saveType))
            {
                // File.Delete runs outside any try block, so an I/O error here reaches the caller
                // instead of returning false.
                File.Delete(GetPath(GetFileTypeName(saveType)));
                
                return true;
            }
            return false;
        }

        /// <summary>
        /// 检查本地是否有文件
        /// </summary>
        /// <returns></returns>
        public static bool IsTextFileExit( EnumLocalSaveType saveType )
        {
            FileInfo fileInfo = new FileInfo(GetPath(GetFileTypeName(saveType)));
            if (fileInfo.Exists)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 载入资源
        /// </summary>
        /// <returns></returns>
        public static string LoadString( EnumLocalSaveType saveType )
        {
            if (!IsTextFileExit(saveType))
            {
                return string.Empty;
            }

            // This read has no try block, so a failure after the existence check throws to the
            // caller.
            return File.ReadAllText(GetPath(GetFileTypeName(saveType)), Encoding.UTF8);
        }


        public static string GetPath(string fileName) 
        {
            // Example: for EnumLocalSaveType.Store the path is the persistent data folder, then
            // "//", then "store.txt".
            return Application.persistentDataPath + "//" + fileName + GetExtersion();
        }
        public static string GetExtersion() 
        {
            return ".txt";
        }

        // 获取文件类型文字名称 
        public static string GetFileTypeName( EnumLocalSaveType saveType )
        {
            switch (saveType)
            {
                case EnumLocalSaveType.Pack:
                    return "goods";
                case EnumLocalSaveType.Task:
                    return "finishTasks";
                case EnumLocalSaveType.Store:
                    return "store";
                default:
                    break;
            }

            // Any save type not listed above maps to the same empty name, so all such types
            // resolve to one shared file.
            return string.Empty;
        }
    }
}
