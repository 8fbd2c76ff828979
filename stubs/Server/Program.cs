// Runs the server stand-in on its own: dotnet run --project stubs/Server -- [port]
using System;
using System.Threading;

namespace HexServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            var server = new GameServer();
            server.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
            Console.WriteLine(server.Url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
