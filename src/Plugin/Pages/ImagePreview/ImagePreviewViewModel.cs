using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;
using Plugin.Common;
using Plugin.Control;
using Plugin.Message;
using Plugin.Model;
using Stylet;
using StyletIoC;
using System.Windows.Threading;

namespace Plugin.Pages.ImagePreview
{
	/// <summary>
	/// viewModel of ImagePreviewView.xaml
	/// </summary>
	public class ImagePreviewViewModel : Screen,IHandle<ImagePreviewDataEvent>
    {
        #region binding properties

        /// <summary>
        /// NO: 
        /// </summary>
        private string _noTitle = string.Empty;
        /// <summary>
        /// NO:
        /// </summary>
        public string NoTitle
        {
            get { return _noTitle; }
            set
            {
                _noTitle = value;
                this.NotifyOfPropertyChange(() => NoTitle);
            }
        }

        /// <summary>
        /// window title
        /// </summary>
        private string _windowTitle = string.Empty;
        /// <summary>
        /// window title
        /// </summary>
        public string WindowTitle
        {
            get { return _windowTitle; }
            set
            {
                _windowTitle = value;
                this.NotifyOfPropertyChange(() => WindowTitle);
            }
        }

        /// <summary>
        /// operation time the image data update
        /// </summary>
        private string _imageUpdateTimeTitle;
        /// <summary>
        /// operation time the image data update
        /// </summary>
        public string ImageUpdateTimeTitle
        {
            get { return _imageUpdateTimeTitle; }
            set
            {
                _imageUpdateTimeTitle = value;
                this.NotifyOfPropertyChange(() => ImageUpdateTimeTitle);
            }
        }

        /// <summary>
        /// image data
        /// </summary>
        private ImageSource _thumbnailImageSource;
        /// <summary>
        /// image data
        /// </summary>
        public ImageSource ThumbnailImageSource
        {
            get
            {
                return _thumbnailImageSource;
            }
            set
            {
                _thumbnailImageSource = value;
                this.NotifyOfPropertyChange(() => ThumbnailImageSource);
            }
        }

        /// <summary>
        /// image data update time select list
        /// </summary>
        private List<ComboxItemData> _imageUpdateTimeSpan;
        /// <summary>
        /// image data update time select list
        /// </summary>
        public List<ComboxItemData> ImageUpdateTimeSpan
        {
            get
            {
                return _imageUpdateTimeSpan;
            }
            set
            {
                _imageUpdateTimeSpan = value;
                this.NotifyOfPropertyChange(() => ImageUpdateTimeSpan);
            }
        }

        /// <summary>
        /// image data update time select index
        /// </summary>
        private int _imageUpdateSelectIndex;
        /// <summary>
        /// image data update time select index
        /// </summary>
        public int ImageUpdateSelectIndex
        {
            get { return _imageUpdateSelectIndex; }
            set
            {
                _imageUpdateSelectIndex = value;
                // Any change of index restarts the timer with the interval of the selected entry;
                // the list must already be set and the index in range, or the indexer throws.
                StopTimer();
                StartTimer(ImageUpdateTimeSpan[_imageUpdateSelectIndex].Value);
                NotifyOfPropertyChange(() => ImageUpdateSelectIndex);
            }
        }

        /// <summary>
        /// image data update time select value
        /// </summary>
        private int _selectValue;
        /// <summary>
        /// image data update time select value
        /// </summary>
        public int SelectValue
        {
            get { return _selectValue; }
            set
            {
                _selectValue = value;
                this.NotifyOfPropertyChange(() => SelectValue);
            }
        }

        #endregion

        #region constructor

        /// <summary>
        /// image preview timer
        /// </summary>
        public DispatcherTimer updateImageTimer = new DispatcherTimer();
        /// <summary>
        /// Time the timer was last started, used by the tick handler to stop refreshing after about
        /// 60 seconds.
        /// </summary>
        private DateTime timeRecord;
        /// <summary>
        /// constructor of ImagePreviewViewModel
        /// </summary>
        /// <param name="container"></param>
        /// <param name="windowManager"></param>
        /// <param name="eventAggregator"></param>
        public ImagePreviewViewModel(StyletIoC.IContainer container, IWindowManager windowManager, IEventAggregator eventAggregator)
        {
            _container = container;
            _windowManager = windowManager;
            _eventAggregator = eventAggregator;

            // register event subscribe
            _eventAggregator.Subscribe(this);
        }
        #endregion

        #region private properties

        /// <summary>
        /// camera information
        /// </summary>
        internal WPFLantedorCamera _camera;
        /// <summary>
        /// camera thumbnail control
        /// </summary>
        internal Control.ThumbnailControl _thumbnailControl;
        /// <summary>
        /// camera index
        /// </summary>
        internal int _no;
        readonly StyletIoC.IContainer _container;
        readonly IWindowManager _windowManager;
        readonly IEventAggregator _eventAggregator;

        #endregion

