/*
 * Drives the options window. When the view loads, it reads the option file into the shared
 * CommonData.OptionItemData, fills the localized labels and shows the sub-page for the current
 * menu index. MenuSelectChanged resolves the matching sub-page view model from the IoC container
 * and puts it in OptionContent. The sub-pages write their edits straight into the shared option
 * object. OK compares that object with a fresh read of the file to decide whether language or
 * theme must be reapplied, then saves it, publishes a SendUserLoginResultDataEvent flagged as an
 * option change, and closes the window.
 */
using Plugin.Common;
using Plugin.Control;
using Plugin.Message;
using Plugin.Model;
using Plugin.Pages.Option.OptionSubPage;
using Stylet;
using StyletIoC;
using System;
using System.IO;

namespace Plugin.Pages.Option
{
    public class OptionMainViewModel : Screen
    {
        /// <summary>
        /// IOCコンテナ管理
        /// </summary>
        private readonly IContainer _container = null;
        /// <summary>
        /// 画面表示管理
        /// </summary>
        private readonly IWindowManager _windowManager = null;
        /// <summary>
        /// 画面間メッセージ受け渡し
        /// </summary>
        private readonly IEventAggregator _eventAggregator = null;

        /// <summary>
        /// Label texts bound by the view; they stay empty until OnViewLoaded looks them up by
        /// wording ID.
        /// </summary>
        private string _saveInStr = string.Empty;
        private string _generalStr = string.Empty;
        private string _versionInformationStr = string.Empty;
        private string _menuTitleStr = string.Empty;
        private string _windowTitle = string.Empty;
        private string _okStr = string.Empty;
        /// <summary>
        /// Sub-page currently hosted in the window; null until the first MenuSelectChanged call.
        /// </summary>
        private Screen _optionContent;
        /// <summary>
        /// Defaults to 0, so the first MenuSelectChanged call picks whichever OptionMenuEnum member
        /// equals 0.
        /// </summary>
        private int _menuSelectIndex;

        /// <summary>
        /// OptionMainViewModelインスタンス
        /// </summary>
        /// <param name="container">ioc</param>
        /// <param name="windowManager">画面管理</param>
        /// <param name="eventAggregator">画面間メッセージ受け渡し</param>
        public OptionMainViewModel(IContainer container, IWindowManager windowManager, IEventAggregator eventAggregator)
        {
            this._container = container;
            this._windowManager = windowManager;
            this._eventAggregator = eventAggregator;
        }

        /// <summary>
        /// 選択中のオプション画面
        /// </summary>
        public Screen OptionContent
        {
            get { return this._optionContent; }
            set
            {
                // Raising the change notification is what makes the view swap in the new sub-page.
                this._optionContent = value;
                this.NotifyOfPropertyChange(() => OptionContent);
            }
        }

        /// <summary>
        /// メニュー選択位置
        /// </summary>
        public int MenuSelectIndex
        {
            get { return this._menuSelectIndex; }
            set
            {
                this._menuSelectIndex = value;
                this.NotifyOfPropertyChange(() => MenuSelectIndex);
            }
        }

        /// <summary>
        /// 保存先ラベル
        /// </summary>
        public string SaveInStr
        {
            get { return this._saveInStr; }
            set
            {
                this._saveInStr = value;
                this.NotifyOfPropertyChange(() => SaveInStr);
            }
        }

        /// <summary>
        /// 一般オプションラベル
        /// </summary>
        public string GeneralStr
        {
            get { return this._generalStr; }
            set
            {
                this._generalStr = value;
                this.NotifyOfPropertyChange(() => GeneralStr);
            }
        }

        /// <summary>
        /// バージョン情報ラベル
        /// </summary>
        public string VersionInformationStr
        {
            get { return this._versionInformationStr; }
            set
            {
                this._versionInformationStr = value;
                this.NotifyOfPropertyChange(() => VersionInformationStr);
            }
        }

        /// <summary>
        /// Heading shown above the current sub-page; MenuSelectChanged rewrites it on every menu
        /// change.
        /// </summary>
        public string MenuTitleStr
        {
            get { return this._menuTitleStr; }
            set
            {
                this._menuTitleStr = value;
                this.NotifyOfPropertyChange(() => MenuTitleStr);
            }
        }

        /// <summary>
        /// ウィンドウタイトル
        /// </summary>
        public string WindowTitle
        {
            get { return this._windowTitle; }
            set
            {
                this._windowTitle = value;
                this.NotifyOfPropertyChange(() => WindowTitle);
            }
        }

        /// <summary>
        /// OKラベル
        /// </summary>
        public string OkStr
        {
            get { return this._okStr; }
            set
            {
                this._okStr = value;
                this.NotifyOfPropertyChange(() => OkStr);
            }
        }

