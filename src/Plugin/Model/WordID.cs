namespace Plugin.Model
{
    /// <summary>
    /// Wording ids of the Milestone login window's texts.
    /// </summary>
    public enum WordID
    {
        DISPLAY_PASSWORD,
        IPADDRESS,
        LOGIN,
        LOGIN_ERROR_MESSAGE,
        LOGIN_USERNAME,
        PASSWORD,
        PORT,
        SAVE_PASSWORD,
        SOFTWARE_LAUNCHED_MESSAGE,
        SOFTWARE_LAUNCHED_MESSAGE_TITLE,
        TITLE,
        WINDOW_TITLE,
    }
}
