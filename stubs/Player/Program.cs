// Stand-in for launching the game on a phone: starts the app, then reads player commands from standard input.
using System;

namespace HexPlayer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Game game = new Game();
            game.Build();
            string line;
            while (!game.Quit && !UnityEngine.EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
            {
                game.Exec(line);
            }
            if (!game.Quit)
            {
                game.Exec("quit");
            }
            if (Game.Server != null)
            {
                Game.Server.Stop();
            }
        }
    }
}
