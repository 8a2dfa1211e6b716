using System;
using Plugin.Message;
using Stylet;

namespace Plugin.Progress
{
    /// <summary>
    /// Progress dialog shown while a login works; it closes itself when CloseProgressWindowEvent
    /// is published.
    /// </summary>
    public class ProgressWindowViewModel : Screen, IHandle<CloseProgressWindowEvent>
    {
        private readonly IEventAggregator _eventAggregator;

        public ProgressWindowViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _eventAggregator.Subscribe(this);
        }

        /// <summary>
        /// The event may come from a pool thread, so the dialog is closed on the UI thread.
        /// </summary>
        public void Handle(CloseProgressWindowEvent message)
        {
            _eventAggregator.Unsubscribe(this);
            Execute.OnUIThread(() => RequestClose());
        }
    }
}
