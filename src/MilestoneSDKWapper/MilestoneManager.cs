/*
 * Declares an empty internal class that has no members.
 */
namespace MilestoneSDKWapper
{
    class MilestoneManager
    { }
}
