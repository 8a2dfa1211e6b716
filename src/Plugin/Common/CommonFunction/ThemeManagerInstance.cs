/*
 * Switches the application between the light and dark looks by replacing the theme resource
 * dictionary among the application's merged dictionaries.
 */
using System;
using System.Linq;
using System.Windows;
using Plugin.Model;

namespace Plugin.Common
{
    public class ThemeManagerInstance
    {
        /// <summary>
        /// テーマの辞書の場所 (Light.xaml / Dark.xaml)
        /// </summary>
        private const string ThemeFolder = "/TORVEZA;component/Plugin/Themes/";

        /// <summary>
        /// アプリケーションのリソースのテーマ辞書を入れ替える。
        /// </summary>
        /// <param name="theme"></param>
        public void ThemeChanged(ThemeEnum theme)
        {
            var dictionaries = Application.Current.Resources.MergedDictionaries;
            var oldTheme = dictionaries.FirstOrDefault(d => d.Source != null && d.Source.OriginalString.StartsWith(ThemeFolder));
            // The new dictionary is added before the old one is removed, so a key both define is
            // never absent from the merged dictionaries; any value other than Dark loads
            // Light.xaml.
            dictionaries.Add(new ResourceDictionary { Source = new Uri(ThemeFolder + (theme == ThemeEnum.Dark ? "Dark" : "Light") + ".xaml", UriKind.Relative) });
            if (oldTheme != null)
            {
                dictionaries.Remove(oldTheme);
            }
        }
    }
}
