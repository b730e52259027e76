// dotnet run --project host -- [--scene Title] [--save DIR] [--lang English] [--seed N] [SCRIPT]
using System;
using System.IO;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = "Title", save = "save", lang = "English", script = null;
            int seed = 0;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--scene": scene = args[++i]; break;
                    case "--save": save = args[++i]; break;
                    case "--lang": lang = args[++i]; break;
                    case "--seed": seed = int.Parse(args[++i]); break;
                    default: script = args[i]; break;
                }
            }
            var game = new Game(save, lang, seed);
            game.Load(scene);
            var input = script == null ? Console.In : new StreamReader(script);
            string line;
            while ((line = input.ReadLine()) != null)
            {
                if (line.Trim() == "quit") { game.Execute("quit"); return 0; }
                try { game.Execute(line); }
                catch (ArgumentException e) { Console.WriteLine(e.Message); }
                if (UnityEngine.Engine.QuitRequested) return 0;
            }
            return 0;
        }
    }
}
