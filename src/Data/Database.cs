/*
 * Serves as the base for the table classes. Every instance shares one static SQLite connection,
 * which Init opens lazily on first use and reuses until ConnectionClose closes it and clears the
 * field; the next Init then opens a new one. Each helper calls Init first, so callers need no
 * separate setup step.
 */
using zaldeTec.Models;
using SQLite;
using System.Collections.Generic;
using System.IO;
using System.Reflection.PortableExecutable;

namespace zaldeTec.Data
{
    public class Database
    {
        public static SQLiteConnection _connection;
        public Database()
        {

        }

        public static void Init()
        {
            if (_connection != null)
                return;

            _connection = new SQLiteConnection(Constants.DatabasePath, Constants.Flags, true);
        }

        public List<T> GetItemsAsync<T>() where T : new()
        {
            Init();
            return _connection.Table<T>().ToList();
        }

        public List<T> QueryAsync<T>(string sql) where T : new()
        {
            Init();
            return _connection.Query<T>(sql);
        }

        public int SaveItemAsync<T>(T item) where T : new()
        {
            Init();
            return _connection.Insert(item);
        }

        public int DeleteItemAsync<T>(T item) where T : new()
        {
            Init();
            return _connection.Delete(item);
        }

        public void ConnectionClose()
        {
            if (_connection == null)
                return;

            _connection.Close();
            // Clearing the field lets the next Init reopen the connection instead of reusing a
            // closed one.
            _connection = null;
        }

        ~Database() 
        {
        }
    }
}
