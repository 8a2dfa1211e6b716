using Plugin.Common;
using Plugin.LoggerTool;
using Plugin.Model;
using Stylet;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Navigation;

namespace Plugin.Pages.Option.OptionSubPage
{
    /// <summary>
    /// viewModel of OptionVersionInfo.xaml
    /// </summary>
    public class OptionVersionInfoViewModel : Screen
    {
        #region binding properties

        /// <summary>
        /// URL information
        /// </summary>
        private string _hyperLinkUri;
        /// <summary>
        /// URL information
        /// </summary>
        public string HyperLinkUri
        {
            get { return _hyperLinkUri; }
            set
            {
                _hyperLinkUri = value;
                // Every setter here raises a change notification so the view shows text assigned
                // after it has loaded.
                this.NotifyOfPropertyChange(() => HyperLinkUri);
            }
        }

        /// <summary>
        /// version information title
        /// </summary>
        private string _versionInfoTitleStr;
        /// <summary>
        /// version information title
        /// </summary>
        public string VersionInfoTitleStr
        {
            get { return _versionInfoTitleStr; }
            set
            {
                _versionInfoTitleStr = value;
                this.NotifyOfPropertyChange(() => VersionInfoTitleStr);
            }
        }

        /// <summary>
        /// information
        /// </summary>
        private string _versionHeaderTitleStr;
        /// <summary>
        /// information
        /// </summary>
        public string VersionHeaderTitleStr
        {
            get { return _versionHeaderTitleStr; }
            set
            {
                _versionHeaderTitleStr = value;
                this.NotifyOfPropertyChange(() => VersionHeaderTitleStr);
            }
        }

        /// <summary>
        /// version information
        /// </summary>
        private string _lvlVersionInfoStr = string.Empty;
        /// <summary>
        /// version information
        /// </summary>
        public string LvlVersionInfoStr
        {
            get { return _lvlVersionInfoStr; }
            set
            {
                _lvlVersionInfoStr = value;
                // Starts as an empty string rather than null, so the bound label is blank until
                // OnViewLoaded runs.
                this.NotifyOfPropertyChange(() => LvlVersionInfoStr);
            }
        }

        /// <summary>
        /// manual title
        /// </summary>
        private string _explanationTitleStr;
        /// <summary>
        /// manual title
        /// </summary>
        public string ExplanationTitleStr
        {
            get { return _explanationTitleStr; }
            set
            {
                _explanationTitleStr = value;
                this.NotifyOfPropertyChange(() => ExplanationTitleStr);
            }
        }

        /// <summary>
        /// manual
        /// </summary>
        private string _explanationStr;
        /// <summary>
        /// manual
        /// </summary>
        public string ExplanationStr
        {
            get { return _explanationStr; }
            set
            {
                _explanationStr = value;
                this.NotifyOfPropertyChange(() => ExplanationStr);
            }
        }

        /// <summary>
        /// manual in Japan
        /// </summary>
        private string _inJapanStr;
        /// <summary>
        /// manual in Japan
        /// </summary>
        public string InJapanStr
        {
            get { return _inJapanStr; }
            set
            {
                _inJapanStr = value;
                this.NotifyOfPropertyChange(() => InJapanStr);
            }
        }

        /// <summary>
        /// manual outside Japan
        /// </summary>
        private string _outsideJapanStr;
        /// <summary>
        /// manual outside Japan
        /// </summary>
        public string OutsideJapanStr
        {
            get { return _outsideJapanStr; }
            set
            {
                _outsideJapanStr = value;
                this.NotifyOfPropertyChange(() => OutsideJapanStr);
            }
        }

        /// <summary>
        /// install manual in Japan
       /// </summary>
        private string _explanationJapStr = string.Empty;
        /// <summary>
        /// install manual in Japan
        /// </summary>
        public string ExplanationJapStr
        {
            get { return _explanationJapStr; }
            set
            {
                _explanationJapStr = value;
                this.NotifyOfPropertyChange(() => ExplanationJapStr);
            }
        }

        /// <summary>
        /// install manual outside Japan
        /// </summary>
        private string _explanationLinkStr = string.Empty;
        /// <summary>
        /// install manual outside Japan
        /// </summary>
        public string ExplanationLinkStr
        {
            get { return _explanationLinkStr; }
            set
            {
                _explanationLinkStr = value;
                this.NotifyOfPropertyChange(() => ExplanationLinkStr);
            }
        }
        #endregion

        #region constructor

        /// <summary>
        /// constructor
        /// </summary>
        public OptionVersionInfoViewModel() { }

        #endregion

        #region process handler

        /// <summary>
        /// this method will execute after OptionVersionInfoViewis loaded completed
        /// </summary>
        protected override void OnViewLoaded()
        {
            // get version of this application
            var version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // version information title
            VersionInfoTitleStr = CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13200035);
            // information
            VersionHeaderTitleStr = string.Format(CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13200045), version);
            // version information
            LvlVersionInfoStr = CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13200020);
            // manual title
            ExplanationTitleStr = CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13200036);
            // manual
            ExplanationStr = CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13200037).Replace("\\n", "\r\n");
            // manual in Japan
            InJapanStr = CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13200038);
            // manual outside Japan
            OutsideJapanStr = CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13200039);
            // install manual in Japan
            ExplanationJapStr = CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13200040);
            // install manual outside Japan
            ExplanationLinkStr = CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13200041);
            // URL information
            HyperLinkUri =LatestGetUrl;
        }

        /// <summary>
        /// jump to download page
        /// </summary>
        /// <param name="e"></param>
        public void HyperlinkRequestNavigate(RequestNavigateEventArgs e)
        {
            try
            {
                // The browser or handler registered for the link's scheme opens it; marking the
                // event handled stops the Hyperlink from trying to navigate inside the WPF window
                // itself.
                System.Diagnostics.Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
                e.Handled = true;
            }
            catch (Exception exception)
            {
                // A failed launch is only logged, so the user sees nothing happen and the event
                // stays unhandled.
                LoggerTool.LoggerTool.Instance.Error("OptionVersionInfoViewModel.HyperlinkRequestNavigate: " + exception.Message);
            }
        }

        /// <summary>
        /// Bound to the view's hyperlink through HyperLinkUri, which OnViewLoaded sets from this
        /// value.
        /// </summary>
        readonly string LatestGetUrl = "https://www.camera-vendor.example/global/en/surveillance/tools/ict";
        #endregion
    }
}
