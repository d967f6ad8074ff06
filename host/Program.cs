// Stand-in for the engine's player: it loads the first scene, runs the frames and feeds the typed commands of
// standard input to the game until quit or end of input.
using System;
using MenuSystem;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            bool editor = false;
            string dataDir = Scenes.DefaultDataDir;
            // Each "--data" takes the next argument as the directory; any other argument, or a
            // "--data" with nothing after it, prints the usage and exits with 2.
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "editor")
                {
                    editor = true;
                }
                else if (args[i] == "--data" && i + 1 < args.Length)
                {
                    dataDir = args[++i];
                }
                else
                {
                    Console.Error.WriteLine("usage: host [editor] [--data DIR]");
                    return 2;
                }
            }

            Console.WriteLine("save data: " + dataDir);
            CommandRunner runner = new CommandRunner(Console.Out);
            if (editor)
            {
                Scenes.LoadEditor(dataDir);
                // The editor scene has no menu to wait for, so only the usual frames after a
                // command run.
                runner.RunFrames(CommandRunner.FramesAfterCommand);
            }
            else
            {
                Scenes.LoadGame(dataDir);
                // The 10 s is counted in frame time, not wall time; on timeout the host goes on
                // anyway.
                if (!runner.WaitForMenu(MenuType.Main, 10))
                {
                    Console.WriteLine("the main menu did not come up within 10 s");
                }
            }
            runner.Execute("screen");

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // Execute returns false only for quit, which has already called EngineLoop.Quit.
                if (!runner.Execute(line))
                {
                    return 0;
                }
            }
            // Input ended without quit, so the engine is shut down here.
            EngineLoop.Quit();
            return 0;
        }
    }
}
