/*
 * Code-behind for the login window: it opens topmost, passes pwdPassword and txtPassword to
 * KeepPasswordInStep, then clears topmost after one second.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using MahApps.Metro.Controls;

namespace Plugin.Pages.Login
{
    /// <summary>
    /// GeneticLoginWindowView.xaml interactive logic
    /// </summary>
    public partial class GeneticLoginWindowView : MetroWindow
    {
        /// <summary>
        /// constructor
        /// </summary>
        public GeneticLoginWindowView()
        {
            this.Topmost = true;

            InitializeComponent();
            // Must follow InitializeComponent, because both named controls are created by it.
            Plugin.Common.ControlAttachProperty.KeepPasswordInStep(pwdPassword, txtPassword);

            DispatcherTimer timer = new DispatcherTimer();
            timer.Tick += (s, e) =>
            {
                this.Topmost = false;
                // Stopping inside the first tick makes the timer fire once.
                timer.Stop();
            };
            timer.Interval = new TimeSpan(0, 0, 1);
            timer.Start();
        }
    }
}
