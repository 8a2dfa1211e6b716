namespace Plugin.Model
{
    /// <summary>
    /// Wording ids of the Milestone login window's texts: the ids of the same texts in the
    /// Lantedor login (WordingIdEnum), TITLE its own.
    /// </summary>
    public enum WordID
    {
        DISPLAY_PASSWORD = 13020001,
        IPADDRESS = 13200048,
        LOGIN = 11140019,
        LOGIN_ERROR_MESSAGE = 11150004,
        LOGIN_USERNAME = 13200053,
        PASSWORD = 11130002,
        PORT = 11130037,
        SAVE_PASSWORD = 13020004,
        SOFTWARE_LAUNCHED_MESSAGE = 13020008,
        SOFTWARE_LAUNCHED_MESSAGE_TITLE = 13020007,
        TITLE = 90000008,
        WINDOW_TITLE = 13200052,
    }
}
