/*
 * Backs the general options page. When its view loads, it builds combo-box lists for theme,
 * language and connection-count limit, preselects entries from the shared
 * CommonData.OptionItemData, and sets the limit row's visibility and the localized labels. The
 * three change handlers copy the current selection back into that shared object as strings, and
 * they ignore index -1, which means no selection. Nothing is saved here; the options window's OK
 * step persists and applies the shared object.
 */
using Plugin.Common;
using Plugin.Control;
using Plugin.Message;
using Plugin.Model;
using Stylet;
using StyletIoC;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Plugin.Pages.Option.OptionSubPage
{
    public class OptionGeneralViewModel : Screen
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

        private string _languageTitle;
        private string _themeTitle;
        private string _numLimitTitle;
        /// <summary>
        /// Defaults to Visibility.Visible, the enum's zero value, until OnViewLoaded decides.
        /// </summary>
        private Visibility _numLimitVisibility;

        private List<ComboxItemData> _languageDataList;
        private List<ComboxItemData> _themeDataList;
        /// <summary>
        /// -1 means no selection; the change handlers skip that value.
        /// </summary>
        private int _themeSelectIndex = -1;
        /// <summary>
        /// Holds the selected language number as a boxed int, not a list entry; LanguageChanged
        /// unboxes it with an (int) cast.
        /// </summary>
        private object _languageSelectItem;
        private int _languageSelectIndex = -1;
        private List<ComboxItemData> _numLimitDataList;
        private int _numLimitSelectIndex = -1;

        /// <summary>
        /// OptionGeneralViewModelインスタンス
        /// </summary>
        /// <param name="container">ioc</param>
        /// <param name="windowManager">画面管理</param>
        /// <param name="eventAggregator">画面間メッセージ受け渡し</param>
        public OptionGeneralViewModel(IContainer container, IWindowManager windowManager, IEventAggregator eventAggregator)
        {
            this._container = container;
            this._windowManager = windowManager;
            this._eventAggregator = eventAggregator;
        }

        /// <summary>
        /// 言語テキスト
        /// </summary>
        public string LanguageTitle
        {
            get { return this._languageTitle; }
            set
            {
                this._languageTitle = value;
                this.NotifyOfPropertyChange(() => LanguageTitle);
            }
        }

        /// <summary>
        /// テーマテキスト
        /// </summary>
        public string ThemeTitle
        {
            get { return this._themeTitle; }
            set
            {
                this._themeTitle = value;
                this.NotifyOfPropertyChange(() => ThemeTitle);
            }
        }

        public string NumLimitTitle
        {
            get { return this._numLimitTitle; }
            set
            {
                this._numLimitTitle = value;
                this.NotifyOfPropertyChange(() => NumLimitTitle);
            }
        }

        public int ThemeSelectIndex
        {
            get { return this._themeSelectIndex; }
            set
            {
                this._themeSelectIndex = value;
                this.NotifyOfPropertyChange(() => ThemeSelectIndex);
            }
        }

        public int LanguageSelectIndex
        {
            get { return this._languageSelectIndex; }
            set
            {
                this._languageSelectIndex = value;
                this.NotifyOfPropertyChange(() => LanguageSelectIndex);
            }
        }

        public int NumLimitSelectIndex
        {
            get { return this._numLimitSelectIndex; }
            set
            {
                this._numLimitSelectIndex = value;
                this.NotifyOfPropertyChange(() => NumLimitSelectIndex);
            }
        }

        public Visibility NumLimitVisibility
        {
            get { return this._numLimitVisibility; }
            set
            {
                this._numLimitVisibility = value;
                this.NotifyOfPropertyChange(() => NumLimitVisibility);
            }
        }

        public List<ComboxItemData> LanguageDataList
        {
            get { return this._languageDataList; }
            set
            {
                this._languageDataList = value;
                this.NotifyOfPropertyChange(() => LanguageDataList);
            }
        }

        public List<ComboxItemData> ThemeDataList
        {
            get { return this._themeDataList; }
            set
            {
                this._themeDataList = value;
                this.NotifyOfPropertyChange(() => ThemeDataList);
            }
        }

        public object LanguageSelectItem
        {
            get { return this._languageSelectItem; }
            set
            {
                this._languageSelectItem = value;
                this.NotifyOfPropertyChange(() => LanguageSelectItem);
            }
        }

        public List<ComboxItemData> NumLimitDataList
        {
            get { return _numLimitDataList; }
            set
            {
                this._numLimitDataList = value;
                this.NotifyOfPropertyChange(() => NumLimitDataList);
            }
        }

        /// <summary>
        /// Viewが読み込まれて初期化が完了した際のイベントを行います。
        /// </summary>
        protected override void OnViewLoaded()
        {
            // The theme is selected and stored by list position, not by Value. ThemeSelectIndex
            // comes straight from the stored number, and ThemeChanged writes the index back.
            // Picking the second entry therefore stores "1", which OK applies as (ThemeEnum)1, so
            // this order must follow the ThemeEnum numbering.
            this.ThemeDataList = new List<ComboxItemData>()
            {
                new ComboxItemData()
                {
                    DisplayMember = CommonFunction.WordingInstace.GetWordingById(13280001),
                    Value = (int)ThemeEnum.Light
                },
                new ComboxItemData()
                {
                    DisplayMember = CommonFunction.WordingInstace.GetWordingById(13280002),
                    Value = (int)ThemeEnum.Dark
                }
            };

            // Language is preselected by value through LanguageSelectItem, not by position in this
            // list.
            this.LanguageDataList = new List<ComboxItemData>()
            {
                new ComboxItemData()
                {
                    DisplayMember = CommonFunction.WordingInstace.GetWordingById(13115014),
                    Value = (int)LanguageEnum.Chinese
                },
                new ComboxItemData()
                {
                    DisplayMember = CommonFunction.WordingInstace.GetWordingById(13115015),
                    Value = (int)LanguageEnum.English
                },
                new ComboxItemData()
                {
                    DisplayMember = CommonFunction.WordingInstace.GetWordingById(13115016),
                    Value = (int)LanguageEnum.French
                },
                new ComboxItemData()
                {
                    DisplayMember = CommonFunction.WordingInstace.GetWordingById(13115017),
                    Value = (int)LanguageEnum.Germany
                },
                new ComboxItemData()
                {
                    DisplayMember = CommonFunction.WordingInstace.GetWordingById(13115018),
                    Value = (int)LanguageEnum.Italian
                },
                new ComboxItemData()
                {
                    DisplayMember = CommonFunction.WordingInstace.GetWordingById(13115019),
                    Value = (int)LanguageEnum.Japanese
                },
                new ComboxItemData()
                {
                    DisplayMember = CommonFunction.WordingInstace.GetWordingById(13115020),
                    Value = (int)LanguageEnum.Korean
                },
                new ComboxItemData()
                {
                    DisplayMember = CommonFunction.WordingInstace.GetWordingById(13115021),
                    Value = (int)LanguageEnum.Spanish
                },
                new ComboxItemData()
                {
                    DisplayMember = CommonFunction.WordingInstace.GetWordingById(13115022),
                    Value = (int)LanguageEnum.Taiwan
                }
            };

            // Display texts are the raw config strings. Value equals each entry's position (0, 1),
            // and the matching loop below uses Value as the index.
            NumLimitDataList = new List<ComboxItemData>()
            {
                new ComboxItemData()
                {
                    DisplayMember = CommonFunction.OptionInstace.configItemData.DevNumDefault,
                    Value = 0,
                },
                new ComboxItemData()
                {
                    DisplayMember = CommonFunction.OptionInstace.configItemData.DevNumLimit,
                    Value = 1,
                }
            };

            // Reset so LanguageChanged sees no selection until the view reports one.
            this.LanguageSelectIndex = -1;
            // The stored text is converted to an index, so "1" selects the second theme entry; a
            // non-numeric string makes Convert.ToInt32 throw.
            this.ThemeSelectIndex = Convert.ToInt32(CommonData.OptionItemData.ThemeColor);
            // Assigned as a boxed int so LanguageChanged's (int) unboxing matches.
            this.LanguageSelectItem = Convert.ToInt32(CommonData.OptionItemData.Language);
            NumLimitSelectIndex = -1;
            // Matches the stored DevNumMax text against each entry's display text. If nothing
            // matches, the index stays -1; if both config strings are equal, the break keeps entry
            // 0.
            foreach (ComboxItemData item in NumLimitDataList)
            {
                if (item.DisplayMember == CommonData.OptionItemData.DevNumMax)
                {
                    NumLimitSelectIndex = item.Value;
                    break;
                }
            }
            // The limit row appears only when DevNumLimit parses to a non-zero integer: "8" shows
            // it, while "0", "abc" or null collapse it.
            if (int.TryParse(CommonFunction.OptionInstace.configItemData.DevNumLimit, out int limitvalue) && limitvalue != 0)
            {
                NumLimitVisibility = Visibility.Visible;
            }
            else
            {
                NumLimitVisibility = Visibility.Collapsed;
            }

            this.LanguageTitle = CommonFunction.WordingInstace.GetWordingById(11130016);
            this.ThemeTitle = CommonFunction.WordingInstace.GetWordingById(13200023);
            this.NumLimitTitle = CommonFunction.WordingInstace.GetWordingById(13310001);
        }

        /// <summary>
        /// テーマ色変更イベントを行います。
        /// </summary>
        public void ThemeChanged()
        {
            // Writes the position as text, e.g. index 1 becomes "1"; a cleared selection (-1)
            // keeps the old value.
            if (this.ThemeSelectIndex > -1)
            {
                CommonData.OptionItemData.ThemeColor = this.ThemeSelectIndex.ToString();
            }
        }

        /// <summary>
        /// 言語変更イベントを行います。
        /// </summary>
        public void LanguageChanged()
        {
            // Both checks are needed: the index confirms a selection exists, and the item supplies
            // the language number stored as text, e.g. 5 becomes "5".
            if (this.LanguageSelectIndex > -1 && this.LanguageSelectItem != null)
            {
                CommonData.OptionItemData.Language = ((int)this.LanguageSelectItem).ToString();
            }
        }

        /// <summary>
        /// 接続台数変更イベントを行います。
        /// </summary>
        public void NumLimitChanged()
        {
            if (NumLimitSelectIndex > -1)
            {
                // Stores the entry's display text rather than its index, because OnViewLoaded
                // matches on that text when the page reopens.
                CommonData.OptionItemData.DevNumMax = NumLimitDataList[NumLimitSelectIndex].DisplayMember;
            }
        }
    }
}
