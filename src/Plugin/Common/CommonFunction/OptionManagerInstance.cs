using System;
using Plugin.Model;

namespace Plugin.Common
{
    public class OptionManagerInstance
    {
        public string ApplicationDataPath => throw new NotImplementedException();

        public ConfigItemData configItemData => throw new NotImplementedException();

        public StartupData startupData => throw new NotImplementedException();

        public OptionItemData ReadOptionFile() => throw new NotImplementedException();

        public void SaveOptionFile(OptionItemData optionItemData) => throw new NotImplementedException();

        public string GetCameraTypeByWPFLantedorCamera(WPFLantedorCamera camera) => throw new NotImplementedException();
    }
}
