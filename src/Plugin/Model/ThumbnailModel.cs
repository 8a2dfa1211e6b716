/*
 * Bindable state for one thumbnail image: the displayed element, a timestamp string, descriptive
 * text, folder data, an ID and mode flags. Every property setter stores its value and raises
 * PropertyChanged under a literal name, even when the value is unchanged. The public fields No and
 * DisplayIndex raise nothing, so bindings to them do not refresh when they change.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Plugin.Model
{
    public class ThumbnailModel : INotifyPropertyChanged
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public ThumbnailModel()
        {
            // Defaults are ID -1, no image, empty strings, a single image, read-only and non-icon
            // mode; Title, FolderPath, Time and Index keep their type defaults of null,
            // DateTime.MinValue and 0.
            this.ID = -1;
            this.DispImage = null;
            this.ImgDateTimeStr = string.Empty;
            this.ToolTip = string.Empty;
            this.IsMulti = false;
            this.IsReadOnly = true;
            this.IsIconType = false;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The method is public, so outside code can raise a notification for any name. Called with
        /// no argument, CallerMemberName supplies the caller's name, though the setters here pass
        /// names explicitly. Copying the handler to a local first means an unsubscribe on another
        /// thread cannot null it between the check and the call.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string info = "")
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(info));
        }

        /// <summary>
        /// 表示是第几段要画缩略图的画面
        /// </summary>
        public int No;

        /// <summary>
        /// 排序用
        /// </summary>
        public int DisplayIndex;

        private string imgDateTimeStr;
        /// <summary>
        /// 画面的Datetime的string
        /// </summary>
        public string ImgDateTimeStr
        {
            get => this.imgDateTimeStr;
            set
            {
                this.imgDateTimeStr = value;
                // The literal must match the property name exactly, or bound controls miss the
                // update; the same holds for every setter below.
                this.OnPropertyChanged("ImgDateTimeStr");
            }
        }

        /// <summary>
        /// Holds a WPF Image element rather than an image source, and a WPF element can have only
        /// one visual parent, so one instance cannot be shown in two places at once.
        /// </summary>
        private System.Windows.Controls.Image dispImage;
        /// <summary>
        /// 画面资料
        /// </summary>
        public System.Windows.Controls.Image DispImage
        {
            get => this.dispImage;
            set
            {
                this.dispImage = value;
                this.OnPropertyChanged("DispImage");
            }
        }

        private bool isMulti;

        /// <summary>
        /// 是否时动图
        /// </summary>
        public bool IsMulti
        {
            get => this.isMulti;
            set
            {
                this.isMulti = value;
                this.OnPropertyChanged("IsMulti");
            }
        }

        private string toolTip;
        /// <summary>
        /// 描述
        /// </summary>
        public string ToolTip
        {
            get => this.toolTip;
            set
            {
                this.toolTip = value;
                this.OnPropertyChanged("ToolTip");
            }
        }

        private string title;
        /// <summary>
        /// 画面选中时显示描述文字（目前文件夹diff用）
        /// </summary>
        public string Title
        {
            get => this.title;
            set
            {
                this.title = value;
                this.OnPropertyChanged("Title");
            }
        }

        private System.DateTime time;
        /// <summary>
        /// 记录画面时间
        /// </summary>
        public System.DateTime Time
        {
            get => this.time;
            set
            {
                this.time = value;
                // Until this is assigned, Time reads DateTime.MinValue, so comparisons against it
                // treat unset thumbnails as oldest.
                this.OnPropertyChanged("Time");
            }
        }

        private string folderPath;
        /// <summary>
        /// 文件夹路径（文件夹diff用）
        /// </summary>
        public string FolderPath
        {
            get => this.folderPath;
            set
            {
                this.folderPath = value;
                this.OnPropertyChanged("FolderPath");
            }
        }

        private int iD;
        /// <summary>
        /// ID (判断画面是否是同一个画面用，以便动作排序时使用)
        /// </summary>
        public int ID
        {
            get => this.iD;
            set
            {
                // Unlike No and DisplayIndex, ID notifies on change; it starts at -1 from the
                // constructor.
                this.iD = value;
                this.OnPropertyChanged("ID");
            }
        }

        private int index;
        /// <summary>
        /// 在vm的画面index编号
        /// </summary>
        public int Index
        {
            get => this.index;
            set
            {
                this.index = value;
                this.OnPropertyChanged("Index");
            }
        }

        private bool isReadOnly;
        /// <summary>
        /// 是否是只读模式
        /// </summary>
        public bool IsReadOnly
        {
            get => this.isReadOnly;
            set
            {
                // The constructor sets this to true, so a new thumbnail is read-only until a
                // caller clears the flag.
                this.isReadOnly = value;
                this.OnPropertyChanged("IsReadOnly");
            }
        }

        private bool isIconType;
        /// <summary>
        /// 是否是Icon模式
        /// </summary>
        public bool IsIconType
        {
            get => this.isIconType;
            set
            {
                // The constructor sets this to false, so icon mode has to be turned on explicitly.
                this.isIconType = value;
                this.OnPropertyChanged("IsIconType");
            }
        }
    }
}
