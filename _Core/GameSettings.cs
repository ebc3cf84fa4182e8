/*
 * Static game identity values; getGameFileName(3) returns gameName followed by "_3".
 */
namespace _Core
{
    public class GameSettings
    {
        public static int gameVersion = 0;
        public static int gameVersionMinor = 0;
        public static string gameName = "";

        public static string getGameFileName(int i)
        {
            return gameName + "_" + i.ToString();
        }

    }
}