        #region process handler
        /// <summary>
        /// this method will execute after ImagePreviewView is loaded completed
        /// </summary>
        protected override void OnViewLoaded()
        {
            // operation time the image data update
            ImageUpdateTimeTitle = CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13210002);
            // image data update time select list
            ImageUpdateTimeSpan = new List<ComboxItemData>()
            {
                new ComboxItemData
                {
                    // The six entries are 1, 3, 5, 10, 30 and 60 seconds, in the same order as
                    // ImageUpdateTimeEnum.
                    DisplayMember = CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13210003) 
                        + ":"+ CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13230001),
                    Value = (int)ImageUpdateTimeEnum._1}, // 1s
                new ComboxItemData
                {
                    DisplayMember = CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13210003)
                        + ":"+ CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13230002),
                    Value = (int)ImageUpdateTimeEnum._3}, // 3s
                new ComboxItemData
                {
                    DisplayMember = CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13210003)
                        + ":"+ CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13230003),
                    Value = (int)ImageUpdateTimeEnum._5}, // 5s
                new ComboxItemData
                {
                    DisplayMember = CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13210003)
                        + ":"+ CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13230004),
                    Value = (int)ImageUpdateTimeEnum._10}, // 10s
                new ComboxItemData
                {
                    DisplayMember = CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13210003)
                        + ":"+ CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13230005),
                    Value = (int)ImageUpdateTimeEnum._30}, // 30s
                new ComboxItemData
                {
                    DisplayMember = CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13210003)
                        + ":"+ CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13230006),
                    Value = (int)ImageUpdateTimeEnum._60}, // 60s
            };
            // image data update time select index
            ImageUpdateSelectIndex =
                Array.IndexOf(Enum.GetValues(ImageUpdateTimeEnum._3.GetType()), ImageUpdateTimeEnum._3); // 3s
        }

        /// <summary>
        /// image data update time select change event handler
        /// </summary>
        public void ComboBoxSelectionChanged()
        {
        }

        /// <summary>
        /// image data update timer start
        /// </summary>
        /// <param name="seconds">seconds</param>
        public void StartTimer(int seconds)
        {
            // seconds comes from the selected list entry, so the interval is 1 to 60 seconds.
            updateImageTimer.Interval = new TimeSpan(days: 0, hours: 0, minutes: 0, seconds: seconds);
            // Removing the handler before adding it keeps exactly one subscription when the timer
            // is restarted.
            updateImageTimer.Tick -= UpdateCameraImageHandle;
            updateImageTimer.Tick += UpdateCameraImageHandle;
            updateImageTimer.IsEnabled = true;
            updateImageTimer.Start();
            timeRecord = DateTime.Now;
        }

        /// <summary>
        /// image data update timer stop
        /// </summary>
        public void StopTimer()
        {
            updateImageTimer.Stop();
        }

        /// <summary>
        /// image data update handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void UpdateCameraImageHandle(object sender, EventArgs e)
        {
            var t = DateTime.Now.Subtract(timeRecord);
            // Stops once elapsed time comes within one second of 60, or a late tick has passed it;
            // with a 3-second interval, the tick at 60 seconds is the last one.
            if(t.TotalSeconds - (60) > -1)
            {
                // stop timer after about 60 seconds. prevent resources from depletion
                StopTimer();
            }
            if (_camera == null)
            {
                return;
            }

            // Index 0 is passed as 0, but any other index is passed one higher, while
            // CameraSnapshotList below is read at _no itself.
            await Common.TaskHelper.Instance.UpdateCameraImage(_camera, _no == 0 ? _no : _no + 1);

            if (_camera.CameraSnapshotList == null)
            {
                return;
            }

            // Each guard returns without changing the image, so the previous image stays on screen
            // when no snapshot is available.
            if (_camera.CameraSnapshotList.Count <= _no)
            {
                return;
            }

            if (_camera.CameraSnapshotList[_no].BitmapImage == null)
            {
                return;
            }

            ThumbnailImageSource = _camera.CameraSnapshotList[_no].BitmapImage;
            // The matching thumbnail in the main window is refreshed with the same snapshot.
            ShellView.ThumbnailViewControl.UpdateThumbnailMessageAndImage(_thumbnailControl, _camera, _no);
        }

        /// <summary>
        /// Get the ImagePreview data from other pages and bind it to this page
        /// </summary>
        /// <param name="message">ImagePreview data</param>
        public void Handle(ImagePreviewDataEvent message)
        {
            // The latest event replaces the previous camera; the next tick shows its image.
            _camera = message.Camera;
            _no = message.No;
            _thumbnailControl = message.ThumbnailControl;
        }

        /// <summary>
        /// exit the window
        /// </summary>
        /// <param name="e">cancel event</param>
        public void CloseWindow(CancelEventArgs e)
        {
            // The timer is stopped before its reference is cleared, so it does not keep ticking
            // after the window closes.
            StopTimer();
            updateImageTimer = null;
        }
        #endregion
    }
}
