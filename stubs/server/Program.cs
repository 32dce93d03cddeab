// Stands in for the notes service the client talks to through CHttp (src/Tools/CHttp.cs), which
// can't be had: a small HTTP server on 127.0.0.1 that keeps accounts, notes, settings, Wi-Fi lists
// and teams in memory while it runs.
//
//     mono notes-server.exe [port] [seed.json]
//
// The port defaults to 8600, the client's default servUrl. The seed file (JSON, optional) holds the
// accounts, teams and members made on the website, and the system notice; see Server.loadSeed.
using System;
using System.Threading;

namespace NotesServer
{
    public class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8600;
            string seedPath = args.Length > 1 ? args[1] : null;
            var server = new Server(port, seedPath);
            server.Start();
            Console.WriteLine("notes server on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
