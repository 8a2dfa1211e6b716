/*
 * Keeps one saved camera user name and password in a local SQLite file. Every public call opens
 * its own connection through Open, which first creates the folder and the table, so the calls need
 * no set-up order and work on a fresh machine. The single row always has id 1, so saving replaces
 * it and reading finds at most one.
 */
using System;
using System.IO;
using Microsoft.Data.Sqlite;
using Plugin.Model;

namespace Plugin.Common
{
    /// <summary>
    /// The local SQLite database; its file and table are created on first use.
    /// m_user_camera holds the one saved camera user name and password.
    /// </summary>
    public class DatabaseManagerInstance
    {
        private readonly string _databasePath;

        /// <summary>
        /// With no path, the file goes under the user's roaming application data folder; the tests
        /// pass a path in a temporary folder instead.
        /// </summary>
        public DatabaseManagerInstance(string databasePath = null)
        {
            _databasePath = databasePath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TORVEZA", "TORVEZA.db");
        }

        /// <summary>
        /// 保存済みのユーザ名とパスワード (Item1, Item2), both empty when none is saved
        /// </summary>
        public Tuple<string, string> GetUserCamera()
        {
            using (var connection = Open())
            using (var command = connection.CreateCommand())
            {
                command.CommandText = "SELECT user_name, password FROM " + DbTableEnum.m_user_camera + " WHERE id = 1";
                using (var reader = command.ExecuteReader())
                {
                    // No row (never saved, or deleted) falls through to the pair of empty strings
                    // below.
                    if (reader.Read())
                    {
                        return Tuple.Create(reader.GetString(0), reader.GetString(1));
                    }
                }
            }
            return Tuple.Create(string.Empty, string.Empty);
        }

        public void CreateAndUpdateUserCamera(string userName, string password)
        {
            using (var connection = Open())
            using (var command = connection.CreateCommand())
            {
                // INSERT OR REPLACE on the fixed id 1 makes the first save and every later save
                // the same call; the values are bound as parameters, so quotes in a password are
                // stored as typed.
                command.CommandText = "INSERT OR REPLACE INTO " + DbTableEnum.m_user_camera + " (id, user_name, password) VALUES (1, $userName, $password)";
                // Null becomes empty text, because both columns are NOT NULL.
                command.Parameters.AddWithValue("$userName", userName ?? string.Empty);
                command.Parameters.AddWithValue("$password", password ?? string.Empty);
                command.ExecuteNonQuery();
            }
        }

        public void DeleteUserCamera()
        {
            using (var connection = Open())
            using (var command = connection.CreateCommand())
            {
                // Removes every row, after which GetUserCamera gives two empty strings.
                command.CommandText = "DELETE FROM " + DbTableEnum.m_user_camera;
                command.ExecuteNonQuery();
            }
        }

        private SqliteConnection Open()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_databasePath));
            var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = _databasePath }.ToString());
            connection.Open();
            using (var command = connection.CreateCommand())
            {
                command.CommandText = "CREATE TABLE IF NOT EXISTS " + DbTableEnum.m_user_camera + " (id INTEGER PRIMARY KEY, user_name TEXT NOT NULL, password TEXT NOT NULL)";
                command.ExecuteNonQuery();
            }
            return connection;
        }
    }
}
