// Stand-in for Stylet's XAML helpers: {s:Action Name} calls the DataContext's method of that name
// from an event or as a Command; s:View.Model shows the view of the bound view model.
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("https://github.com/canton7/Stylet", "Stylet")]

namespace Stylet
{
    public class ActionExtension : MarkupExtension
    {
        // Bound through its MethodInfo, so that (object, EventArgs) serves any handler type.
        private static readonly MethodInfo InvokeMethod = typeof(ActionInvoker).GetMethod(nameof(ActionInvoker.Invoke));

        public ActionExtension()
        {
        }

        public ActionExtension(string method)
        {
            Method = method;
        }

        public string Method { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var target = (IProvideValueTarget)serviceProvider.GetService(typeof(IProvideValueTarget));
            var element = target?.TargetObject as DependencyObject;
            var invoker = new ActionInvoker(element, Method);
            if (target?.TargetProperty is EventInfo eventInfo)
            {
                return Delegate.CreateDelegate(eventInfo.EventHandlerType, invoker, InvokeMethod);
            }
            if (target?.TargetProperty is MethodInfo adder)
            {
                // An attached event: its Add*Handler method takes the element and the handler.
                var handlerType = adder.GetParameters()[1].ParameterType;
                return Delegate.CreateDelegate(handlerType, invoker, InvokeMethod);
            }
            return invoker;
        }
    }

    public class ActionInvoker : ICommand
    {
        private readonly DependencyObject element;
        private readonly string method;

        public ActionInvoker(DependencyObject element, string method)
        {
            this.element = element;
            this.method = method;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Stylet enables an action through the view model's Can-prefixed property and raises
        /// CanExecuteChanged when it changes; this stub is always enabled and never raises it.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Stylet passes the command parameter to a one-parameter method; this stub passes
        /// EventArgs.Empty.
        /// </summary>
        public void Execute(object parameter)
        {
            Invoke(element, EventArgs.Empty);
        }

        public void Invoke(object sender, EventArgs e)
        {
            var target = (element as FrameworkElement)?.DataContext ?? (element as FrameworkContentElement)?.DataContext;
            var info = target?.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance);
            if (info == null)
            {
                throw new MissingMethodException(target?.GetType().FullName, method);
            }
            var count = info.GetParameters().Length;
            info.Invoke(target, count == 0 ? new object[0] : count == 1 ? new object[] { e } : new[] { sender, e });
        }
    }

    public static class View
    {
        public static readonly DependencyProperty ModelProperty = DependencyProperty.RegisterAttached(
            "Model", typeof(object), typeof(View), new PropertyMetadata(null, OnModelChanged));

        public static object GetModel(DependencyObject obj)
        {
            return obj.GetValue(ModelProperty);
        }

        public static void SetModel(DependencyObject obj, object value)
        {
            obj.SetValue(ModelProperty, value);
        }

        private static void OnModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ContentControl host)
            {
                // Stylet reuses a view that the view model already has; this stub builds a new
                // view on every change.
                host.Content = e.NewValue == null ? null : ViewLocator.CreateViewForModel(e.NewValue);
            }
        }
    }
}
