// Stands in for the VelbeTo game server: the console start.
// Usage: GameServer [--http 8085] [--socket 8086] [--seed room.json]; then stdin lines
// `kick <email>`, `admin <text>`, `nick <email> <nickname>`, `level <tourId>`, `quit`. At end of stdin it keeps running until killed.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int httpPort = 8085;
            int socketPort = 8086;
            string seedPath = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--http":
                        httpPort = int.Parse(args[i + 1]);
                        break;
                    case "--socket":
                        socketPort = int.Parse(args[i + 1]);
                        break;
                    case "--seed":
                        seedPath = args[i + 1];
                        break;
                    default:
                        Console.Error.WriteLine("Unknown option " + args[i]);
                        return 2;
                }
            }

            using (Server server = Server.Start(httpPort, socketPort, seedPath))
            {
                Console.WriteLine("VelbeTo stand-in game server");
                Console.WriteLine("HTTP   http://127.0.0.1:" + server.HttpPort);
                Console.WriteLine("Socket 127.0.0.1:" + server.SocketPort);
                Console.WriteLine("Commands: kick <email>, admin <text>, nick <email> <nickname>, level <tourId>, quit");
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line == "quit")
                    {
                        return 0;
                    }
                    if (line.StartsWith("kick ", StringComparison.Ordinal))
                    {
                        server.Kick(line.Substring(5).Trim());
                    }
                    else if (line.StartsWith("admin ", StringComparison.Ordinal))
                    {
                        server.SendAdminMessage(line.Substring(6));
                    }
                    else if (line.StartsWith("nick ", StringComparison.Ordinal) && line.IndexOf(' ', 5) > 0)
                    {
                        int gap = line.IndexOf(' ', 5);
                        server.SetNickName(line.Substring(5, gap - 5), line.Substring(gap + 1).Trim());
                    }
                    else if (line.StartsWith("level ", StringComparison.Ordinal) && int.TryParse(line.Substring(6).Trim(), out int tourId))
                    {
                        server.NextLevel(tourId);
                    }
                    else if (line.Length > 0)
                    {
                        Console.WriteLine("Commands: kick <email>, admin <text>, nick <email> <nickname>, level <tourId>, quit");
                    }
                }
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
