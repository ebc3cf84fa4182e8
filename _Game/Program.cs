/*
 * Starts the game selected by GameSettings.game and disposes it when Run returns; only
 * HalloweenScream has a case, so other values exit at once.
 */
using _Core;

namespace _Game
{
    static class Program
    {
        static void Main()
        {
            switch (GameSettings.game)
            {
                case GameSettings.Game.HalloweenScream:
                {
                    using (HalloweenScreamGame game = new HalloweenScreamGame())
                    {
                        game.Run();
                    }
                break;
                }
            }
        }
    }
}
