// Stand-in for the cloud drive server (not part of the product). Start:
//   mono CloudServer.exe [port]
// It reads CloudServer.settings next to the program and serves until it is stopped.
using System;
using System.IO;
using System.Threading;

namespace CloudServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var settings = Settings.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CloudServer.settings"));
            if (args.Length > 0) settings.Port = int.Parse(args[0]);
            var server = new Server(settings);
            server.Start();
            Console.WriteLine("CloudServer listening on " + server.BaseUrl + ", data in " + settings.DataFolder);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
