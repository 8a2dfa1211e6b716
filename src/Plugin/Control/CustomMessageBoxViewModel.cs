/*
 * Stylet screen behind the custom message box. Its title, message and layout flags each raise a
 * change notification so the bound view updates as they are set. Button captions come from the
 * wording table when the view loads. The button actions close the screen with a true or false
 * dialog result, which the caller reads to tell confirm from cancel.
 */
using Plugin.Common;
using Stylet;

namespace Plugin.Control
{
    public class CustomMessageBoxViewModel : Screen
    {
        public CustomMessageBoxViewModel()
        {
        }

        private string _messageBoxWindowTitle = string.Empty;
        public string MessageBoxWindowTitle
        {
            get
            {
                return _messageBoxWindowTitle;
            }
            set
            {
                _messageBoxWindowTitle = value;
                this.NotifyOfPropertyChange("MessageBoxWindowTitle");
            }
        }

        private string _messageBoxWindowMessage = string.Empty;
        public string MessageBoxWindowMessage
        {
            get
            {
                return _messageBoxWindowMessage;
            }
            set
            {
                _messageBoxWindowMessage = value;
                this.NotifyOfPropertyChange("MessageBoxWindowMessage");
            }
        }

        /// <summary>
        /// Starts true, so the caller must set it to false before showing to get the other
        /// presentation.
        /// </summary>
        private bool _isWarningBox = true;
        public bool IsWarningBox
        {
            get
            {
                return _isWarningBox;
            }
            set
            {
                _isWarningBox = value;
                this.NotifyOfPropertyChange("IsWarningBox");
            }
        }

        /// <summary>
        /// Both this and IsShowClose start false and stay so unless the caller turns them on before
        /// showing.
        /// </summary>
        private bool _isMultiBtn = false;
        public bool IsMultiBtn
        {
            get
            {
                return _isMultiBtn;
            }
            set
            {
                _isMultiBtn = value;
                this.NotifyOfPropertyChange("IsMultiBtn");
            }
        }

        private bool _isShowClose = false;
        public bool IsShowClose
        {
            get
            {
                return _isShowClose;
            }
            set
            {
                _isShowClose = value;
                this.NotifyOfPropertyChange("IsShowClose");
            }
        }

        private string _oKStr = string.Empty;
        public string OKStr
        {
            get
            {
                return _oKStr;
            }
            set
            {
                _oKStr = value;
                this.NotifyOfPropertyChange("OKStr");
            }
        }

        private string _cancelStr = string.Empty;
        public string CancelStr
        {
            get
            {
                return _cancelStr;
            }
            set
            {
                _cancelStr = value;
                this.NotifyOfPropertyChange("CancelStr");
            }
        }

        /// <summary>
        /// Captions are set on view load rather than in the constructor, so any OKStr or CancelStr
        /// assigned before the box is shown is overwritten by the wording lookups; both lookups
        /// pass false as the second argument.
        /// </summary>
        protected override void OnViewLoaded()
        {
            this.OKStr = CommonFunction.WordingInstace.GetWordingById(11140001, false);
            this.CancelStr = CommonFunction.WordingInstace.GetWordingById(11140018, false);
        }

        public void Ok()
        {
            this.RequestClose(true);
        }

        /// <summary>
        /// Same result as Ok, so two different buttons in the view can both confirm.
        /// </summary>
        public void Ok2()
        {
            this.RequestClose(true);
        }

        /// <summary>
        /// A false dialog result lets the caller tell a cancel apart from either confirm button.
        /// </summary>
        public void Cancel()
        {
            this.RequestClose(false);
        }
    }
}
