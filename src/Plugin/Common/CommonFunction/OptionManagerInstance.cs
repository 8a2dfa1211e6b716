using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Plugin.Model;

namespace Plugin.Common
{
    /// <summary>
    /// The option file, the config data, the startup data and the camera type table; all files lie
    /// beside the program.
    /// </summary>
    public class OptionManagerInstance
    {
        /// <summary>
        /// Configファイル
        /// </summary>
        private const string ConfigFileName = "Config.xml";

        /// <summary>
        /// 起動データファイル
        /// </summary>
        private const string StartupDataFileName = "StartupData.xml";

        /// <summary>
        /// カメラモデル -> カメラタイプの対応表
        /// </summary>
        private const string CameraTypeFileName = "CameraType.xml";

        private StartupData _startupData = new StartupData();

        private Dictionary<string, string> _cameraTypeTable;

        /// <summary>
        /// Optionファイルのパス
        /// </summary>
        public string ApplicationDataPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Option.xml");

        /// <summary>
        /// Configデータ: the shipped config file, or the constructor's values when it is absent.
        /// </summary>
        public ConfigItemData configItemData
        {
            get
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigFileName);
                if (!File.Exists(path))
                {
                    return new ConfigItemData();
                }
                return (ConfigItemData)XmlManagerInstance.DeserializeXml(path, typeof(ConfigItemData));
            }
        }

        /// <summary>
        /// 起動データ: filled by ReadOptionFile when a startup data file lies beside the option file.
        /// </summary>
        public StartupData startupData => _startupData;

        /// <summary>
        /// Optionファイルを読む。With no file the defaults are written and returned, so the file
        /// exists for the read-only check of the options window.
        /// </summary>
        public OptionItemData ReadOptionFile()
        {
            string startupDataPath = Path.Combine(Path.GetDirectoryName(ApplicationDataPath), StartupDataFileName);
            if (File.Exists(startupDataPath))
            {
                _startupData = (StartupData)XmlManagerInstance.DeserializeXml(startupDataPath, typeof(StartupData));
            }

            if (File.Exists(ApplicationDataPath))
            {
                return (OptionItemData)XmlManagerInstance.DeserializeXml(ApplicationDataPath, typeof(OptionItemData));
            }

            // Language 1 (English) as the Lantedor login assumes, theme Light, output to My Documents.
            OptionItemData optionItemData = new OptionItemData()
            {
                OutputPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
                Language = ((int)LanguageEnum.ENG).ToString(),
                ThemeColor = ((int)ThemeEnum.Light).ToString(),
                WordIdDraw = false,
                DevNumMax = configItemData.DevNumDefault
            };
            SaveOptionFile(optionItemData);
            return optionItemData;
        }

        /// <summary>
        /// Optionファイルを保存する。
        /// </summary>
        public void SaveOptionFile(OptionItemData optionItemData)
        {
            XmlManagerInstance.SerializeXml(ApplicationDataPath, optionItemData);
        }

        /// <summary>
        /// The settings tool's camera type (GarsaVikConfigurationToolStartUpClass.CAMERA_TYPE_*) of
        /// the camera's model, or "" when the model is not in the shipped table.
        /// </summary>
        public string GetCameraTypeByWPFLantedorCamera(WPFLantedorCamera camera)
        {
            if (_cameraTypeTable == null)
            {
                _cameraTypeTable = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CameraTypeFileName))
                    .Root.Elements("Camera").ToDictionary(item => (string)item.Attribute("Model"), item => (string)item.Attribute("Type"));
            }
            // Cameras whose login failed have no model yet.
            string cameraType;
            return camera.Model != null && _cameraTypeTable.TryGetValue(camera.Model, out cameraType) ? cameraType : "";
        }
    }
}
