using System;
using System.IO.MemoryMappedFiles;
using System.Text;
using System.Threading;

namespace TORVEZA.Common
{
    public static class CommonFunc
    {
        /// <summary>
        /// グローバル名前付きMutexを取得する（"Global\"+名前）。取得するまで待つ。
        /// The "Global" namespace keeps the mutex apart from the shared memory of the same name.
        /// </summary>
        /// <param name="name"></param>
        /// <returns>取得したMutex</returns>
        public static Mutex LockGlobalMutex(string name)
        {
            Mutex mutex = new Mutex(false, Consts.STR_MUTEX_GLOBAL_KEY + "\\" + name);
            mutex.WaitOne();
            return mutex;
        }

        /// <summary>
        /// LockGlobalMutexで取得したMutexを解放する。
        /// </summary>
        /// <param name="mutex"></param>
        public static void ReleaseLockGlobalMutex(Mutex mutex)
        {
            mutex.ReleaseMutex();
            mutex.Dispose();
        }

        /// <summary>
        /// 名前付き共有メモリを作成、既にあれば開く。
        /// </summary>
        /// <param name="name"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public static MemoryMappedFile CreateOrOpenMemory(string name, long size)
        {
            return MemoryMappedFile.CreateOrOpen(name, size);
        }

        /// <summary>
        /// 文字列を共有メモリの先頭に書き込む（mutexNameのグローバルMutexの下で）。
        /// </summary>
        /// <param name="memory"></param>
        /// <param name="text"></param>
        /// <param name="mutexName"></param>
        public static void SaveDataToMemory(MemoryMappedFile memory, string text, string mutexName)
        {
            Mutex mutex = LockGlobalMutex(mutexName);
            try
            {
                byte[] data = Encoding.UTF8.GetBytes(text);
                using (MemoryMappedViewAccessor accessor = memory.CreateViewAccessor(0, data.Length))
                {
                    accessor.WriteArray(0, data, 0, data.Length);
                }
            }
            finally
            {
                ReleaseLockGlobalMutex(mutex);
            }
        }
    }
}
