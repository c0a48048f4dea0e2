// Stand-in for Oracle's ODP.NET client and the Oracle database, which can't be had here.
// It hands the SQL it is given to SQLite through Mono.Data.Sqlite, rewriting only Oracle's ROWNUM.
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Oracle.DataAccess.Client
{
    public class OracleConnection : IDisposable
    {
        internal readonly SqliteConnection Inner;

        public OracleConnection(string connectionString) { Inner = new SqliteConnection(connectionString); }

        public void Open() { Inner.Open(); }

        public void Close() { Inner.Close(); }

        public void Dispose() { Inner.Dispose(); }
    }

    public class OracleParameter
    {
        internal readonly string Name;
        internal readonly object Value;

        public OracleParameter(string name, object value) { Name = name; Value = value; }
    }

    public class OracleCommand
    {
        private readonly string _text;
        private readonly OracleConnection _conn;
        public readonly List<OracleParameter> Parameters = new List<OracleParameter>();

        public OracleCommand(string text, OracleConnection conn) { _text = text; _conn = conn; }

        internal SqliteCommand ToSqlite()
        {
            var cmd = new SqliteCommand(Regex.Replace(_text, @"\bROWNUM\b", "row_number() over ()", RegexOptions.IgnoreCase), _conn.Inner);
            // Binds each parameter by name with a colon prefix, whereas ODP.NET binds by position
            // unless BindByName is set.
            foreach (var p in Parameters)
                cmd.Parameters.Add(new SqliteParameter(":" + p.Name, p.Value));
            return cmd;
        }

        public object ExecuteScalar()
        {
            using (var cmd = ToSqlite()) return cmd.ExecuteScalar();
        }
    }

    public class OracleDataAdapter : IDisposable
    {
        private readonly SqliteDataAdapter _inner;

        public OracleDataAdapter(OracleCommand cmd) { _inner = new SqliteDataAdapter(cmd.ToSqlite()); }

        public int Fill(DataSet ds) { return _inner.Fill(ds); }

        public void Dispose() { _inner.Dispose(); }
    }
}
