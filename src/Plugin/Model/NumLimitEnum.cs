namespace Plugin.Model
{
    /// <summary>
    /// 制限子
    /// </summary>
    public enum NumLimitEnum
    {
        /// <summary>
        /// The values are fixed at 0 and 1.
        /// </summary>
        NumDefault = 0, NumLimit = 1        
    }

}
