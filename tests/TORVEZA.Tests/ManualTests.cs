using System;
using System.IO;
using Plugin.Common;
using Xunit;

namespace TORVEZA.Tests
{
    /// <summary>
    /// The manual menu: without the manual of the current language OpenManual gives false, and the
    /// main window then shows its message instead of opening a viewer.
    /// </summary>
    [Collection("OptionFiles")]
    public class ManualTests
    {
        [Fact]
        public void OpenManual_MissingManualGivesFalse()
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Manual");
            string moved = folder + ".moved";
            Assert.True(File.Exists(Path.Combine(folder, "Manual_en.pdf")));
            Directory.Move(folder, moved);
            try
            {
                Assert.False(CommonFunction.ManualInstance.OpenManual());
            }
            finally
            {
                Directory.Move(moved, folder);
            }
        }
    }
}
