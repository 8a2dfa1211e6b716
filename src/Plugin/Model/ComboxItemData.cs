/*
 * Holds one list entry: an integer value and the text shown for it.
 */
namespace Plugin.Model
{
    public class ComboxItemData
    {
        // 値
        public int Value { get; set; }
        // 表示名
        public string DisplayMember { get; set; }
    }
}
