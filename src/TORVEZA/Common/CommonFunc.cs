using System;
using System.IO.MemoryMappedFiles;
using System.Threading;

namespace TORVEZA.Common
{
    public static class CommonFunc
    {
        public static Mutex LockGlobalMutex(string name) => throw new NotImplementedException();

        public static void ReleaseLockGlobalMutex(Mutex mutex) => throw new NotImplementedException();

        public static MemoryMappedFile CreateOrOpenMemory(string name, long size) => throw new NotImplementedException();

        public static void SaveDataToMemory(MemoryMappedFile memory, string text, string mutexName) => throw new NotImplementedException();
    }
}
