/*
 * Message carrying only a numeric theme identifier for subscribers.
 */
namespace Plugin.Message
{
    public class SendChangeThemeEvent
    {
        public int ThemeId { get; set; }
    }
}
