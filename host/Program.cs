using System;
using System.IO;
using Stubs.Tracking;
using UnityEngine;

namespace Host
{
    /// <summary>The start: builds the first scene, runs the frames and reads typed commands, one a line,
    /// from standard input or from the file given as argument.</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            using (var tracking = new TrackingServer())
            {
                Environment.SetEnvironmentVariable(TrackingServer.HostVariable, tracking.Start().TrimEnd('/'));
                Game.Start();
                TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
                string line;
                while ((line = input.ReadLine()) != null)
                {
                    if (!Commands.Run(line)) break;
                }
                PlayerPrefs.Save();
            }
            return 0;
        }
    }
}
