using System;
using Plugin.Model;

namespace Plugin.Common
{
    public class ThemeManagerInstance
    {
        public void ThemeChanged(ThemeEnum theme) => throw new NotImplementedException();
    }
}
