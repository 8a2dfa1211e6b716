/*
 * Runs a login against every camera in a shared list, shows progress and a final status, and hands
 * the list back to the rest of the plugin. Initialize, called from OnViewLoaded, and Handle each
 * reset the counter, flag, progress ring and buttons, write credentials onto each camera, register
 * CameraLoginAsyncCallback with TaskHelper and pass it the list with a new
 * CancellationTokenSource. Each callback checks one camera's login result and camera type, sets
 * its message and advances the completed/total text. Once the count reaches the list size, the
 * callback hides the ring, records the end time, picks a cancelled or finished title from
 * isSuspensionFlag, swaps the enabled buttons and unregisters itself. Suspension only sets the
 * flag and cancels the token; Complated closes the dialog, stores the list in CommonData and
 * publishes it in a SendUserLoginResultDataEvent.
 */
using Plugin.Common;
using Plugin.Message;
using Plugin.Model;
using StyletIoC;
using Stylet;
using System.Collections.ObjectModel;
using System.Windows;

using System;
using System.Linq;
using System.Threading;
using System.Windows.Controls;

namespace Plugin.Pages.Detect
{
    /// <summary>
    /// A Stylet Screen, so OnViewLoaded and RequestClose come from that base class.
    /// </summary>
    public class UpdateResultViewModel : Screen
    {
        private readonly IContainer _container;
        private readonly IWindowManager _windowManager;
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Set only by Suspension and cleared at the start of each run. The last callback reads it
        /// to choose the cancelled title over the finished one.
        /// </summary>
        private bool isSuspensionFlag = false;
        /// <summary>
        /// Takes taskComplatedCount's value just before each increment, so it always trails that
        /// counter by one.
        /// </summary>
        private int complatedCount = 0;
        /// <summary>
        /// The number of callbacks handled in the current run. The run counts as finished when this
        /// reaches DetectResultData.Count.
        /// </summary>
        private int taskComplatedCount = 0;

        /// <summary>
        /// Replaced at the start of each run after the previous one is disposed; Suspension cancels
        /// whichever source is current.
        /// </summary>
        CancellationTokenSource cancelToken;

        private ObservableCollection<WPFLantedorCamera> detectResultData;

        /// <summary>
        /// Shared by reference with the opening dialog and, on completion, with CommonData, so
        /// login results written to these cameras are seen by both.
        /// </summary>
        public ObservableCollection<WPFLantedorCamera> DetectResultData
        {
            get
            {
                return detectResultData;
            }
            set
            {
                detectResultData = value;
                this.NotifyOfPropertyChange("DetectResultData");
            }
        }

        #region  propeerty

        private string _startTime = string.Empty;

        /// <summary>
        /// Set as local time text in yyyy/MM/dd HH:mm:ss format when a run begins. EndTime uses the
        /// same format when the run's last callback arrives.
        /// </summary>
        public string StartTime
        {
            get { return _startTime; }
            set
            {
                _startTime = value;
                this.NotifyOfPropertyChange("StartTime");
            }
        }
        private string _endTime = string.Empty;

        public string EndTime
        {
            get { return _endTime; }
            set
            {
                _endTime = value;
                this.NotifyOfPropertyChange("EndTime");
            }
        }

        /// <summary>
        /// When false, every camera's LoginResult is reset to Wait before a run; when true, earlier
        /// results are left in place.
        /// </summary>
        public bool ShowModelType = true;

        /// <summary>
        /// UserName and Password are set by the opening dialog before the view loads, and
        /// Initialize copies them onto every camera. Handle does not read them.
        /// </summary>
        public string UserName = "";

        public string Password = "";

        private string _detectStatesTitle;
        public string DetectStatesTitle
        {
            get { return _detectStatesTitle; }
            set
            {
                _detectStatesTitle = value;
                this.NotifyOfPropertyChange("DetectStatesTitle");
            }
        }



