// Stand-in for SQL Server, used because SQL Server can't be had on this machine.
//
//   mono SqlServerStandIn.exe PORT DBFILE [SCHEMA.sql SEED.sql]
//
// Listens on 127.0.0.1:PORT, one thread per connection, and speaks enough TDS 7.4 for Mono's
// System.Data.SqlClient with a connection string such as
// "Data Source=127.0.0.1,PORT;Initial Catalog=agent;User ID=sa;Password=x;Encrypt=False".
// The data lives in the SQLite file DBFILE. When that database has no table yet, SCHEMA.sql and
// then SEED.sql run first (T-SQL, batches split on lines that are GO). Prints one line once it listens.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 2 && args.Length != 4)
            {
                Console.Error.WriteLine("usage: SqlServerStandIn.exe PORT DBFILE [SCHEMA.sql SEED.sql]");
                return 2;
            }
            var engine = new Engine(args[1]);
            engine.Init(args.Length == 4 ? new[] { args[2], args[3] } : new string[0]);
            var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("SqlServerStandIn listening on 127.0.0.1:" + args[0] + ", database " + args[1]);
            for (;;)
            {
                var client = listener.AcceptTcpClient();
                client.NoDelay = true;
                new Thread(() =>
                {
                    using (client)
                        try { new Tds(client.GetStream(), engine).Serve(); }
                        catch (IOException) { } // the client went away
                        catch (Exception ex) { Console.Error.WriteLine(ex); }
                }) { IsBackground = true }.Start();
            }
        }
    }
}
