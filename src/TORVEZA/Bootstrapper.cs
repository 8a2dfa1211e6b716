using Plugin.Pages;
using Plugin.Pages.Login;
using Stylet;
using StyletIoC;

// LoggerTool's log4net logger writes as log4net.config beside the program says.
[assembly: log4net.Config.XmlConfigurator(ConfigFile = "log4net.config", Watch = true)]

namespace TORVEZA
{
    /// <summary>
    /// Starts the program on the Lantedor login window; the login windows open the main window
    /// under the key "MainWindow".
    /// </summary>
    public class Bootstrapper : Bootstrapper<GeneticLoginWindowViewModel>
    {
        protected override void ConfigureIoC(IStyletIoCBuilder builder)
        {
            builder.Bind<ShellViewModel>().ToSelf().WithKey("MainWindow");
        }
    }
}