        /// <summary>
        /// Shows progress as completed/total, for example 2/5, and each callback updates it.
        /// </summary>
        private string _progressCountTitle;
        public string ProgressCountTitle
        {
            get { return _progressCountTitle; }
            set
            {
                _progressCountTitle = value;
                this.NotifyOfPropertyChange("ProgressCountTitle");
            }
        }

        /// <summary>
        /// Starts at the enum's default value, Visible, and is set to Visible again at the start of
        /// each run. Only the last callback hides it.
        /// </summary>
        private Visibility _progressRingVisibility;

        public Visibility ProgressRingVisibility
        {
            get
            {
                return _progressRingVisibility;
            }
            set
            {
                _progressRingVisibility = value;
                this.NotifyOfPropertyChange("ProgressRingVisibility");
            }
        }

        /// <summary>
        /// Starts collapsed and becomes visible only when a run finishes.
        /// </summary>
        private Visibility _progressStatesMessage = Visibility.Collapsed;

        public Visibility ProgressStatesMessage
        {
            get
            {
                return _progressStatesMessage;
            }
            set
            {
                _progressStatesMessage = value;
                this.NotifyOfPropertyChange("ProgressStatesMessage");
            }
        }

        /// <summary>
        /// While a run is in progress, cancel is enabled and finish is disabled; the last callback
        /// swaps the two.
        /// </summary>
        private bool _isCanSuspension = true;

        public bool IsCanSuspension
        {
            get
            {
                return _isCanSuspension;
            }
            set
            {
                _isCanSuspension = value;
                this.NotifyOfPropertyChange("IsCanSuspension");
            }
        }

        private bool _isCanComplated = false;

        public bool IsCanComplated
        {
            get
            {
                return _isCanComplated;
            }
            set
            {
                _isCanComplated = value;
                this.NotifyOfPropertyChange("IsCanComplated");
            }
        }

        /// <summary>
        /// This and the following *Str properties hold label text that OnViewLoaded fills once from
        /// the wording table.
        /// </summary>
        private string _refreshStr = string.Empty;
        /// <summary>
        /// 再取得文言プロパティ
        /// </summary>
        public string RefreshStr
        {
            get
            {
                return _refreshStr;
            }

            set
            {
                _refreshStr = value;
                this.NotifyOfPropertyChange(() => this.RefreshStr);
            }
        }

        private string _startTimeStr;
        /// <summary>
        /// 取得開始文言プロパティ
        /// </summary>
        public string StartTimeStr
        {
            get
            {
                return _startTimeStr;
            }

            set
            {
                _startTimeStr = value;
                this.NotifyOfPropertyChange(() => this.StartTimeStr);
            }
        }

        private string _finishTimeStr;
        /// <summary>
        /// 取得完了文言プロパティ
        /// </summary>
        public string FinishTimeStr
        {
            get
            {
                return _finishTimeStr;
            }

            set
            {
                _finishTimeStr = value;
                this.NotifyOfPropertyChange(() => this.FinishTimeStr);
            }
        }

        private string _numberOfCompletionsStr;
        /// <summary>
        /// 処理終了文言プロパティ
        /// </summary>
        public string NumberOfCompletionsStr
        {
            get
            {
                return _numberOfCompletionsStr;
            }

            set
            {
                _numberOfCompletionsStr = value;
                this.NotifyOfPropertyChange(() => this.NumberOfCompletionsStr);
            }
        }

        private string _ipAddressStr = string.Empty;
        /// <summary>
        /// IPアドレスプロパティ
        /// </summary>
        public string IpAddressStr
        {
            get { return _ipAddressStr; }
            set
            {
                _ipAddressStr = value;
                this.NotifyOfPropertyChange(() => this.IpAddressStr);
            }
        }

        private string _modelStr = string.Empty;
        /// <summary>
        /// モデルプロパティ
        /// </summary>
        public string ModelStr
        {
            get { return _modelStr; }
            set
            {
                _modelStr = value;
                this.NotifyOfPropertyChange(() => this.ModelStr);
            }
        }

