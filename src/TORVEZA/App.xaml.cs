/*
 * On WPF start-up, reads the ThemeColor string from the option file and applies it as a ThemeEnum.
 * A null or empty value keeps Light; otherwise the string's integer is cast to the enum.
 */
using Plugin.Common;
using Plugin.Model;
using System.Windows;
using System.Windows.Resources;

namespace TORVEZA
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            SetOptionChanged();
        }

        /// <summary>
        /// オプションクラス設定
        /// </summary>
        private static void SetOptionChanged()
        {
            ThemeEnum themeType = ThemeEnum.Light;
            string themeColor = CommonFunction.OptionInstace.ReadOptionFile().ThemeColor;
            if (!string.IsNullOrEmpty(themeColor))
            {
                // Convert.ToInt32 throws FormatException on a non-numeric string, so start-up
                // fails on such a value.
                themeType = (ThemeEnum)System.Convert.ToInt32(themeColor);
            }
            CommonFunction.ThemeInstance.ThemeChanged(themeType);
        }
    }
}
