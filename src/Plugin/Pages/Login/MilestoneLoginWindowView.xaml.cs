/*
 * Provides the code-behind for a login window that opens on top of other windows. After one
 * second, a DispatcherTimer tick clears Topmost and stops the timer, so the window comes to the
 * front once without staying above other windows.
 */
using System.Windows;
using System.Windows.Controls;
using Stylet;
using Plugin.Common;
using MahApps.Metro.Controls;
using System.Windows.Threading;

namespace Plugin.Pages.Login
{
    public partial class MilestoneLoginWindowView : MetroWindow
    {
        public MilestoneLoginWindowView()
        {
            Topmost = true;
            InitializeComponent();
            DispatcherTimer topmostTimer = new DispatcherTimer();

            topmostTimer.Tick += (object s, System.EventArgs e) =>
            {
                Topmost = false;
                topmostTimer.Stop();
                return;
            };
            topmostTimer.Interval = new System.TimeSpan(0, 0, 1);
            topmostTimer.Start();
        }
    }
}
