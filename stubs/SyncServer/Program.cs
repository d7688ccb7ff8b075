// Stands in for the sync server, the subscription directory (RalteRix) and the support-upload
// service: `mono SyncServer.exe <dataFolder> <port>` serves them on http://127.0.0.1:<port>/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace SyncServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: mono SyncServer.exe <dataFolder> <port>");
                return 1;
            }
            string dataFolder = Path.GetFullPath(args[0]);
            SyncServer server = new SyncServer(dataFolder, int.Parse(args[1]));

            // Quick start: an empty data folder gets one user, one survey and one support reference.
            if (!File.Exists(Path.Combine(dataFolder, "users.txt")))
            {
                SyncServer.AddUser(dataFolder, "interviewer", "password");
                SyncServer.AddSurvey(dataFolder, "interviewer", "demo1", "Demo Survey", "1", "Live",
                                     new Dictionary<string, byte[]> { { "demo1.msf", Encoding.UTF8.GetBytes("page Welcome\nopen name Your name?\n") } });
                SyncServer.AddSupportRef(dataFolder, "123456");
                Console.WriteLine("New data folder: user interviewer/password, survey demo1, support reference 123456.");
            }

            server.Start();
            Console.WriteLine("Sync service:  " + server.Url);
            Console.WriteLine("Directory:     " + server.DirectoryUrl);
            Console.WriteLine("Support:       " + server.SupportUrl);
            Console.WriteLine("Data folder:   " + dataFolder + " (Ctrl+C stops)");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
