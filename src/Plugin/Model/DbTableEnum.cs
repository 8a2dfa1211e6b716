/*
 * Database table names, one enum member per table.
 */
namespace Plugin.Model
{
    /// <summary>
    /// データベースのテーブルとフィールド
    /// </summary>

    public enum DbTableEnum
    {
        m_user,
        m_user_camera,
    }
}
