/*
 * String constants for a shared memory key and its close key and values, a global mutex key and a
 * pipe name shared by server and client.
 */
namespace TORVEZA.Common
{
    public static class Consts
    {
        /// <summary>
        /// Mutexキー.
        /// </summary>
        public const string STR_MEMORY_KEY = "garsaVikAdvancedSettingsMemory";
        /// <summary>
        /// Built by appending Close to the base key, so changing STR_MEMORY_KEY also changes this
        /// key.
        /// </summary>
        public const string STR_MEMORY_CLOSE_KEY = STR_MEMORY_KEY + "Close";

        public const string STR_MEMORY_CLOSE_OFF_VALUE = "0";
        public const string STR_MEMORY_CLOSE_ON_KEY = "0";
        public const string STR_MEMORY_CLOSE_OFF_KEY = "1";

        /// <summary>
        /// Mutexグローバルキー.
        /// </summary>
        public const string STR_MUTEX_GLOBAL_KEY = "Global";

        // パイプ情報
        public const string GarsaVikAdvancedSettingsName  = "garsaVikAdvancedSettings";             // サーバー・クライアント名（共通）

    }
}
