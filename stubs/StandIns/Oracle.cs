// Stand-in for the Oracle managed client (not served for net48): the members the program calls,
// handing on to Npgsql and the PostgreSQL database that holds the HO schema (stubs/ho_schema.sql).
// The descriptor's HOST, PORT and SERVICE_NAME become the PostgreSQL host, port and database.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Npgsql;

namespace Oracle.ManagedDataAccess.Client
{
    public class OracleConnectionStringBuilder : DbConnectionStringBuilder
    {
        public OracleConnectionStringBuilder(string connectionString) { ConnectionString = connectionString; }

        public string DataSource { get { return Get("Data Source"); } }
        public string UserID { get { return Get("User Id"); } }
        public string Password { get { return Get("Password"); } }

        private string Get(string key)
        {
            object value;
            return TryGetValue(key, out value) ? Convert.ToString(value) : "";
        }
    }

    public class OracleConnection : IDisposable
    {
        internal readonly NpgsqlConnection Connection;

        public OracleConnection(string connectionString)
        {
            var builder = new OracleConnectionStringBuilder(connectionString);
            Func<string, string> part = name => Regex.Match(builder.DataSource, "\\(" + name + "=([^)]*)\\)", RegexOptions.IgnoreCase).Groups[1].Value;
            // Connection pooling is turned off here, while the Oracle client pools by default;
            // only HOST, PORT and SERVICE_NAME are read from the descriptor, and a descriptor
            // without PORT makes int.Parse throw.
            Connection = new NpgsqlConnection(new NpgsqlConnectionStringBuilder
            {
                Host = part("HOST"),
                Port = int.Parse(part("PORT")),
                Database = part("SERVICE_NAME").ToLowerInvariant(),
                Username = builder.UserID,
                Password = builder.Password,
                Pooling = false
            }.ConnectionString);
        }

        public ConnectionState State { get { return Connection.State; } }

        public void Open() { Connection.Open(); }

        public void Close() { Connection.Close(); }

        public void Dispose() { Connection.Dispose(); }
    }

    public class OracleParameter
    {
        public OracleParameter(string name, object value)
        {
            ParameterName = name;
            Value = value;
        }

        public string ParameterName { get; set; }
        public object Value { get; set; }
    }

    public class OracleParameterCollection : List<OracleParameter>
    {
        public OracleParameter Add(string name, object value)
        {
            var parameter = new OracleParameter(name, value);
            Add(parameter);
            return parameter;
        }
    }

    public class OracleCommand
    {
        public OracleCommand(string commandText, OracleConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public string CommandText { get; set; }
        public OracleConnection Connection { get; set; }
        public OracleParameterCollection Parameters { get; } = new OracleParameterCollection();

        public object ExecuteScalar() { return Run(command => command.ExecuteScalar()); }

        public int ExecuteNonQuery() { return Run(command => command.ExecuteNonQuery()); }

        /// <summary>
        /// OracleCommand throws when its connection is not open, but Run opens a closed connection
        /// itself and closes it again afterwards, so any call works on a closed OracleConnection.
        /// </summary>
        internal T Run<T>(Func<NpgsqlCommand, T> action)
        {
            bool opened = Connection.State != ConnectionState.Open;
            if (opened)
                Connection.Open();
            try
            {
                using (var command = new NpgsqlCommand(ToPostgreSql(CommandText), Connection.Connection))
                {
                    // Parameters are bound by name here, while OracleCommand binds by position
                    // unless BindByName is set.
                    foreach (OracleParameter parameter in Parameters)
                        command.Parameters.AddWithValue(parameter.ParameterName, parameter.Value ?? DBNull.Value);
                    return action(command);
                }
            }
            finally
            {
                if (opened)
                    Connection.Close();
            }
        }

        // The Oracle forms PostgreSQL can't host: SYSDATE, and a subquery in FROM without an alias.
        internal static string ToPostgreSql(string sql)
        {
            sql = Regex.Replace(sql, @"\bsysdate\b", "LOCALTIMESTAMP", RegexOptions.IgnoreCase);
            foreach (Match from in Regex.Matches(sql, @"\bfrom\s*\(", RegexOptions.IgnoreCase))
            {
                int depth = 0, end = from.Index + from.Length - 1;
                for (; end < sql.Length; end++)
                {
                    depth += sql[end] == '(' ? 1 : sql[end] == ')' ? -1 : 0;
                    if (depth == 0)
                        break;
                }
                if (!Regex.IsMatch(sql.Substring(end + 1), @"^\s*(as\s+)?(?!(where|order|group|union|connect)\b)[a-z_]", RegexOptions.IgnoreCase))
                    return ToPostgreSql(sql.Insert(end + 1, " subquery" + end));
            }
            return sql;
        }
    }

    public class OracleDataAdapter
    {
        public OracleDataAdapter(string selectCommandText, string connectionString)
            : this(selectCommandText, new OracleConnection(connectionString)) { }

        public OracleDataAdapter(string selectCommandText, OracleConnection connection)
        {
            SelectCommand = new OracleCommand(selectCommandText, connection);
        }

        public OracleCommand SelectCommand { get; set; }

        public int Fill(DataTable dataTable)
        {
            int rows = SelectCommand.Run(command => new NpgsqlDataAdapter(command).Fill(dataTable));
            // Column names are upper-cased because PostgreSQL gives unquoted names in lower case,
            // whereas the Oracle adapter keeps the names the server returns.
            foreach (DataColumn column in dataTable.Columns)
                column.ColumnName = column.ColumnName.ToUpperInvariant();
            return rows;
        }
    }
}
