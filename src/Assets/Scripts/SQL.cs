using System;
using System.Data;
using System.Globalization;
using System.IO;
using Mono.Data.Sqlite;
using UnityEngine;

// The game's save: an SQLite file in Application.persistentDataPath, made on first use
// from the schema and first rows shipped as the embedded resource zombieforest.sql.
// Every call opens its own connection, so it works from any script's Awake and follows
// persistentDataPath if that changes.
public class SQL : MonoBehaviour {

    const string FileName = "zombieforest.db";

    // The first row's first n columns as text; always n long, null where there is no value.
    public string[] Query(string sql, int n)
    {
        string[] result = new string[n];
        using (IDbConnection conn = Open())
        using (IDbCommand cmd = conn.CreateCommand())
        {
            cmd.CommandText = sql;
            using (IDataReader reader = cmd.ExecuteReader())
            {
                if (reader.Read())
                {
                    for (int i = 0; i < n && i < reader.FieldCount; i++)
                        result[i] = Text(reader.GetValue(i));
                }
            }
        }
        return result;
    }

    // The first column of up to n rows as text; always n long, nulls after the last row.
    public string[] MassQuery(string sql, int n)
    {
        string[] result = new string[n];
        using (IDbConnection conn = Open())
        using (IDbCommand cmd = conn.CreateCommand())
        {
            cmd.CommandText = sql;
            using (IDataReader reader = cmd.ExecuteReader())
            {
                for (int i = 0; i < n && reader.Read(); i++)
                    result[i] = Text(reader.GetValue(0));
            }
        }
        return result;
    }

    public void NonQuery(string sql)
    {
        using (IDbConnection conn = Open())
        using (IDbCommand cmd = conn.CreateCommand())
        {
            cmd.CommandText = sql;
            cmd.ExecuteNonQuery();
        }
    }

    // That column of the table's first row.
    public string Request(string table, string column)
    {
        return Query("SELECT " + column + " FROM " + table, 1)[0];
    }

    // Sets the column of a single-row table.
    public void UpdateDB(string table, string column, string value)
    {
        NonQuery("UPDATE " + table + " SET " + column + "='" + (value ?? "").Replace("'", "''") + "'");
    }

    // Whether the save holds its Player row.
    public bool CheckID()
    {
        string count = Query("SELECT COUNT(*) FROM Player", 1)[0];
        return count != null && int.Parse(count) > 0;
    }

    static string Text(object value)
    {
        if (value == null || value is DBNull)
            return null;
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    // Opens the save, making it first if it isn't there yet.
    static IDbConnection Open()
    {
        string folder = Application.persistentDataPath;
        string path = Path.Combine(folder, FileName);
        if (!File.Exists(path))
            Create(folder, path);
        IDbConnection conn = new SqliteConnection("URI=file:" + path);
        conn.Open();
        return conn;
    }

    // Runs the shipped script into a temporary file and moves it in place only when complete.
    static void Create(string folder, string path)
    {
        Directory.CreateDirectory(folder);
        string script;
        using (Stream stream = typeof(SQL).Assembly.GetManifestResourceStream("zombieforest.sql"))
        {
            if (stream == null)
                throw new InvalidOperationException("zombieforest.sql is not embedded in " + typeof(SQL).Assembly.GetName().Name);
            using (StreamReader reader = new StreamReader(stream))
                script = reader.ReadToEnd();
        }
        string temp = path + ".new";
        File.Delete(temp);
        using (IDbConnection conn = new SqliteConnection("URI=file:" + temp))
        {
            conn.Open();
            using (IDbCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = script;
                cmd.ExecuteNonQuery();
            }
        }
        File.Move(temp, path);
    }
}
