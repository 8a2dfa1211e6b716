// Stand-in for the Stylet MVVM library (not served by the package registry here): only the
// members this program calls. Screen keeps no field of a WPF type so that view models run under Mono.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Stylet
{
    public class PropertyChangedBase : INotifyPropertyChanged
    {
        public virtual event PropertyChangedEventHandler PropertyChanged;

        public virtual void NotifyOfPropertyChange([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void NotifyOfPropertyChange<TProperty>(Expression<Func<TProperty>> property)
        {
            NotifyOfPropertyChange(((MemberExpression)property.Body).Member.Name);
        }
    }

    public interface IViewAware
    {
        object View { get; }
    }

    public class Screen : PropertyChangedBase, IViewAware
    {
        /// <summary>The view (a Window or UserControl) shown for this screen, if any.</summary>
        public object View { get; private set; }

        /// <summary>Set by the window manager: closes the window with the given dialog result.</summary>
        internal Action<bool?> CloseAction;

        internal void AttachView(object view)
        {
            View = view;
        }

        internal void ViewLoaded()
        {
            OnViewLoaded();
        }

        protected virtual void OnViewLoaded()
        {
        }

        public virtual void RequestClose(bool? dialogResult = null)
        {
            CloseAction?.Invoke(dialogResult);
        }
    }

    public interface IHandle<TMessage>
    {
        void Handle(TMessage message);
    }

    public static class Execute
    {
        /// <summary>Runs an action on the UI thread; set by the bootstrapper. While unset, actions run at once.</summary>
        public static Action<Action> Dispatcher { get; set; }

        public static void OnUIThread(Action action)
        {
            if (Dispatcher == null)
            {
                action();
            }
            else
            {
                Dispatcher(action);
            }
        }
    }
}
