/*
 * Draw renders each held line by turning the texture to the line's angle and stretching its width
 * to the line's length; ClearDebugLines empties the list.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace _Core
{
    /// <summary>
    /// Draws the debug lines, each as the line texture stretched from one end to the other.
    /// </summary>
    public class Primitive
    {
        Texture2D texture;
        List<Line> debugLines = new List<Line>();

        public Primitive(Texture2D _texture)
        {
            texture = _texture;
        }

        public void ClearDebugLines()
        {
            debugLines.Clear();
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            foreach (Line line in debugLines)
            {
                Vector2 direction = line.to - line.from;
                float angle = (float)System.Math.Atan2(direction.Y, direction.X);
                // A 100-pixel line over a 4-pixel-wide texture gives X scale 25; the height stays
                // the texture's.
                Vector2 scale = new Vector2(direction.Length() / texture.Width, 1.0f);
                // Origin zero pivots the rotation on line.from.
                spriteBatch.Draw(texture, line.from, null, Color.White, angle, Vector2.Zero, scale, SpriteEffects.None, 0);
            }
        }
    }
}
