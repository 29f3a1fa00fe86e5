// The start: stands in for the Unity player. Builds the scenes, runs fixed 1/60 s frames and
// reads one command a line from standard input (see README.md).
using System;
using System.IO;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = null, data = "save", platform = "Android";
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else if (args[i] == "--platform" && i + 1 < args.Length) platform = args[++i];
                else if (!args[i].StartsWith("--")) scene = args[i];
                else { Console.Error.WriteLine("usage: player [SCENE] [--data DIR] [--platform NAME]"); return 2; }
            }
            var host = new Host(data, Enum.Parse<RuntimePlatform>(platform), Console.WriteLine);
            host.Start(scene);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                Console.WriteLine("> " + line);
                if (line == "quit") break;
                try { host.Do(line); }
                catch (Exception e) when (e is ArgumentException || e is FormatException) { Console.WriteLine("error: " + e.Message); }
            }
            return 0;
        }
    }
}
