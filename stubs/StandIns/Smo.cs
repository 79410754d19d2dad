// Stand-in for SQL Server Management Objects (SMO needs Windows' native SqlClient): the members the
// program calls, sending their statements through System.Data.SqlClient to the SQL Server stand-in
// (stubs/TdsServer), which runs them on PostgreSQL.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.Management.Common;

namespace Microsoft.SqlServer.Management.Common
{
    public class ServerConnection
    {
        public ServerConnection(string serverInstance, string login, string password)
        {
            ConnectionString = new SqlConnectionStringBuilder { DataSource = serverInstance, UserID = login, Password = password }.ConnectionString;
        }

        public string ConnectionString { get; }

        internal object ExecuteScalar(string database, string sql, params object[] values)
        {
            var builder = new SqlConnectionStringBuilder(ConnectionString);
            if (database != null)
                builder.InitialCatalog = database;
            using (var connection = new SqlConnection(builder.ConnectionString))
            using (var command = new SqlCommand(sql, connection))
            {
                connection.Open();
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                return command.ExecuteScalar();
            }
        }

        // Runs a script batch by batch, the batches separated by GO lines.
        public int ExecuteNonQuery(string sqlCommand)
        {
            int rows = 0;
            using (var connection = new SqlConnection(ConnectionString))
            {
                connection.Open();
                foreach (string batch in Regex.Split(sqlCommand, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                    if (batch.Trim().Length > 0)
                        using (var command = new SqlCommand(batch, connection) { CommandTimeout = 0 })
                            rows += Math.Max(command.ExecuteNonQuery(), 0);
            }
            return rows;
        }
    }
}

namespace Microsoft.SqlServer.Management.Smo
{
    public enum AttachOptions { None, RebuildLog }
    public enum TerminationClause { FailOnOpenTransactions, RollbackTransactionsImmediately }
    public enum BackupActionType { Database, Files, Log }
    public enum BackupTruncateLogType { TruncateOnly, NoTruncate, Truncate }
    public enum DeviceType { LogicalDevice, Tape, File, Pipe, VirtualDevice, Url }

    public class Server
    {
        public Server(ServerConnection serverConnection)
        {
            ConnectionContext = serverConnection;
            Databases = new DatabaseCollection(this);
            Information = new Information(this);
        }

        public ServerConnection ConnectionContext { get; }
        public DatabaseCollection Databases { get; }
        public Information Information { get; }

        /// <summary>
        /// Gives PostgreSQL's data directory with a trailing slash, not SQL Server's default data
        /// file folder.
        /// </summary>
        public string DefaultFile
        {
            get { return Convert.ToString(ConnectionContext.ExecuteScalar(null, "select current_setting('data_directory')")) + "/"; }
        }

        public void KillAllProcesses(string databaseName)
        {
            ConnectionContext.ExecuteScalar(null, "select count(pg_terminate_backend(pid)) from pg_stat_activity where datname = lower(@p0) and pid <> pg_backend_pid()", databaseName);
        }

        // The data file is a backup made by Backup.SqlBackup; it is restored as the new database.
        public void AttachDatabase(string name, StringCollection files, AttachOptions attachOptions)
        {
            new Database(this, name).Create();
            ConnectionContext.ExecuteScalar(null, "RESTORE DATABASE @p0 FROM DISK = @p1", name, files[0]);
        }
    }

    public class Information
    {
        private readonly Server server;

        internal Information(Server server) { this.server = server; }

        public string VersionString
        {
            // Reports PostgreSQL's server_version setting rather than a SQL Server version string.
            get { return Convert.ToString(server.ConnectionContext.ExecuteScalar(null, "select current_setting('server_version')")); }
        }
    }

    public class DatabaseCollection
    {
        private readonly Server server;
        private readonly List<Database> added = new List<Database>();

        internal DatabaseCollection(Server server) { this.server = server; }

        public bool Contains(string name)
        {
            return Convert.ToInt32(server.ConnectionContext.ExecuteScalar(null, "select count(*) from pg_database where datname = lower(@p0)", name)) > 0;
        }

        public Database this[string name]
        {
            get { return added.Find(db => string.Equals(db.Name, name, StringComparison.OrdinalIgnoreCase)) ?? (Contains(name) ? new Database(server, name) : null); }
        }

        public void Add(Database database) { added.Add(database); }
    }

    public class Database
    {
        private readonly Server server;

        public Database(Server server, string name)
        {
            this.server = server;
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// Only Count is available, and it is the number of base tables in the public schema.
        /// </summary>
        public TableCollection Tables
        {
            get { return new TableCollection(Convert.ToInt32(server.ConnectionContext.ExecuteScalar(Name, "select count(*) from information_schema.tables where table_schema = 'public' and table_type = 'BASE TABLE'"))); }
        }

        public void Create() { server.ConnectionContext.ExecuteNonQuery("CREATE DATABASE [" + Name.Replace("]", "]]") + "]"); }

        public void Drop() { server.ConnectionContext.ExecuteNonQuery("DROP DATABASE [" + Name.Replace("]", "]]") + "]"); }

        /// <summary>
        /// Unlike SMO, no pending property changes are applied; FailOnOpenTransactions does
        /// nothing, and RollbackTransactionsImmediately ends every other session on the database.
        /// </summary>
        public void Alter(TerminationClause terminationClause)
        {
            if (terminationClause == TerminationClause.RollbackTransactionsImmediately)
                server.KillAllProcesses(Name);
        }
    }

    public class TableCollection
    {
        internal TableCollection(int count) { Count = count; }

        public int Count { get; }
    }

    public class BackupDeviceItem
    {
        public BackupDeviceItem(string name, DeviceType deviceType)
        {
            Name = name;
            DeviceType = deviceType;
        }

        public string Name { get; }
        public DeviceType DeviceType { get; }
    }

    public class Backup
    {
        public BackupActionType Action { get; set; }
        public bool Incremental { get; set; }
        public bool CopyOnly { get; set; }
        public string BackupSetDescription { get; set; }
        public string BackupSetName { get; set; }
        public string Database { get; set; }
        public List<BackupDeviceItem> Devices { get; } = new List<BackupDeviceItem>();
        public BackupTruncateLogType LogTruncation { get; set; }
        public bool Initialize { get; set; }
        public string MediaName { get; set; }
        public string MediaDescription { get; set; }
        public int PercentCompleteNotification { get; set; }
        public bool SkipTapeHeader { get; set; }
        public bool UnloadTapeAfter { get; set; }

        /// <summary>
        /// Only Database and each device's Name are used; Action, Incremental, CopyOnly,
        /// Initialize, LogTruncation and the other settings are ignored, unlike SMO.
        /// </summary>
        public void SqlBackup(Server srv)
        {
            foreach (BackupDeviceItem device in Devices)
                srv.ConnectionContext.ExecuteScalar(null, "BACKUP DATABASE @p0 TO DISK = @p1", Database, device.Name);
        }
    }
}
