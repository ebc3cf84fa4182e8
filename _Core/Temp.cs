using System.Collections.Generic;

namespace _Core
{
    /// <summary>
    /// Short-hand makers for XNA values, and ListLine, one line list shared by every caller, so
    /// its contents last only until the next caller fills it.
    /// </summary>
    public static class Temp
    {
        public static List<Line> ListLine = new List<Line>();

        public static Microsoft.Xna.Framework.Vector2 Vector2()
        {
            return new Microsoft.Xna.Framework.Vector2();
        }

        public static Microsoft.Xna.Framework.Vector2 Vector2(float x, float y)
        {
            return new Microsoft.Xna.Framework.Vector2(x, y);
        }

        public static Microsoft.Xna.Framework.Rectangle Rectangle(int x, int y, int width, int height)
        {
            return new Microsoft.Xna.Framework.Rectangle(x, y, width, height);
        }

        public static Microsoft.Xna.Framework.Point Point(int x, int y)
        {
            return new Microsoft.Xna.Framework.Point(x, y);
        }
    }
}
