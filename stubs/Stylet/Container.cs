// Stand-in for StyletIoC: builds a class through its widest constructor, handing in the
// container, the window manager, the event aggregator and other registered or buildable classes.
using System;
using System.Collections.Generic;
using System.Linq;
using Stylet;

namespace StyletIoC
{
    public interface IContainer
    {
        T Get<T>(string key = null);
        object Get(Type type, string key = null);
    }

    public interface IStyletIoCBuilder
    {
        BindingBuilder Bind<TService>();
    }

    public class BindingBuilder
    {
        internal Type Service;
        internal Type Implementation;
        internal string Key;
        internal bool Singleton;

        public BindingBuilder ToSelf()
        {
            Implementation = Service;
            return this;
        }

        public BindingBuilder To<TImplementation>()
        {
            Implementation = typeof(TImplementation);
            return this;
        }

        public BindingBuilder WithKey(string key)
        {
            Key = key;
            return this;
        }

        public BindingBuilder InSingletonScope()
        {
            Singleton = true;
            return this;
        }
    }

    public class Container : IContainer, IStyletIoCBuilder
    {
        private readonly List<BindingBuilder> bindings = new List<BindingBuilder>();
        private readonly Dictionary<BindingBuilder, object> singletons = new Dictionary<BindingBuilder, object>();

        public Container()
        {
            Bind<IContainer>().ToSelf();
            singletons[bindings[0]] = this;
            Bind<IEventAggregator>().To<EventAggregator>().InSingletonScope();
            Bind<IWindowManager>().To<WindowManager>().InSingletonScope();
        }

        public BindingBuilder Bind<TService>()
        {
            var binding = new BindingBuilder { Service = typeof(TService), Implementation = typeof(TService) };
            bindings.Add(binding);
            return binding;
        }

        public T Get<T>(string key = null)
        {
            return (T)Get(typeof(T), key);
        }

        public object Get(Type type, string key = null)
        {
            // Several registrations for one type and key make StyletIoC's Get throw; this stub
            // quietly returns the last one.
            var binding = bindings.LastOrDefault(b => b.Service == type && b.Key == key);
            if (binding == null)
            {
                if (key != null || type.IsAbstract || type.IsInterface)
                {
                    throw new InvalidOperationException($"No registration for {type} with key '{key}'");
                }
                return Build(type);
            }
            lock (singletons)
            {
                if (singletons.TryGetValue(binding, out var instance))
                {
                    return instance;
                }
                instance = Build(binding.Implementation);
                if (binding.Singleton)
                {
                    singletons[binding] = instance;
                }
                return instance;
            }
        }

        private object Build(Type type)
        {
            // StyletIoC takes a constructor marked [Inject] first, and otherwise the widest one it
            // can resolve; this stub always takes the widest, resolvable or not.
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            var arguments = constructor.GetParameters().Select(p => Get(p.ParameterType)).ToArray();
            return constructor.Invoke(arguments);
        }
    }
}
