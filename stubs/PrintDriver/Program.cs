// Stand-in for the print driver, which cannot be had here: started with the paths of printed
// files, it connects to the program's pipe, reads its greeting and writes the list of those files.
using System;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using Newtonsoft.Json;
using ZenviTec.Helpers;
using ZenviTec.Models;

namespace PrintDriver
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("Usage: PrintDriver.exe FILE [FILE ...]");
                return 1;
            }
            var files = args.Select(path => new FileStructure
            {
                FilePath = Path.GetFullPath(path),
                OriginalName = Path.GetFileName(path),
                Source = "PrintDriver"
            }).ToList();

            using (var pipe = new NamedPipeClientStream(".", "MinoZoDesktopServicePipeChannel", PipeDirection.InOut))
            {
                pipe.Connect(10000);
                var stream = new StreamString(pipe);
                Console.WriteLine("Connected: " + stream.ReadString());
                stream.WriteString(JsonConvert.SerializeObject(files));
            }
            Console.WriteLine(files.Count + " file(s) handed to ZenviTec.");
            return 0;
        }
    }
}
