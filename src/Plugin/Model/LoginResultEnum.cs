/*
 * Outcomes of a login attempt, numbered 0 to 4 in declared order.
 */
using System.Windows;

namespace Plugin.Model
{
    /// <summary>
    /// ログインの結果
    /// </summary>
    public enum LoginResultEnum
    {
        OK, NG, Run, Wait, Cancel
    }
}
