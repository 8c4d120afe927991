// Stand-in for SQL Server, which can't be had here: a TDS front on 127.0.0.1 that takes System.Data.SqlClient's
// log-ins, remote procedure calls, transactions and the one text batch of 043's MasterDatabaseHelper, and hands
// every call on to the PostgreSQL function of the same name in the PostgreSQL database of the same name (see
// the README's section on the case database). It knows no procedure by name.
// Usage: dotnet SqlServer.dll <port> [<postgresql port>]
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: SqlServer <port> [<postgresql port>]");
                return 2;
            }
            int pgPort = args.Length > 1 ? int.Parse(args[1]) : 5432;

            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1," + port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                client.NoDelay = true;
                new Thread(() => new Session(client, pgPort).Run()) { IsBackground = true }.Start();
            }
        }
    }
}
