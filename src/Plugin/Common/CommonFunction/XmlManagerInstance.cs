/*
 * Saves an object to an XML file and loads it back with XmlSerializer, and copies a folder tree
 * recursively. DeserializeXml must be given the same type that was serialized, and the caller
 * casts the returned object. CopyDirectory rebuilds the source's subfolders under the destination
 * and keeps any file already there.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace Plugin.Common
{
    public static class XmlManagerInstance
    {
        /// <summary>
        /// XML形式でのシリアル化処理
        /// </summary>
        /// <param name="path">xmlファイルのパス</param>
        /// <param name="obj">インスタンス</param>
        public static void SerializeXml(string path, object obj)
        {
            // The serializer is built from the object's runtime type, so a derived instance writes
            // its own members; a null obj throws here.
            var serializer = new XmlSerializer(obj.GetType());
            var xmlString = string.Empty;
            // The whole document is built in memory first, so the file is opened only after
            // serialization succeeds and an existing file survives a failing Serialize.
            using (var sw = new StringWriter())
            {
                // 指定したオブジェクトをシリアル化してXML文書を生成する
                serializer.Serialize(sw, obj);
                xmlString = sw.ToString();
            }

            // Opening with only a path overwrites any existing file instead of appending.
            using (var sw = new StreamWriter(path))
            {
                // XML出力
                sw.Write(xmlString);
            }
        }

        /// <summary>
        /// XMLファイルからシリアル化されたものを戻す
        /// </summary>
        /// <param name="path">xmlファイルのパス</param>
        /// <param name="objectType">デシリアライズされたオブジェクトの種類</param>
        /// <returns></returns>
        public static object DeserializeXml(string path, Type objectType)
        {
            var serializer = new XmlSerializer(objectType);
            using (var sr = new StreamReader(path))
            {
                return serializer.Deserialize(sr);
            }
        }


        /// <summary>
        /// ﾌｫﾙﾀﾞを再帰的にｺﾋﾟｰする処理
        /// </summary>
        /// <param name="srcPath">ｺﾋﾟｰ元</param>
        /// <param name="destPath">ｺﾋﾟｰ先</param>
        /// <returns></returns>
        public static void CopyDirectory(string srcPath, string destPath)
        {
            try
            {
                // GetFileSystemInfos lists only the top level of srcPath; deeper levels come from
                // the recursive call below.
                DirectoryInfo dir = new DirectoryInfo(srcPath);

                foreach (FileSystemInfo fsi in dir.GetFileSystemInfos())
                {
                    if (fsi is DirectoryInfo)
                    {
                        // Only subfolders are created here, so the top-level destPath must already
                        // exist or the first copy into it fails.
                        if (!Directory.Exists(destPath + @"\" + fsi.Name))
                        {
                            Directory.CreateDirectory(destPath + @"\" + fsi.Name);
                        }
                        // ｻﾌﾞﾌｫﾙﾀﾞをｺﾋﾟｰ
                        CopyDirectory(fsi.FullName, destPath + @"\" + fsi.Name);
                    }
                    else
                    {
                        // Existing destination files are skipped, never replaced, so running the
                        // copy again only adds missing files.
                        if (!File.Exists(destPath + @"\" + fsi.Name))
                        {
                            //ｺﾋﾟｰ
                            File.Copy(fsi.FullName, destPath + @"\" + fsi.Name, false);
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
        }

    }

}
