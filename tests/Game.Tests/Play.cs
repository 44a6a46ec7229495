using System;
using System.IO;
using System.Linq;
using Host;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>A fresh start of the game in a save folder of its own.</summary>
    public static class Play
    {
        public static string NewSave()
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
            return dir;
        }

        /// <summary>Starts the game; with keepSave the previous run's save folder stays.</summary>
        public static void Start(bool keepSave = false)
        {
            if (!keepSave) NewSave();
            Host.Game.Start();
        }

        /// <summary>Runs host commands; a tap on an object that is not there, or a call that fails, fails the test.</summary>
        public static void Do(params string[] commands)
        {
            foreach (string c in commands)
            {
                var output = new StringWriter();
                TextWriter console = Console.Out;
                Console.SetOut(output);
                try { Commands.Run(c); }
                finally { Console.SetOut(console); }
                string error = output.ToString().Split('\n').FirstOrDefault(l => l.StartsWith("error: "));
                Assert.True(error == null, c + ": " + error);
            }
        }

        /// <summary>Runs frames until done, at most that many seconds.</summary>
        public static void Until(Func<bool> done, float seconds)
        {
            for (float t = 0; t < seconds && !done(); t += 0.1f) Engine.Run(0.1f);
        }

        public static string Scene { get { return SceneManager.GetActiveScene().name; } }

        /// <summary>The text of an active Text.</summary>
        public static string Text(string name)
        {
            GameObject go = GameObject.Find(name);
            Assert.True(go != null, "no active " + name);
            return go.GetComponent<UnityEngine.UI.Text>().text;
        }

        /// <summary>A data file that the game saved in this run's save folder.</summary>
        public static JObject Saved(string file)
        {
            return JObject.Parse(File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH"), "Data", file)));
        }
    }
}
