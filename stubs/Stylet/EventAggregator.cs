// Stand-in for Stylet's event aggregator: Publish hands a message to the Handle method of each
// subscriber that implements IHandle<T> for the message's type (or a base type of it).
using System.Collections.Generic;
using System.Linq;

namespace Stylet
{
    /// <summary>
    /// Subscribers stay in a strongly held list until Unsubscribe removes them, unlike Stylet,
    /// which holds them weakly so that an unreferenced subscriber can be collected.
    /// </summary>
    public interface IEventAggregator
    {
        void Subscribe(object handler);
        void Unsubscribe(object handler);
        void Publish(object message);
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly List<object> handlers = new List<object>();

        public void Subscribe(object handler)
        {
            lock (handlers)
            {
                if (!handlers.Contains(handler))
                {
                    handlers.Add(handler);
                }
            }
        }

        public void Unsubscribe(object handler)
        {
            lock (handlers)
            {
                handlers.Remove(handler);
            }
        }

        public void Publish(object message)
        {
            List<object> current;
            lock (handlers)
            {
                current = handlers.ToList();
            }
            foreach (var handler in current)
            {
                foreach (var type in handler.GetType().GetInterfaces()
                    .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IHandle<>)
                        && i.GetGenericArguments()[0].IsInstanceOfType(message)))
                {
                    type.GetMethod("Handle").Invoke(handler, new[] { message });
                }
            }
        }
    }
}
