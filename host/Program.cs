/*
 * The start: `dotnet run --project host [-- SceneName] [--switch V]` loads the start scene (or the
 * one named), steps frames and reads one command a line from standard input.
 */
using System;
using System.Globalization;
using Stubs.Server;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Program
    {
        const string Help = "commands: click <path> | tap <x> <y> | hold <x> <y> <seconds> | drag <path> <dx> <dy> | key <KeyCode> | scroll <dy> | collide <a> <b> [message] | trigger <a> <b> | wait <seconds> | scene <Name> | show | quit";

        /// <summary>
        /// A "--switch" with a following argument takes that argument for a VersionServer. Every
        /// other argument becomes the scene name, so with several names the last one wins. A
        /// trailing "--switch" with nothing after it is taken as the scene name.
        /// </summary>
        public static int Main(string[] args)
        {
            string scene = "_Start";
            VersionServer server = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--switch" && i + 1 < args.Length)
                    server = new VersionServer(args[++i]);
                else
                    scene = args[i];
            }
            // The server's URL is handed to Scenes before any scene loads.
            if (server != null)
                Scenes.VersionServerUrl = server.BaseUrl;
            EngineLoop.QuitRequested += App.OnQuit;
            App.Start(scene);
            // Lets the start scene's version request come back before the first prompt.
            App.Wait(1);
            Console.WriteLine(Help);
            Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
            string line;
            // The loop ends at the end of input, once the program has asked to quit, or when Run
            // returns false. A failing command, such as a missing argument or a bad number, prints
            // "error:" and the loop reads on.
            while (!App.QuitAsked && (line = Console.ReadLine()) != null)
            {
                try
                {
                    if (!Run(line.Trim()))
                        break;
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
            }
            if (server != null)
                server.Dispose();
            return 0;
        }

        /// <summary>
        /// The invariant culture makes "0.5" parse the same under every locale.
        /// </summary>
        static float F(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns false only for "quit".
        /// </summary>
        static bool Run(string line)
        {
            string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0)
                return true;
            string before = SceneManager.GetActiveScene().name;
            switch (w[0])
            {
                // This takes the rest of the trimmed line after "click ", so a path may hold
                // spaces, as in "Scroll View/Viewport/Content/ButtonJump". A bare "click" throws
                // and is reported as an error.
                case "click": App.Click(line.Substring(6).Trim()); break;
                case "tap": App.Tap(F(w[1]), F(w[2])); break;
                case "hold": App.Hold(F(w[1]), F(w[2]), F(w[3])); break;
                case "drag": App.Drag(w[1], F(w[2]), F(w[3])); break;
                case "key": App.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
                // Only the delta is set here; the frame stepped after the switch is the one that
                // can read it.
                case "scroll": Input.mouseScrollDelta = new Vector2(0, F(w[1])); break;
                case "collide": App.Collide(w[1], w[2], w.Length > 3 ? w[3] : "OnCollisionEnter2D"); break;
                case "trigger": App.Collide(w[1], w[2], "OnTriggerEnter2D"); break;
                case "wait": App.Wait(F(w[1])); break;
                case "scene": SceneManager.LoadScene(w[1]); App.Step(2); break;
                // "show" and unknown words return early: no frame is stepped and neither "ok" nor
                // a scene name is printed.
                case "show": Console.Write(App.Show()); return true;
                case "quit": Application.Quit(); return false;
                default: Console.WriteLine(Help); return true;
            }
            // Every other command gets one more frame. It then prints "scene X" if the active
            // scene changed while it ran, or else "ok", and adds "quit" if a quit was asked for
            // during it.
            App.Step();
            string after = SceneManager.GetActiveScene().name;
            Console.WriteLine(after != before ? "scene " + after : "ok");
            if (App.QuitAsked)
                Console.WriteLine("quit");
            return true;
        }
    }
}
