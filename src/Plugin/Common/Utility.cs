using System;
using System.IO;

namespace Plugin.Common
{
    public static class Utility
    {
        /// <summary>
        /// フォルダに書き込めるかどうか: a file is created in the folder and removed again.
        /// </summary>
        public static bool EnableWriteFolder(string folder)
        {
            try
            {
                string path = Path.Combine(folder, Guid.NewGuid().ToString());
                File.Create(path).Dispose();
                File.Delete(path);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