        /// <summary>
        /// Viewが読み込まれて初期化が完了した際のイベントを行います。
        /// </summary>
        protected override void OnViewLoaded()
        {
            // Must run before MenuSelectChanged, because every sub-page reads and writes this same
            // shared instance, and OK later compares it against the file.
            CommonData.OptionItemData = CommonFunction.OptionInstace.ReadOptionFile();

            this.SaveInStr = CommonFunction.WordingInstace.GetWordingById(13200016);
            this.GeneralStr = CommonFunction.WordingInstace.GetWordingById(13200019);
            this.VersionInformationStr = CommonFunction.WordingInstace.GetWordingById(13200035);
            // The title starts on the save-path wording, matching the first menu entry, whose
            // sub-page is shown at once.
            this.MenuTitleStr = CommonFunction.WordingInstace.GetWordingById(13200016);
            this.WindowTitle = CommonFunction.WordingInstace.GetWordingById(13200001);
            this.OkStr = CommonFunction.WordingInstace.GetWordingById(11140001);
            // Loads the sub-page for the current index, which is 0 on first display.
            this.MenuSelectChanged();
        }

        /// <summary>
        /// メニュー選択変更処理
        /// </summary>
        public void MenuSelectChanged()
        {
            // Each branch asks the container for the page's view model. If the index matches no
            // OptionMenuEnum member, nothing changes and the previous page and title stay.
            if (MenuSelectIndex == (int)OptionMenuEnum.SavePath)
            {
                var savePathVM = this._container.Get<OptionSavePathViewModel>();
                this.OptionContent = savePathVM;
                this.MenuTitleStr = CommonFunction.WordingInstace.GetWordingById(13200016);
            }
            else if (MenuSelectIndex == (int)OptionMenuEnum.General)
            {
                var generalVM = this._container.Get<OptionGeneralViewModel>();
                this.OptionContent = generalVM;
                this.MenuTitleStr = CommonFunction.WordingInstace.GetWordingById(13200019);
            }
            else if (MenuSelectIndex == (int)OptionMenuEnum.Versioninformation)
            {
                var versionInfoVM = this._container.Get<OptionVersionInfoViewModel>();
                this.OptionContent = versionInfoVM;
                this.MenuTitleStr = CommonFunction.WordingInstace.GetWordingById(13200024);
            }
        }

        /// <summary>
        /// OK
        /// </summary>
        public void OK()
        {
            // Persisted settings from before this window's edits. The comparisons below use them
            // to see what the user changed.
            OptionItemData beforeOpt = CommonFunction.OptionInstace.ReadOptionFile();

            // The attribute flags are turned into text and searched for "ReadOnly". If the data
            // path carries that flag, an error dialog is shown and the method returns before
            // anything is applied or saved, so the window stays open.
            if (File.GetAttributes(CommonFunction.OptionInstace.ApplicationDataPath).ToString().IndexOf("ReadOnly") != -1)
            {
                CustomMessageBoxViewModel messageBoxVM = this._container.Get<CustomMessageBoxViewModel>();
                messageBoxVM.MessageBoxWindowTitle = CommonFunction.WordingInstace.GetWordingById(11130050);
                messageBoxVM.MessageBoxWindowMessage = CommonFunction.WordingInstace.GetWordingById(140000007);
                this._windowManager.ShowDialog(messageBoxVM, this);
                return;
            }

            // 言語を変更した場合
            if (beforeOpt.Language != CommonData.OptionItemData.Language)
            {
                // Language is stored as a numeric string, so it goes through Convert.ToInt32
                // before the enum cast; "5" becomes (LanguageEnum)5.
                CommonFunction.WordingInstace.WordingChanged((LanguageEnum)Convert.ToInt32(CommonData.OptionItemData.Language), CommonData.OptionItemData.WordIdDraw);
            }

            // テーマ色を変更した場合
            if (beforeOpt.ThemeColor != CommonData.OptionItemData.ThemeColor)
            {
                // Same string-to-number-to-enum conversion as for language; only runs when the
                // stored theme text differs.
                CommonFunction.ThemeInstance.ThemeChanged((ThemeEnum)Convert.ToInt32(CommonData.OptionItemData.ThemeColor));
            }

            // Saved on every successful OK, whether or not anything changed.
            CommonFunction.OptionInstace.SaveOptionFile(CommonData.OptionItemData);

            // Resends the current detect result with IsOptionChanged set, so subscribers can
            // refresh with the new settings.
            SendUserLoginResultDataEvent sendUserLoginResultDataEvent = new SendUserLoginResultDataEvent()
            {
                UserLoginResultData = CommonData.DetectResultData,
                IsOptionChanged = true
            };
            this._eventAggregator.Publish(sendUserLoginResultDataEvent);

            // Stylet's RequestClose closes this window after the settings are applied and saved.
            this.RequestClose();
        }
    }
}
