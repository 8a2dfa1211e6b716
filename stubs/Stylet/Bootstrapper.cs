// Stand-in for Stylet's start-up: an ApplicationLoader in App.xaml's resources hands the
// application's Startup to the bootstrapper, which builds the container and shows the root view model.
using System.Windows;
using StyletIoC;

namespace Stylet
{
    public abstract class BootstrapperBase
    {
        internal abstract void Start(Application application);
    }

    public abstract class Bootstrapper<TRootViewModel> : BootstrapperBase where TRootViewModel : class
    {
        protected IContainer Container { get; private set; }

        /// <summary>
        /// Unlike Stylet, this stub has no Configure, OnLaunch, OnExit or unhandled-exception
        /// hooks; only OnStart and ConfigureIoC are called.
        /// </summary>
        internal override void Start(Application application)
        {
            Execute.Dispatcher = action => application.Dispatcher.Invoke(action);
            OnStart();
            var container = new Container();
            ConfigureIoC(container);
            Container = container;
            container.Get<IWindowManager>().ShowWindow(container.Get<TRootViewModel>());
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void ConfigureIoC(IStyletIoCBuilder builder)
        {
        }
    }

    public class ApplicationLoader : ResourceDictionary
    {
        private BootstrapperBase bootstrapper;

        public BootstrapperBase Bootstrapper
        {
            get => bootstrapper;
            set
            {
                bootstrapper = value;
                var application = Application.Current;
                application.Startup += (s, e) => bootstrapper.Start(application);
            }
        }
    }
}
