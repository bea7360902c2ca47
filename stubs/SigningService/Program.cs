// Stand-in for the e-signature service: starts SigningServer on the URL given, with data.json.
using System;
using System.IO;
using System.Threading;

namespace SigningService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string url = args.Length > 0 ? args[0] : "http://127.0.0.1:5180/";
            string dataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json");
            var server = new SigningServer(url, dataFile);
            server.Start();
            Console.WriteLine("Signing service stand-in listening on " + url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
