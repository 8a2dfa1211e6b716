/*
 * Opens the PDF manual for the language saved in the option file with the system's default viewer,
 * and reports false when that file is missing.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Plugin.Common
{
    public class ManualManagerInstance
    {
        /// <summary>
        /// マニュアルの言語コード(LanguageEnumの順、タイ語は英語版)
        /// </summary>
        private static readonly string[] ManualLanguageCodes = new string[]
        {
            "ja", "en", "fr", "it", "de", "es", "ru", "zh", "en", "pt", "ko", "tw"
        };

        /// <summary>
        /// 現在の言語のマニュアルをシステムのビューアで開く。ファイルがない場合はfalse。
        /// </summary>
        public bool OpenManual()
        {
            // Manual\Manual_xx.pdf beside the program, xx from the option file's language
            int language = int.Parse(CommonFunction.OptionInstace.ReadOptionFile().Language);
            // The option's Language is an index into ManualLanguageCodes: for example, 1 gives
            // Manual\Manual_en.pdf. A value outside 0 to 11 throws here, as does non-numeric text
            // at int.Parse.
            string manualPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Manual",
                "Manual_" + ManualLanguageCodes[language] + ".pdf");
            if (!File.Exists(manualPath))
            {
                return false;
            }
            // UseShellExecute lets the shell open the PDF with its associated viewer.
            Process.Start(new ProcessStartInfo(manualPath) { UseShellExecute = true });
            return true;
        }
    }
}