        private string _macAddressStr;
        /// <summary>
        /// MACアドレスプロパティ
        /// </summary>
        public string MacAddressStr
        {
            get
            {
                return _macAddressStr;
            }

            set
            {
                _macAddressStr = value;
                this.NotifyOfPropertyChange(() => this.MacAddressStr);
            }
        }

        private string _serialNoStr;
        /// <summary>
        /// シリアル番号プロパティ
        /// </summary>
        public string SerialNoStr
        {
            get
            {
                return _serialNoStr;
            }

            set
            {
                _serialNoStr = value;
                this.NotifyOfPropertyChange(() => this.SerialNoStr);
            }
        }

        private string _versionStr;
        /// <summary>
        /// バージョンプロパティ
        /// </summary>
        public string VersionStr
        {
            get
            {
                return _versionStr;
            }

            set
            {
                _versionStr = value;
                this.NotifyOfPropertyChange(() => this.VersionStr);
            }
        }

        private string _messageStr;
        /// <summary>
        /// メッセージプロパティ
        /// </summary>
        public string MessageStr
        {
            get
            {
                return _messageStr;
            }

            set
            {
                _messageStr = value;
                this.NotifyOfPropertyChange(() => this.MessageStr);
            }
        }

        private string _cancelStr;
        /// <summary>
        /// 中断プロパティ
        /// </summary>
        public string CancelStr
        {
            get
            {
                return _cancelStr;
            }

            set
            {
                _cancelStr = value;
                this.NotifyOfPropertyChange(() => this.CancelStr);
            }
        }

        private string _complatedStr;
        /// <summary>
        /// 完了プロパティ
        /// </summary>
        public string ComplatedStr
        {
            get
            {
                return _complatedStr;
            }

            set
            {
                _complatedStr = value;
                this.NotifyOfPropertyChange(() => this.ComplatedStr);
            }
        }

        #endregion

