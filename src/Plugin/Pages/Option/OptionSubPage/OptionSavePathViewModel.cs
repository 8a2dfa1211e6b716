/*
 * Backs the save-location page. On view load it shows the output path from the shared
 * CommonData.OptionItemData along with localized labels. OpenFolader lets the user pick a folder
 * through the WinForms FolderBrowserDialog. A pick is kept only if Utility.EnableWriteFolder
 * accepts it; it is then written to both the bound SavePathStr and the shared option object, which
 * the options window saves on OK.
 */
using Plugin.Common;
using Plugin.Control;
using Stylet;
using StyletIoC;
using System;
using System.Windows.Forms;

namespace Plugin.Pages.Option.OptionSubPage
{
    /// <summary>
    /// The base type is fully qualified because System.Windows.Forms, imported for the folder
    /// dialog, also defines a Screen type.
    /// </summary>
    public class OptionSavePathViewModel : Stylet.Screen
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

        private string _savePathStr;
        private string _generalStr = string.Empty;
        private string _selectFolderStr = string.Empty;
        private string _folderStr = string.Empty;

        /// <summary>
        /// OptionSavePathViewModelインスタンス
        /// </summary>
        /// <param name="container">ioc</param>
        /// <param name="windowManager">画面管理</param>
        /// <param name="eventAggregator">画面間メッセージ受け渡し</param>
        public OptionSavePathViewModel(IContainer container, IWindowManager windowManager, IEventAggregator eventAggregator)
        {
            this._container = container;
            this._windowManager = windowManager;
            this._eventAggregator = eventAggregator;
        }

        /// <summary>
        /// 保存先パス
        /// </summary>
        public string SavePathStr
        {
            get { return this._savePathStr; }
            set
            {
                this._savePathStr = value;
                this.NotifyOfPropertyChange(() => SavePathStr);
            }
        }

        /// <summary>
        /// 全般ラベル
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
        /// 保存先パス選択ラベル
        /// </summary>
        public string SelectFolderStr
        {
            get { return this._selectFolderStr; }
            set
            {
                this._selectFolderStr = value;
                this.NotifyOfPropertyChange(() => SelectFolderStr);
            }
        }

        /// <summary>
        /// 保存先パスラベル
        /// </summary>
        public string FolderStr
        {
            get { return this._folderStr; }
            set
            {
                this._folderStr = value;
                this.NotifyOfPropertyChange(() => FolderStr);
            }
        }

        /// <summary>
        /// Viewが読み込まれて初期化が完了した際のイベントを行います。
        /// </summary>
        protected override void OnViewLoaded()
        {
            // Shows the path from the shared option object, which the options window loaded before
            // any sub-page.
            this.SavePathStr = CommonData.OptionItemData.OutputPath;
            this.GeneralStr = CommonFunction.WordingInstace.GetWordingById(13200019);
            this.SelectFolderStr = CommonFunction.WordingInstace.GetWordingById(13200017);
            this.FolderStr = CommonFunction.WordingInstace.GetWordingById(13160011);
        }

        /// <summary>
        /// フォルダ選択
        /// </summary>
        public void OpenFolader()
        {
            FolderBrowserDialog folderDialog = new FolderBrowserDialog();
            // Cancel leaves the path unchanged; any other dialog result continues to the checks
            // below.
            if (folderDialog.ShowDialog() == DialogResult.Cancel)
            {
                folderDialog.Dispose();
                folderDialog = null;
                return;
            }

            // Leading and trailing whitespace is removed before the path is checked and stored.
            string saveFolder = folderDialog.SelectedPath.Trim();

            // A folder the check rejects produces an error dialog and a return, so both the
            // displayed and stored paths stay as they were.
            if (!Utility.EnableWriteFolder(saveFolder))
            {
                CustomMessageBoxViewModel messageBoxVM = this._container.Get<CustomMessageBoxViewModel>();
                messageBoxVM.MessageBoxWindowTitle = CommonFunction.WordingInstace.GetWordingById(11130050);
                messageBoxVM.MessageBoxWindowMessage = CommonFunction.WordingInstace.GetWordingById(13280010);
                this._windowManager.ShowDialog(messageBoxVM, this);
                folderDialog.Dispose();
                return;
            }

            // The bound text and the shared option object are updated together, so OK saves
            // exactly what the page shows.
            this.SavePathStr = saveFolder;
            CommonData.OptionItemData.OutputPath = this.SavePathStr;

            folderDialog.Dispose();
            folderDialog = null;
        }
    }
}
