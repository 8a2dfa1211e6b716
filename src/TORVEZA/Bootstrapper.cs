using System;
using System.IO;
using Plugin.Pages;
using Plugin.Pages.Login;
using Stylet;
using StyletIoC;

namespace TORVEZA
{
    /// <summary>
    /// Starts the program on the Lantedor login window; the login windows open the main window
    /// under the key "MainWindow".
    /// </summary>
    public class Bootstrapper : Bootstrapper<GeneticLoginWindowViewModel>
    {
        protected override void OnStart()
        {
            // LoggerTool's log4net logger writes as log4net.config beside the program says.
            log4net.Config.XmlConfigurator.ConfigureAndWatch(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log4net.config")));
        }

        protected override void ConfigureIoC(IStyletIoCBuilder builder)
        {
            builder.Bind<ShellViewModel>().ToSelf().WithKey("MainWindow");
        }
    }
}
