/*
 * Tests the options manager that reads and writes the option, config and startup XML files in the
 * program's base folder, plus the camera model lookup, the clone of the settings tool's options,
 * the folder write check and the options window's OK. WithFile swaps one file in or out around a
 * test and restores the earlier file even when an assertion fails. The class subscribes itself to
 * an EventAggregator so that Handle can capture the login result event published by OK. The
 * "OptionFiles" collection keeps these tests from running at the same time as others that touch
 * the same files.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Lorvolin.Bus.AdminConsole.AcWpfControl;
using MilestoneSDKWapper;
using Plugin.Common;
using Plugin.Message;
using Plugin.Model;
using Plugin.Pages.Option;
using Stylet;
using Xunit;

namespace TORVEZA.Tests
{
    /// <summary>
    /// The option file, config data, startup data, camera types and write check (files beside the
    /// program, i.e. in the test output folder), and the options window's OK.
    /// </summary>
    [Collection("OptionFiles")]
    public class OptionTests : IHandle<SendUserLoginResultDataEvent>
    {
        /// <summary>
        /// Every file name given to WithFile is combined with this folder.
        /// </summary>
        private static readonly string BaseDir = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Stays null until an event arrives, so OptionsOK fails on a null reference if OK
        /// publishes nothing.
        /// </summary>
        private SendUserLoginResultDataEvent _received;

        void IHandle<SendUserLoginResultDataEvent>.Handle(SendUserLoginResultDataEvent message)
        {
            _received = message;
        }

        /// <summary>
        /// Runs test with the named file beside the program replaced by content (null: no file),
        /// and puts the file back afterwards.
        /// </summary>
        private static void WithFile(string name, string content, Action test)
        {
            string path = Path.Combine(BaseDir, name);
            // A null here means no file existed beforehand, so the finally block leaves none
            // behind.
            string saved = File.Exists(path) ? File.ReadAllText(path) : null;
            try
            {
                // Deleting first means a null content really tests the no-file case; File.Delete
                // does nothing when the file is missing.
                File.Delete(path);
                if (content != null)
                {
                    File.WriteAllText(path, content);
                }
                test();
            }
            finally
            {
                // The finally block runs even when the test throws, so one test's content never
                // leaks into the next test.
                File.Delete(path);
                if (saved != null)
                {
                    File.WriteAllText(path, saved);
                }
            }
        }

        [Fact]
        public void OptionFile_DefaultsWrittenWhenMissing_ThenRoundTrip()
        {
            // With no option file, ReadOptionFile must create one at ApplicationDataPath with
            // default values; the DevNumMax default is taken from the config's DevNumDefault.
            WithFile("Option.xml", null, () =>
            {
                var options = new OptionManagerInstance();
                OptionItemData defaults = options.ReadOptionFile();
                Assert.True(File.Exists(options.ApplicationDataPath));
                Assert.Equal("1", defaults.Language);
                Assert.Equal(ThemeEnum.Light, (ThemeEnum)int.Parse(defaults.ThemeColor));
                Assert.False(defaults.WordIdDraw);
                Assert.Equal(options.configItemData.DevNumDefault, defaults.DevNumMax);
                Assert.False(string.IsNullOrEmpty(defaults.OutputPath));

                // Every field is moved off its default, so the round trip proves that non-default
                // values are stored and not just rebuilt.
                defaults.Language = ((int)LanguageEnum.Taiwan).ToString();
                defaults.ThemeColor = ((int)ThemeEnum.Dark).ToString();
                defaults.OutputPath = Path.GetTempPath();
                defaults.WordIdDraw = true;
                defaults.DevNumMax = "20000";
                options.SaveOptionFile(defaults);
                // A fresh instance reads from disk, so equality shows that the values were
                // persisted rather than held in memory; the comparison relies on ToString covering
                // these fields.
                Assert.Equal(defaults.ToString(), new OptionManagerInstance().ReadOptionFile().ToString());
            });
        }

        [Fact]
        public void StartupData_ReadBesideOptionFile_NeverNull()
        {
            // startupData is non-null right after construction, whether or not the file exists.
            Assert.NotNull(new OptionManagerInstance().startupData);
            WithFile("StartupData.xml",
                "<StartupData><Computer>127.0.0.1</Computer><UserName>admin</UserName><GrantType>Password</GrantType><Port>8081</Port></StartupData>",
                () =>
                {
                    var options = new OptionManagerInstance();
                    // The startup values are read only after ReadOptionFile, the call that loads
                    // them here; Port is parsed to the int 8081 and GrantType to its enum value.
                    options.ReadOptionFile();
                    Assert.Equal("127.0.0.1", options.startupData.Computer);
                    Assert.Equal(EnumGrantType.Password, options.startupData.GrantType);
                    Assert.Equal(8081, options.startupData.Port);
                });
        }

        [Fact]
        public void ConfigFile_ReadWhenPresent_ConstructorValuesWhenAbsent()
        {
            // The shipped file must exist, otherwise the absent case below could not be told apart
            // from the normal run, and WithFile would have nothing to restore.
            Assert.True(File.Exists(Path.Combine(BaseDir, "Config.xml")), "Config.xml ships beside the program");
            WithFile("Config.xml", "<ConfigItemData><Language>G</Language><DevNumDefault>64</DevNumDefault><DevNumLimit>0</DevNumLimit></ConfigItemData>", () =>
            {
                ConfigItemData config = new OptionManagerInstance().configItemData;
                Assert.Equal("64", config.DevNumDefault);
                Assert.Equal("0", config.DevNumLimit);
            });
            WithFile("Config.xml", null, () =>
            {
                // Without the file, configItemData keeps the values a freshly constructed
                // ConfigItemData has.
                Assert.Equal(new ConfigItemData().DevNumLimit, new OptionManagerInstance().configItemData.DevNumLimit);
            });
        }

        [Fact]
        public void CameraType_KnownModel_UnknownModel_NoModel()
        {
            // A known model maps to the AI X camera constant, while an unknown or null model
            // yields an empty string rather than null.
            var options = new OptionManagerInstance();
            Assert.Equal(GarsaVikConfigurationToolStartUpClass.CAMERA_TYPE_AI_X_CAMERA,
                options.GetCameraTypeByWPFLantedorCamera(new WPFLantedorCamera() { Model = "LVN-X1210" }));
            Assert.Equal("", options.GetCameraTypeByWPFLantedorCamera(new WPFLantedorCamera() { Model = "LVN-X9999" }));
            Assert.Equal("", options.GetCameraTypeByWPFLantedorCamera(new WPFLantedorCamera()));
        }

        [Fact]
        public void SettingsToolOptionData_CloneSavesTheSameValues()
        {
            var options = new OptionDataClass()
            {
                CertificateValid = true,
                CertificateValidTime = true,
                UserGUID = "0f8fad5b-d9cb-469f-a165-70867728950e",
                LogTime = "2024/05/01",
                LogStratTime = "2024/04/01"
            };
            // Comparing the XML serializations compares every serialized public member at once, so
            // a Clone that drops any field fails the test.
            Func<OptionDataClass, string> xml = data =>
            {
                var writer = new StringWriter();
                new XmlSerializer(typeof(OptionDataClass)).Serialize(writer, data);
                return writer.ToString();
            };
            Assert.Equal(xml(options), xml(options.Clone()));
        }

        [Fact]
        public void EnableWriteFolder_WritableFolderOnly()
        {
            // A new GUID-named path under the temp folder does not exist yet, so the first check
            // covers a missing folder.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Assert.False(Utility.EnableWriteFolder(folder));
            Directory.CreateDirectory(folder);
            try
            {
                Assert.True(Utility.EnableWriteFolder(folder));
                // The write probe must leave nothing behind in the folder it checks.
                Assert.Empty(Directory.GetFileSystemEntries(folder));
            }
            finally
            {
                // The recursive delete also clears anything a failed probe might have left.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void OptionsOK_SavesFileAndRefreshesMainWindow()
        {
            // Starting with no option file shows that OK itself writes the file.
            WithFile("Option.xml", null, () =>
            {
                var eventAggregator = new EventAggregator();
                // Subscribing routes the event published by OK to Handle, which stores it in
                // _received.
                eventAggregator.Subscribe(this);
                var optionMain = new OptionMainViewModel(null, null, eventAggregator);
                // What OnViewLoaded and the sub-pages do: the file's data edited in CommonData.
                CommonData.OptionItemData = CommonFunction.OptionInstace.ReadOptionFile();
                // These values differ from the defaults, so reading them back proves that OK saved
                // CommonData.OptionItemData.
                CommonData.OptionItemData.OutputPath = Path.GetTempPath();
                CommonData.OptionItemData.DevNumMax = "20000";

                optionMain.OK();

                // The values are read back from disk through the same shared instance that OK
                // used.
                OptionItemData saved = CommonFunction.OptionInstace.ReadOptionFile();
                Assert.Equal(Path.GetTempPath(), saved.OutputPath);
                Assert.Equal("20000", saved.DevNumMax);
                Assert.True(_received.IsOptionChanged);
            });
        }
    }
}
