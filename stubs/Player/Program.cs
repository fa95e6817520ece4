// Stand-in for the Unity player (the host): `dotnet run --project stubs/Player [commands-file]`.
// Commands: run SECONDS, click NAME, set NAME VALUE, screen, pause, resume, quit (one per line; stdin by default).
using System;
using System.IO;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            UnityEngine.Debug.ShowLogs = Environment.GetEnvironmentVariable("PLAYER_LOGS") == "1";
            TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
            var player = new ConsolePlayer();
            player.Start();

            string line;
            while (!EngineLoop.QuitRequested && (line = input.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                {
                    continue;
                }

                Console.WriteLine("> " + line.Trim());
                Console.WriteLine(player.Execute(line));
            }

            if (!EngineLoop.QuitRequested)
            {
                player.Execute("quit");
            }

            return 0;
        }
    }
}
