// SQL Server stand-in: a TDS 7.4 server (no TLS) on 127.0.0.1 that System.Data.SqlClient talks to. Each
// login becomes a PostgreSQL connection under the login's own user and password; SQL batches and RPCs
// (sp_executesql, stored procedures by name) run there after Translator turns the T-SQL PostgreSQL lacks
// into PostgreSQL's. BACKUP DATABASE writes a pg_dump archive, RESTORE DATABASE reads one.
// Usage: TdsServer [port] [PostgreSQL connection string without user, password and database]
using System.Net;
using System.Net.Sockets;

namespace TdsServer;

static class Program
{
    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 1433;
        string postgres = args.Length > 1 ? args[1] : "Host=localhost;Port=5432";
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port);
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(() => new Session(client, postgres).Run()) { IsBackground = true }.Start();
        }
    }
}
