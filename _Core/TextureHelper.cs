/*
 * Builds new textures on an existing graphics device, either by copying a rectangle of pixels out
 * of a texture or by filling a new texture with one color.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace _Core
{
    public class TextureHelper
    {
        public static Texture2D CopyFrom (Texture2D texture, Rectangle area)
        {
            Color[] subData = new Color[area.Width * area.Height];
            // The buffer is sized to exactly the area, so GetData copies every pixel of the
            // rectangle from mip level 0.
            texture.GetData<Color>(0, area, subData, 0, subData.Length);

            Texture2D subTexture = new Texture2D(texture.GraphicsDevice, area.Width, area.Height);
            subTexture.SetData<Color>(subData);

            return subTexture;
        }

        public static Texture2D CreateTexture(GraphicsDevice graphicsDevice, int width, int height, Color color)
        {
            Texture2D subTexture = new Texture2D(graphicsDevice, width, height);

            // Holds one Color per pixel, in the row order SetData expects.
            Color[] subData = new Color[width * height];

            for (int i = 0; i < width * height; i++)
            {
                subData[i] = color;
            }

            subTexture.SetData<Color>(subData, 0, width * height);

            return subTexture;
        }
    }
}