        /// <summary>
        /// Only stores the injected services. The caller must set DetectResultData, UserName,
        /// Password and ShowModelType before the view loads, because OnViewLoaded starts the run
        /// from them.
        /// </summary>
        public UpdateResultViewModel(IContainer container, IWindowManager windowManager, IEventAggregator eventAggregator)
        {
            this._container = container;
            this._windowManager = windowManager;
            this._eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Resets the cancel flag and the trailing counter, fills every label, and only then starts
        /// the first run through Initialize, so the labels are set before the run begins.
        /// </summary>
        protected override void OnViewLoaded()
        {
            this.isSuspensionFlag = false;
            this.complatedCount = 0;

            // 再取得
            this.RefreshStr = CommonFunction.WordingInstace.GetWordingById(11130013);
            // 取得開始
            this.StartTimeStr = CommonFunction.WordingInstace.GetWordingById(11130027);
            // 取得完了
            this.FinishTimeStr = CommonFunction.WordingInstace.GetWordingById(11130028);
            // 処理終了
            this.NumberOfCompletionsStr = CommonFunction.WordingInstace.GetWordingById(11130029);
            // IPアドレス
            this.IpAddressStr = CommonFunction.WordingInstace.GetWordingById(11130031);
            // モデル
            this.ModelStr = CommonFunction.WordingInstace.GetWordingById(11140025);
            // MACアドレス
            this.MacAddressStr = CommonFunction.WordingInstace.GetWordingById(11140026);
            // シリアル番号
            this.SerialNoStr = CommonFunction.WordingInstace.GetWordingById(11130038);
            // バージョン
            this.VersionStr = CommonFunction.WordingInstace.GetWordingById(11130039);
            // メッセージ
            this.MessageStr = CommonFunction.WordingInstace.GetWordingById(11130042);
            // 中断
            this.CancelStr = CommonFunction.WordingInstace.GetWordingById(11140006);
            // 完了
            this.ComplatedStr = CommonFunction.WordingInstace.GetWordingById(11140007);

            // Initialize reads DetectResultData.Count, so a null list throws here.
            this.Initialize();

        }

        /// <summary>
        /// カメラのログインの非同期コールバック
        /// </summary>
        /// <param name="camera">camera</param>
        private void CameraLoginAsyncCallback(WPFLantedorCamera camera)
        {
            // Each call counts as one finished camera whether or not a camera was passed. A null
            // camera only advances the counter, and its progress text uses the count before the
            // increment. With 3 cameras and one call already handled, a non-null call shows 2/3
            // and a null call shows 1/3.
            if (camera != null)
            {
                // Clears the previous message and error ID first, so a camera that now logs in and
                // is supported ends with no message.
                camera.Message = "";
                camera.ErrorMessageID = -1;

                // ログインが成功した場合
                if (camera.LoginResult == LoginResultEnum.OK)
                {
                    // カメラタイプ取得に失敗場合
                    if (CommonFunction.OptionInstace.GetCameraTypeByWPFLantedorCamera(camera).Equals(string.Empty))
                    {
                        // A successful login whose camera type lookup returns an empty string
                        // stays OK but is marked unsupported and given its own message and error
                        // ID.
                        camera.IsSupport = false;
                        camera.ErrorMessageID = 13200046;
                        camera.Message = CommonFunction.WordingInstace.GetWordingById(13200046);
                    }
                }
                else
                {
                    // NG状態変更
                    camera.LoginResult = LoginResultEnum.NG;
                    // NGの場合、メッセージを更新する
                    camera.ErrorMessageID = 11150006;
                    // Any result other than OK, Wait included, has just become NG. The message
                    // comes from the same wording ID that is stored in ErrorMessageID.
                    camera.Message = CommonFunction.WordingInstace.GetWordingById(11150006);
                }

                // 进度
                ProgressCountTitle = string.Format("{0}/{1}", taskComplatedCount + 1, DetectResultData.Count);
            }
            else
            {
                // 进度
                ProgressCountTitle = string.Format("{0}/{1}", taskComplatedCount, DetectResultData.Count);
            }

            // With 3 cameras, the third call raises taskComplatedCount from 2 to 3, which meets
            // the finish check below, while complatedCount takes the old value, 2.
            complatedCount = taskComplatedCount;
            taskComplatedCount++;
            // 検出結果リストのすべてログインできたかどうか
            if (taskComplatedCount >= DetectResultData.Count)
            {
                // ゲートゥ準備中(ぐるぐる)
                ProgressRingVisibility = Visibility.Collapsed;

                // 処理終了時間を取得
                EndTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
                // 中断でコールバックするかどうかのFlag
                if (isSuspensionFlag)
                {
                    // 中断表示
                    DetectStatesTitle = CommonFunction.WordingInstace.GetWordingById(11150003);
                }
                else
                {
                    // 検出結果取得完了表示
                    DetectStatesTitle = CommonFunction.WordingInstace.GetWordingById(11150001);
                }
                // 処理終了
                ProgressStatesMessage = Visibility.Visible;
                // 中断と完了ボタン状態
                IsCanSuspension = false;
                // The user can finish only after the last callback; cancel is disabled because no
                // logins are left to stop.
                IsCanComplated = true;

                // Clears the shared callback so this screen is no longer registered with
                // TaskHelper; the next run registers it again.
                TaskHelper.Instance.CameraLoginAsyncCallback = null;
            }
        }

        /// <summary>
        /// Starts a login run over the current list with this dialog's credentials. It can be
        /// called again to rerun, since it replaces the cancellation source and resets the counter,
        /// the ring and the buttons.
        /// </summary>
        public void Initialize()
        {

            // cancelToken取得
            if (cancelToken != null)
            {
                // The previous source is disposed and replaced, so a cancel requested during an
                // earlier run does not carry over into this one.
                cancelToken.Dispose();
                cancelToken = null;
            }
            cancelToken = new CancellationTokenSource();

            // 変数を初期化する
            this.taskComplatedCount = 0;
            this.isSuspensionFlag = false;
            // A rerun shows the ring and enables cancel, not finish, until its last callback.
            ProgressRingVisibility = Visibility.Visible;
            ProgressStatesMessage = Visibility.Collapsed;
            IsCanSuspension = true;
            IsCanComplated = false;
            // 検出結果取得中
            this.DetectStatesTitle = CommonFunction.WordingInstace.GetWordingById(13060005);
            // 処理開始時間
            StartTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");

            // Every camera gets this dialog's credentials, overwriting whatever it held before.
            for (int i = 0; i < DetectResultData.Count; i++)
            {
                DetectResultData[i].UserName = this.UserName;
                DetectResultData[i].Password = this.Password;
                // With ShowModelType false, earlier login results are cleared to Wait; with true,
                // they are kept as they were.
                if (!this.ShowModelType)
                {
                    DetectResultData[i].LoginResult = LoginResultEnum.Wait;
                }
            }

            // The callback is registered before the list is handed over, so the first completion
            // already has a handler to go to.
            TaskHelper.Instance.CameraLoginAsyncCallback = CameraLoginAsyncCallback;
            TaskHelper.Instance.CameraLoginListAsync(DetectResultData, cancelToken);
        }

        /// <summary>
        /// カメラのメッセージ取得イベントを受信
        /// </summary>
        /// <param name="message">引数message</param>
        public void Handle(SendDetectResultDataEvent message)
        {
            // cancelToken取得
            if (cancelToken != null)
            {
                // Starts a new run from an event's data with the same reset as Initialize, but
                // takes the list, the flag and the password from the message.
                cancelToken.Dispose();
                cancelToken = null;
            }
            cancelToken = new CancellationTokenSource();

            // 変数を初期化する
            this.taskComplatedCount = 0;
            this.isSuspensionFlag = false;
            // A rerun shows the ring and enables cancel, not finish, until its last callback.
            ProgressRingVisibility = Visibility.Visible;
            ProgressStatesMessage = Visibility.Collapsed;
            IsCanSuspension = true;
            IsCanComplated = false;

            // Replaces the list reference and ShowModelType with the values carried by the
            // message, before the loop below reads them.
            this.DetectResultData = message.DetectResultData;
            this.ShowModelType = message.ShowModelType;

            // 検出結果取得中
            this.DetectStatesTitle = CommonFunction.WordingInstace.GetWordingById(13060005);
            // 処理開始時間
            StartTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");

            for (int i = 0; i < DetectResultData.Count; i++)
            {
                // Only the message's password is written onto the cameras. Each camera keeps the
                // user name it already had, and this screen's UserName and Password fields are not
                // used.
                DetectResultData[i].Password = message.Password;
                if (!this.ShowModelType)
                {
                    DetectResultData[i].LoginResult = LoginResultEnum.Wait;
                }
            }

            TaskHelper.Instance.CameraLoginAsyncCallback = CameraLoginAsyncCallback;
            // Registered before the list is handed over, as in Initialize.
            TaskHelper.Instance.CameraLoginListAsync(DetectResultData, cancelToken);
        }


        /// <summary>
        /// 完了する
        /// </summary>
        public void Complated()
        {
            // now close the dialog
            this.RequestClose();
            // 更新してきたDetectResultDataをリフレッシュする
            CommonData.DetectResultData = DetectResultData;
            // イベントに通知するメッセージ
            this._eventAggregator.Publish(new SendUserLoginResultDataEvent { UserLoginResultData = DetectResultData, IsOptionChanged = false, ShowModelType = this.ShowModelType });
        }

        /// <summary>
        /// 中断する
        /// </summary>
        public void Suspension()
        {
            // The flag is set before cancelling so that the callback ending the run shows the
            // cancelled title. The run still ends only when the counter reaches the list size.
            this.isSuspensionFlag = true;

            if (cancelToken != null)
            {
                // Cancel only signals the token given to TaskHelper for the current run; the null
                // check skips the call when no run has started.
                cancelToken.Cancel();
            }
        }
    }

}
