namespace Plugin.Model
{
    /// <summary>
    /// Model about Config xml output
    /// 创建Object：Configデータ
    /// </summary>
    public class ConfigItemData
    {
        /// <summary>
        /// 言語
        /// </summary>
        public string Language { get; set; }

        /// <summary>
        /// 検出番号デフォ値
        /// </summary>
        public string DevNumDefault { get; set; }

        /// <summary>
        /// 検出番号上限
        /// </summary>
        public string DevNumLimit { get; set; }

        /// <summary>
        /// ConfigItemData
        /// </summary>
        public ConfigItemData()
        {
            // Defaults are language "J", detection number default 1024 and limit 20000, all held
            // as strings.
            this.Language = "J";
            this.DevNumDefault = "1024";
            this.DevNumLimit = "20000";
        }
    }
}
