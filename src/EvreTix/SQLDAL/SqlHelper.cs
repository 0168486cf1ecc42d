using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Reflection;
using System.Web.Hosting;
using Mono.Data.Sqlite;

namespace EvreTix.SQLDAL
{
    /// <summary>
    /// SQLite 数据访问：语句中的 @p0、@p1 ... 依次取 values 的值
    /// </summary>
    public static class SqlHelper
    {
        /// <summary>
        /// Guards the one-time setup of connectionString, so concurrent first requests run the
        /// schema script only once.
        /// </summary>
        private static readonly object DbLock = new object();
        /// <summary>
        /// Stays null until the first Open has checked the database file and, if needed, created
        /// it.
        /// </summary>
        private static string connectionString;

        private static SqliteConnection Open()
        {
            lock (DbLock)
            {
                if (connectionString == null)
                {
                    string conn = ConfigurationManager.ConnectionStrings["Microblog"].ConnectionString;
                    // Everything from "~/" onward is mapped as an app-relative path. For example,
                    // "Data Source=~/App_Data/a.db" becomes the physical path of ~/App_Data/a.db.
                    // If there is no "~/", IndexOf gives -1 and Substring throws.
                    string file = HostingEnvironment.MapPath(conn.Substring(conn.IndexOf("~/")));
                    conn = "Data Source=" + file;
                    // A missing database file is created by running schema.sql from the same
                    // folder. connectionString is set only after that, so no caller opens the file
                    // before its tables exist.
                    if (!File.Exists(file))
                    {
                        using (SqliteConnection create = new SqliteConnection(conn))
                        using (SqliteCommand cmd = create.CreateCommand())
                        {
                            create.Open();
                            cmd.CommandText = File.ReadAllText(Path.Combine(Path.GetDirectoryName(file), "schema.sql"));
                            cmd.ExecuteNonQuery();
                        }
                    }
                    connectionString = conn;
                }
            }
            // Each call gets a fresh open connection, which the calling method disposes through
            // its using block.
            SqliteConnection connection = new SqliteConnection(connectionString);
            connection.Open();
            return connection;
        }

        private static SqliteCommand Command(SqliteConnection conn, string sql, object[] values)
        {
            SqliteCommand cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                // The parameter name follows the array index, so values[0] binds to @p0. A null
                // becomes DBNull.Value and is stored as SQL NULL.
                cmd.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            }
            return cmd;
        }

        public static DataTable ExecuteTable(string sql, params object[] values)
        {
            using (SqliteConnection conn = Open())
            using (SqliteCommand cmd = Command(conn, sql, values))
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(cmd))
            {
                DataTable dt = new DataTable();
                adapter.Fill(dt);
                return dt;
            }
        }

        public static int ExecuteNonQuery(string sql, params object[] values)
        {
            using (SqliteConnection conn = Open())
            using (SqliteCommand cmd = Command(conn, sql, values))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        public static object ExecuteScalar(string sql, params object[] values)
        {
            using (SqliteConnection conn = Open())
            using (SqliteCommand cmd = Command(conn, sql, values))
            {
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// 第一行填入模型；没有记录时返回空模型
        /// </summary>
        public static T GetModel<T>(string sql, params object[] values) where T : new()
        {
            List<T> list = GetList<T>(sql, values);
            // With no rows, the result is a fresh T with default values, never null.
            return list.Count > 0 ? list[0] : new T();
        }

        public static List<T> GetList<T>(string sql, params object[] values) where T : new()
        {
            List<T> list = new List<T>();
            foreach (DataRow row in ExecuteTable(sql, values).Rows)
            {
                T model = new T();
                foreach (PropertyInfo p in typeof(T).GetProperties())
                {
                    // A column with no writable property of exactly the same name is ignored. A
                    // NULL column leaves the property at its initial value.
                    if (p.CanWrite && row.Table.Columns.Contains(p.Name) && row[p.Name] != DBNull.Value)
                    {
                        // ChangeType converts the stored type to the property type, for example an
                        // integer column into an int property.
                        p.SetValue(model, Convert.ChangeType(row[p.Name], p.PropertyType), null);
                    }
                }
                list.Add(model);
            }
            return list;
        }

        /// <summary>
        /// 表的主键列与其余各列
        /// </summary>
        private static List<string> Columns(string table, out string key)
        {
            List<string> columns = new List<string>();
            key = null;
            // Each row describes one column. pk is 0 for ordinary columns and the key position for
            // key columns.
            foreach (DataRow row in ExecuteTable("PRAGMA table_info(" + table + ")").Rows)
            {
                // Only the column with pk 1 becomes key. Any other column, including a second
                // column of a composite key, is listed with the ordinary columns.
                if (Convert.ToInt32(row["pk"]) == 1)
                {
                    key = row["name"].ToString();
                }
                else
                {
                    columns.Add(row["name"].ToString());
                }
            }
            return columns;
        }

        /// <summary>
        /// 按模型中与表同名的属性添加一行（主键自增），返回新 ID
        /// </summary>
        public static int Insert(string table, object model)
        {
            string key;
            List<string> names = new List<string>();
            List<object> values = new List<object>();
            // The key is not in this list, so the insert leaves it to SQLite to assign.
            foreach (string column in Columns(table, out key))
            {
                // GetProperty matches case-sensitively. M_Microb's id property only matches a
                // column named exactly "id".
                PropertyInfo p = model.GetType().GetProperty(column);
                if (p != null)
                {
                    names.Add(column);
                    values.Add(p.GetValue(model, null));
                }
            }
            string[] marks = new string[names.Count];
            for (int i = 0; i < marks.Length; i++)
            {
                marks[i] = "@p" + i;
            }
            // For example, with columns UserId and Mbtitle this builds "INSERT INTO Microb
            // (UserId,Mbtitle) VALUES (@p0,@p1); SELECT last_insert_rowid();". Both statements run
            // on one connection, so the scalar is the new row's id.
            string sql = "INSERT INTO " + table + " (" + string.Join(",", names.ToArray()) + ") VALUES (" + string.Join(",", marks) + "); SELECT last_insert_rowid();";
            return Convert.ToInt32(ExecuteScalar(sql, values.ToArray()));
        }

        /// <summary>
        /// 按主键以模型中与表同名的属性更新一行
        /// </summary>
        public static bool Update(string table, object model)
        {
            string key;
            List<string> sets = new List<string>();
            List<object> values = new List<object>();
            foreach (string column in Columns(table, out key))
            {
                PropertyInfo p = model.GetType().GetProperty(column);
                if (p != null)
                {
                    // Placeholders are numbered by values.Count, so they stay consecutive when
                    // columns are skipped.
                    sets.Add(column + "=@p" + values.Count);
                    values.Add(p.GetValue(model, null));
                }
            }
            // The key value goes last. With two matched columns the SQL is "UPDATE t SET
            // a=@p0,b=@p1 WHERE id=@p2".
            values.Add(model.GetType().GetProperty(key).GetValue(model, null));
            string sql = "UPDATE " + table + " SET " + string.Join(",", sets.ToArray()) + " WHERE " + key + "=@p" + (values.Count - 1);
            // Returns false when no row has that key.
            return ExecuteNonQuery(sql, values.ToArray()) > 0;
        }
    }
}
