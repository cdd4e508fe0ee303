// Starts the stand-in backup server: port and key from the arguments or DATASERVER_PORT / DATASERVER_KEY
// (key: DataServer's shuffle numbers, comma-separated, e.g. 0x12,0x34,0x56,0x78).
using System;
using System.Linq;
using System.Threading;

static class Program
{
    static void Main(string[] args)
    {
        string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("DATASERVER_PORT");
        string key = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("DATASERVER_KEY");
        BackupServer server = new BackupServer(string.IsNullOrEmpty(port) ? 18001 : int.Parse(port),
            string.IsNullOrEmpty(key) ? null : key.Split(',').Select(k => Convert.ToInt32(k.Trim(), k.Trim().StartsWith("0x") ? 16 : 10)).ToArray()).Start();
        Console.WriteLine("Backup server listening on " + server.Url + " (run the game with http_proxy=" + server.Url + ")");
        Thread.Sleep(Timeout.Infinite);
    }
}
