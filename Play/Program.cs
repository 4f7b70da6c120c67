// The host's part: loads a scene and reads one command a line from standard input.
using System;
using System.Globalization;
using UnityEngine;

namespace Play
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = "level1-1";
            int seed = 0;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--seed" && i + 1 < args.Length) seed = int.Parse(args[++i]);
                else scene = args[i];
            }
            Game.Start(scene, seed);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!Run(line.Trim())) break;
            }
            return 0;
        }

        static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        /// <summary>Runs one command; false on quit.</summary>
        public static bool Run(string line)
        {
            var p = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (p.Length == 0 || p[0].StartsWith("#")) return true;
            try
            {
                switch (p[0])
                {
                    case "wait": Game.Wait(F(p[1])); break;
                    case "move": Game.Move(F(p[1]), F(p[2])); break;
                    case "click": Game.Click(F(p[1]), F(p[2])); break;
                    case "rclick": Game.RightClick(F(p[1]), F(p[2])); break;
                    case "down": Game.Down(F(p[1]), F(p[2])); break;
                    case "up": Game.Up(F(p[1]), F(p[2])); break;
                    case "card":
                        if (!Game.PressCard(int.Parse(p[1]))) Console.WriteLine("no card " + p[1]);
                        Game.Frame();
                        break;
                    case "spawn":
                        // The name may hold spaces ("trophy level1-2"): it is all but the last two words.
                        string path = string.Join(" ", p, 1, Math.Max(p.Length - 3, 0));
                        if (Game.Spawn(path, F(p[p.Length - 2]), F(p[p.Length - 1])) == null) Console.WriteLine("no prefab " + path);
                        break;
                    case "load": Game.Load(p[1]); break;
                    case "list": foreach (var l in Game.List()) Console.WriteLine(l); break;
                    case "inspect": foreach (var l in Game.Inspect(string.Join(" ", p, 1, p.Length - 1))) Console.WriteLine(l); break;
                    case "sun": Console.WriteLine("sun " + Game.Sun); break;
                    case "quit": return false;
                    default: Console.WriteLine("unknown command: " + p[0]); break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
            {
                Console.WriteLine("bad arguments: " + line);
            }
            return true;
        }
    }
}
