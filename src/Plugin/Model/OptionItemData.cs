using System;

namespace Plugin.Model
{
    /// <summary>
    /// Model about Option xml output
    /// 创建Object：Optionデータ
    /// </summary>
    [Serializable]
    public class OptionItemData
    {
        /// <summary>
        /// 出力Path
        /// </summary>
        public string OutputPath { get; set; }      
        
        /// <summary>
        /// 言語
        /// </summary>
        public string Language { get; set; }

        /// <summary>
        /// テーマ色
        /// </summary>
        public string ThemeColor { get; set; }

        /// <summary>
        /// 文言IDを表示するFlag
        /// </summary>
        public bool WordIdDraw { get; set; }

        /// <summary>
        /// DevNumの最大値
        /// </summary>
        public string DevNumMax { get; set; }


        /// <summary>
        /// ToString()
        /// </summary>
        public override string ToString()
        {
            // Lists all five properties as name=value pairs; null values print as empty text.
            return string.Format("OutputPath={0},Language={1},ThemeColor={2}, WordIdDraw={3},DevNumMax={4} ", this.OutputPath, this.Language,this.ThemeColor, this.WordIdDraw,this.DevNumMax);
        }
    }
}
