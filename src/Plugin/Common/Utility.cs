using System;

namespace Plugin.Common
{
    public static class Utility
    {
        public static bool EnableWriteFolder(string folder) => throw new NotImplementedException();
    }
}
