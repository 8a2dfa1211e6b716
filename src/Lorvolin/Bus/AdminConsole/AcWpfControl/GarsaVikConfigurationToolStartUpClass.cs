using System;

namespace Lorvolin.Bus.AdminConsole.AcWpfControl
{
    #region WPF用カメラ
    /// <summary>
    /// WPF用カメラクラス
    /// </summary>
    [Serializable]
    public class GarsaVikConfigurationToolStartUpClass
    {
        /// <summary>
        /// バージョン接頭字
        /// </summary>
        public const string Str_Version_Start = "v";
        /// <summary>
        /// カメラタイプ見分け用　（Nextカメラ）
        /// </summary>
        public const string CAMERA_TYPE_NEXT_S_CAMERA = "NEXT_S_CAMERA";
        /// <summary>
        /// カメラタイプ見分け用　（AIasXカメラ）
        /// </summary>
        public const string CAMERA_TYPE_AI_X_CAMERA = "AI_X_CAMERA";
        /// <summary>
        /// カメラタイプ見分け用　（AI360度カメラ）
        /// </summary>
        public const string CAMERA_TYPE_AI_360DEGREE_CAMERA = "AI_360DEGREE_CAMERA";
        /// <summary>
        /// カメラタイプ見分け用　（IRPOMINIAIカメラ）
        /// </summary>
        public const string CAMERA_TYPE_IRPOMINI_AI_CAMERA = "IRPOMINI_AI_CAMERA";
        /// <summary>
        /// カメラタイプ見分け用　（Nexマルチセンサーカメラ）add for Xgen
        /// </summary>
        public const string CAMERA_TYPE_NEXT_MULTI_CAMERA = "NEXT_MULTI_CAMERA";
        /// <summary>
        /// 通番
        /// </summary>
        public string No
        {
            // Every member is a plain auto-property with no validation, so values arrive exactly
            // as the caller set them.
            get;
            set;
        }
        /// <summary>
        /// IPアドレス
        /// </summary>
        public string IpAddress
        {
            get;
            set;
        }
        /// <summary>
        /// モデル
        /// </summary>
        public string Model
        {
            get;
            set;
        }
        /// <summary>
        /// Macアドレス
        /// </summary>
        public string MacAddress
        {
            get;
            set;
        }
        /// <summary>
        /// カメラタイトル
        /// </summary>
        public string Title
        {
            get;
            set;
        }
        /// <summary>
        /// Firmバージョン
        /// </summary>
        public string Version
        {
            get;
            set;
        }
        /// <summary>
        /// ユーザ名
        /// </summary>
        public string UserName
        {
            get;
            set;
        }
        /// <summary>
        /// パスワード
        /// </summary>
        public string Password
        {
            // Kept as plain text in the object. Because the class is [Serializable], it travels
            // with any serialized copy of the startup data.
            get;
            set;
        }
        /// <summary>
        /// 機種イメージ
        /// </summary>
        public string Image
        {
            get;
            set;
        }
        /// <summary>
        /// オプションデータ参照変数
        /// </summary>
        public OptionDataClass OptionDataClass
        {
            // The options travel inside the serialized start-up data, so the settings tool works on
            // its own copy; the caller does not see its changes. [Serializable] on the class needs
            // every type in the graph to be serializable, which OptionDataClass also is.
            get;
            set;
        }
        /// <summary>
        /// 暗号化状態
        /// </summary>
        public int EncryptState
        {
            get;
            set;
        }

        public int HttpPort
        {
            get;
            set;
        }

        public bool HttpsState
        {
            get;
            set;
        }

        /// <summary>
        /// フォント名
        /// </summary>
        public string FontName
        {
            get;
            set;
        }
        /// <summary>
        /// フォントサイズ
        /// </summary>
        public float FontSize
        {
            get;
            set;
        }
        /// <summary>
        /// エラーメッセージ
        /// </summary>
        public string ErrorMessage
        {
            get;
            set;
        }
        /// <summary>
        /// カメラタイプ
        /// </summary>
        public string CameraType
        {
            // The CAMERA_TYPE_* constants above are the strings this class defines for telling
            // camera types apart.
            get;
            set;
        }
        /// <summary>
        /// チャンネルNo
        /// </summary>
        public int ChannelNo
        {
            get;
            set;
        }

        public string ExtKind
        {
            get;
            set;
        }

        /// <summary>
        /// ウィンドウ最大化フラグ
        /// </summary>
        public bool IsOwnerWindowMaximized
        {
            get;
            set;
        }

        /// <summary>
        /// 起動元のウィンドウの位置（Top)
        /// </summary>
        public double OwnerWindowTop
        {
            // The OwnerWindow values together with IsOwnerWindowMaximized describe the window that
            // opened this one, so its position and state can be matched.
            get;
            set;
        }

        /// <summary>
        /// 起動元のウィンドウの位置（Left)
        /// </summary>
        public double OwnerWindowLeft
        {
            get;
            set;
        }

        /// <summary>
        /// 起動元のウィンドウの位置（Width)
        /// </summary>
        public double OwnerWindowWidth
        {
            get;
            set;
        }

        /// <summary>
        /// 起動元のウィンドウの位置（Height)
        /// </summary>
        public double OwnerWindowHeight
        {
            get;
            set;
        }

        public int ToolTipDisplayTime { get; set; }
    }
    #endregion WPF用カメラ
}
