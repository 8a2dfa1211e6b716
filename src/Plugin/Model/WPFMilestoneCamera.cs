/*
 * WPFMilestoneCamera adds nothing to WPFCamera; it only gives that camera type a distinct name.
 */
namespace Plugin.Model
{
    public class WPFMilestoneCamera : WPFCamera
    {
    }
}
