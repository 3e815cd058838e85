// Stand-in for the game's server: the command-line start (port from the arguments or the game's AppConfig.json).
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 8686;
            if (args.Length > 0 && int.TryParse(args[0], out int p))
            {
                port = p;
            }
            else
            {
                string config = FindConfig();
                Match m = config == null ? null : Regex.Match(File.ReadAllText(config), "\"ServerUrl\"\\s*:\\s*\"[^\"]*:(\\d+)");
                if (m != null && m.Success)
                {
                    port = int.Parse(m.Groups[1].Value);
                }
            }
            Server server = Server.Start(port);
            Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port);
            using (ManualResetEvent quit = new ManualResetEvent(false))
            {
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
                quit.WaitOne();
            }
            server.Stop();
        }

        private static string FindConfig()
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", "AppConfig.json");
            for (string dir = AppContext.BaseDirectory; !File.Exists(file) && dir != null; dir = Path.GetDirectoryName(dir))
            {
                file = Path.Combine(dir, "src", "Resources", "AppConfig.json");
            }
            return File.Exists(file) ? file : null;
        }
    }
}
