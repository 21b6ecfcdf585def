using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test starts and ends with an empty engine world.
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        protected EngineTest()
        {
            Engine.Reset();
        }

        public virtual void Dispose()
        {
            Engine.Reset();
        }

        /// <summary>
        /// Runs frames of the given length.
        /// </summary>
        protected static void Frames(int count, float deltaTime = 0.02f)
        {
            for (int i = 0; i < count; i++)
            {
                Engine.Step(deltaTime);
            }
        }

        /// <summary>
        /// Runs frames in real time until the condition holds; false after the timeout.
        /// </summary>
        protected static bool RunUntil(Func<bool> condition, double timeoutSeconds = 10, float deltaTime = 0.02f)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > timeoutSeconds) { return false; }
                Engine.Step(deltaTime);
                Thread.Sleep(2);
            }
            return true;
        }

        /// <summary>
        /// Runs frames in real time for the given number of seconds.
        /// </summary>
        protected static void RunFor(double seconds, float deltaTime = 0.02f)
        {
            RunUntil(() => false, seconds, deltaTime);
        }
    }

    /// <summary>
    /// The stand-in game server (stubs/server) on a free port, for one test class.
    /// </summary>
    public sealed class ServerFixture : IDisposable
    {
        private readonly Process _server;

        public string Url { get; }

        public ServerFixture()
        {
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Game.sln"))) { root = Path.GetDirectoryName(root); }

            ProcessStartInfo start = new ProcessStartInfo("node", "stubs/server/server.js --port 0")
            {
                WorkingDirectory = root,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            _server = Process.Start(start);

            string line;
            while ((line = _server.StandardOutput.ReadLine()) != null)
            {
                Match listening = Regex.Match(line, @"listening on (127\.0\.0\.1:\d+)");
                if (listening.Success)
                {
                    Url = "http://" + listening.Groups[1].Value;
                    break;
                }
            }
            if (Url == null) { throw new InvalidOperationException("the stand-in server did not start"); }

            // Keep reading so the server never blocks on a full pipe.
            System.Threading.Tasks.Task.Run(() => _server.StandardOutput.ReadToEnd());
        }

        public void Dispose()
        {
            if (!_server.HasExited) { _server.Kill(); }
            _server.Dispose();
        }
    }
}
