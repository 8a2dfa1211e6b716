using System;

namespace Plugin.Common
{
    public class ManualManagerInstance
    {
        public bool OpenManual() => throw new NotImplementedException();
    }
}
