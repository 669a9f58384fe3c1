// Runs the server stand-in alone: dotnet run --project stubs/Server -- [port] [seed.json]
using System;
using System.Threading;

namespace StubServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var app = ServerHost.Start(args.Length > 0 ? int.Parse(args[0]) : 0, args.Length > 1 ? args[1] : null);
            Console.WriteLine(ServerHost.Url(app));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
