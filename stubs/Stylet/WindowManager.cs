// Stand-in for Stylet's window manager and view locator: FooViewModel is shown through FooView
// of the same namespace, whose DataContext is the view model.
using System;
using System.Windows;

namespace Stylet
{
    public interface IWindowManager
    {
        void ShowWindow(object viewModel);
        bool? ShowDialog(object viewModel, IViewAware ownerViewModel = null);
    }

    public static class ViewLocator
    {
        public static UIElement CreateViewForModel(object viewModel)
        {
            var modelType = viewModel.GetType();
            // Stylet also swaps ViewModel for View inside the namespace; this stub only drops the
            // trailing Model, so a view must share its view model's namespace, and a missing view
            // throws TypeLoadException.
            var viewName = modelType.FullName.Substring(0, modelType.FullName.Length - "Model".Length);
            var viewType = modelType.Assembly.GetType(viewName, true);
            var view = (UIElement)Activator.CreateInstance(viewType);
            if (view is FrameworkElement element)
            {
                element.DataContext = viewModel;
                if (viewModel is Screen screen)
                {
                    screen.AttachView(view);
                    RoutedEventHandler loaded = null;
                    loaded = (s, e) =>
                    {
                        element.Loaded -= loaded;
                        screen.ViewLoaded();
                    };
                    element.Loaded += loaded;
                }
            }
            return view;
        }
    }

    public class WindowManager : IWindowManager
    {
        public void ShowWindow(object viewModel)
        {
            CreateWindow(viewModel, false, null).Show();
        }

        public bool? ShowDialog(object viewModel, IViewAware ownerViewModel = null)
        {
            return CreateWindow(viewModel, true, ownerViewModel).ShowDialog();
        }

        /// <summary>
        /// Unlike Stylet, the window's Title is not bound to DisplayName, and closing is not
        /// checked through CanClose.
        /// </summary>
        private static Window CreateWindow(object viewModel, bool isDialog, IViewAware ownerViewModel)
        {
            var window = (Window)ViewLocator.CreateViewForModel(viewModel);
            var owner = ownerViewModel?.View as Window;
            if (owner != null && owner.IsVisible)
            {
                window.Owner = owner;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            if (viewModel is Screen screen)
            {
                screen.CloseAction = result =>
                {
                    if (isDialog && window.IsVisible && result != null)
                    {
                        window.DialogResult = result;
                    }
                    else
                    {
                        window.Close();
                    }
                };
            }
            return window;
        }
    }
}
