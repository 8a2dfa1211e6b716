namespace Plugin.Model
{
    /// <summary>
    /// The options window's menu entries, in the menu's order.
    /// </summary>
    public enum OptionMenuEnum
    {
        SavePath,
        General,
        Versioninformation,
    }
}
