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
        private bool _isViewLoaded;
        private bool _isCloseRequested;

        public ProgressWindowViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _eventAggregator.Subscribe(this);
        }

        /// <summary>
        /// The event may come from a pool thread, so the dialog is closed on the UI thread; one that
        /// comes before the dialog is shown closes it as soon as its view has loaded.
        /// </summary>
        public void Handle(CloseProgressWindowEvent message)
        {
            _eventAggregator.Unsubscribe(this);
            Execute.OnUIThread(() =>
            {
                _isCloseRequested = true;
                if (_isViewLoaded)
                {
                    RequestClose();
                }
            });
        }

        protected override void OnViewLoaded()
        {
            _isViewLoaded = true;
            if (_isCloseRequested)
            {
                RequestClose();
            }
        }
    }
}
