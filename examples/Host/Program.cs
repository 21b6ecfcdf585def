// Does the Unity engine's host part: builds the scenes, runs frames in real time and takes typed commands.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using TelneMex.BattleMedal;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Options: --url, --prefs FILE, --platform NAME, --android-id ID. Commands come from standard
    /// input, one per line, and run on the frame thread.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// This is the target frame length, about 16.7 ms; the loop sleeps off whatever a frame
        /// leaves of it.
        /// </summary>
        private const float FrameTime = 1f / 60f;

        public static int Main(string[] args)
        {
            string url = "http://127.0.0.1:3000";
            // Options come in name-value pairs. A trailing name with no value is skipped, and an
            // unknown name exits with code 2 before any scene loads. A platform name that
            // Enum.Parse cannot match throws.
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--url": url = args[i + 1]; break;
                    case "--prefs": Engine.PrefsPath = args[i + 1]; break;
                    case "--platform": Engine.Platform = Enum.Parse<RuntimePlatform>(args[i + 1]); break;
                    case "--android-id": Engine.AndroidId = args[i + 1]; break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
                }
            }

            // Scenes are registered with the server URL before the first scene, Login, is loaded.
            GameScenes.Register(url);
            Engine.LoadScene(Scenes.Login.ToString());

            BlockingCollection<string> lines = new BlockingCollection<string>();
            // Console.ReadLine blocks, so input is read on a background thread and queued. At end
            // of input the queue is marked complete so the frame loop can finish.
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) { lines.Add(line); }
                lines.CompleteAdding();
            });
            reader.IsBackground = true;
            reader.Start();

            Commands commands = new Commands();
            Stopwatch clock = Stopwatch.StartNew();
            double last = 0;
            while (!commands.Quit && !Engine.QuitRequested)
            {
                double now = clock.Elapsed.TotalSeconds;
                // Each step gets the real elapsed time, capped at 0.1 s; after a 0.5 s stall the
                // engine advances by only 0.1 s.
                Engine.Step((float)Math.Min(now - last, 0.1));
                last = now;

                string command;
                // Queued lines run one after another until a command makes the runner wait; the
                // rest stay queued for later frames.
                while (!commands.Waiting(now) && lines.TryTake(out command))
                {
                    commands.Run(command, now);
                }
                // IsCompleted is true only once input has ended and every queued line has been
                // taken.
                if (lines.IsCompleted && !commands.Waiting(now)) { break; }

                // A frame that took 5 ms leaves about 11.7 ms to sleep; a frame over 16.7 ms skips
                // the sleep.
                double spare = FrameTime - (clock.Elapsed.TotalSeconds - now);
                if (spare > 0) { Thread.Sleep(TimeSpan.FromSeconds(spare)); }
            }

            Engine.Reset();
            return 0;
        }
    }
}
