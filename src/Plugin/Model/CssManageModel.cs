/*
 * Enums for the display language, the image refresh interval and the colour theme.
 */
using System.Windows;

namespace Plugin.Model
{
    /// <summary>
    /// 言語の種類
    /// </summary>
    public enum LanguageEnum
    {
        JPN, ENG, FRA, ITA, DEU, ESP, RUS, CHN, THA, PRT, KOR, TWN,
        /// <summary>
        /// These long names are aliases sharing values with the codes above, so Japanese equals
        /// JPN.
        /// </summary>
        Japanese = JPN, English = ENG, French = FRA, Italian = ITA, Germany = DEU, Spanish = ESP, Chinese = CHN, Korean = KOR, Taiwan = TWN
    }

    /// <summary>
    /// 画像表示更新時間
    /// </summary>
    public enum ImageUpdateTimeEnum
    {
        _1 = 1, _3 = 3, _5 = 5, _10 = 10, _30 = 30, _60 = 60
    }

    /// <summary>
    /// テーマの色の種類
    /// </summary>
    public enum ThemeEnum
    {
        Light, Dark
    }
}
