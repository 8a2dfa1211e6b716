/*
 * Carries no data; the type itself is the message.
 */
namespace Plugin.Message
{
    public class CloseProgressWindowEvent
    {
        public CloseProgressWindowEvent()
        {
        }
    }
}
