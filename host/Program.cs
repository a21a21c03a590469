using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Toolset.CommandLine;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The start: does Unity's part. host server|client [--config file.json] [--data folder] [game args...]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string mode = args.Length > 0 ? args[0] : "";
            string config = null, data = Path.Combine(Directory.GetCurrentDirectory(), mode == "client" ? "persistent/client" : "persistent");
            var gameArgs = new List<string>();
            for (int i = 1; i < args.Length; i++)
            {
                if (args[i] == "--config" && i + 1 < args.Length) config = File.ReadAllText(args[++i]);
                else if (args[i] == "--data" && i + 1 < args.Length) data = Path.GetFullPath(args[++i]);
                else gameArgs.Add(args[i]);
            }

            if (mode != "server" && mode != "client")
            {
                Console.Error.WriteLine("usage: host server|client [--config file.json] [--data <persistent folder>] [game args...]");
                return 1;
            }

            Directory.CreateDirectory(data);
            ComandLineArgumentsParser.Arguments = gameArgs.ToArray();
            EngineLoop.Setup(ResourcesPath(), data);
            if (mode == "server") ServerScene.Build(config);
            else ClientScene.Build(config);
            var input = new Thread(() => ReadInput(mode == "client")) { IsBackground = true };
            input.Start();
            EngineLoop.RunRealTime();
            // As Unity does when the application quits.
            PlayerPrefs.Save();
            // The game's health listener runs on a foreground thread that never ends.
            Environment.Exit(0);
            return 0;
        }

        /// <summary>Assets/Resources of the repository this program was built in.</summary>
        public static string ResourcesPath()
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                var path = Path.Combine(dir.FullName, "Assets", "Resources");
                if (Directory.Exists(path)) return path;
            }

            throw new DirectoryNotFoundException("Assets/Resources not found above " + AppContext.BaseDirectory);
        }

        /// <summary>Standard input, one command a line, handed to the frame loop (the client's device commands); the end of input quits.</summary>
        private static void ReadInput(bool device)
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var command = line.Trim();
                if (command == "quit") break;
                if (device && DeviceCommands.WaitSeconds(command) is float seconds) Thread.Sleep(TimeSpan.FromSeconds(seconds));
                else if (device && command.Length > 0) EngineLoop.Post(() => DeviceCommands.Run(command, Console.Out));
                else if (command.Length > 0) Console.Error.WriteLine($"unknown command: {command}");
            }

            EngineLoop.Post(Application.Quit);
        }
    }
}
