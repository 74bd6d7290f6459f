// Stand-in for Mono.Data.Sqlite (Unity's SQLite binding): hands on to the NuGet package Microsoft.Data.Sqlite.
// Only what the game uses: a connection that takes Mono's "URI=file:PATH" connection string.
// Commands and readers are Microsoft.Data.Sqlite's own, used through System.Data's IDbCommand/IDataReader.
using System;

namespace Mono.Data.Sqlite
{
    public class SqliteConnection : Microsoft.Data.Sqlite.SqliteConnection
    {
        public SqliteConnection(string connectionString) : base(ToMicrosoft(connectionString))
        {
        }

        // "URI=file:PATH" -> "Data Source=PATH;Pooling=False": no pooling, so a closed connection
        // lets go of the file (the save folder may be deleted right after).
        static string ToMicrosoft(string connectionString)
        {
            const string prefix = "URI=file:";
            var builder = new Microsoft.Data.Sqlite.SqliteConnectionStringBuilder();
            if (connectionString != null && connectionString.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                builder.DataSource = connectionString.Substring(prefix.Length);
            else
                builder.ConnectionString = connectionString ?? "";
            builder.Pooling = false;
            return builder.ToString();
        }
    }
}
