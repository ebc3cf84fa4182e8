/*
 * Static settings select which game Program runs and hold its name and version, which the game
 * class fills in; getGameFileName joins name and index, e.g. "Halloween Scream_3".
 */
namespace _Game
{
    public class GameSettings
    {
        public enum Game
        {
            DeadWar, //Dead War
            HalloweenScream, //Halloween Scream
            PirateAdventure, //Pirate Adventure
        }

        public static Game game = Game.HalloweenScream;
        public static string gameName = "";
        public static int gameVersion = 0;
        public static int gameVersionMinor = 0;

        public static string getGameFileName(int i)
        {
            return gameName + "_" + i.ToString();
        }
    }
}
