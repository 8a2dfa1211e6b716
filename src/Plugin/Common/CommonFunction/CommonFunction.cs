namespace Plugin.Common
{
    /// <summary>
    /// The program's shared services: options, wording, theme, manual and the local database.
    /// </summary>
    public static class CommonFunction
    {
        public static OptionManagerInstance OptionInstace { get; } = new OptionManagerInstance();

        public static WordingManagerInstance WordingInstace { get; } = new WordingManagerInstance();

        public static ThemeManagerInstance ThemeInstance { get; } = new ThemeManagerInstance();

        public static ManualManagerInstance ManualInstance { get; } = new ManualManagerInstance();

        public static DatabaseManagerInstance DatabaseInstance { get; } = new DatabaseManagerInstance();
    }
}
