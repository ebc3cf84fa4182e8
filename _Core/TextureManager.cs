/*
 * Gives textures a ContentContainer that loads through the supplied ContentManager, adding no
 * behaviour of its own.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace _Core
{
    // TextureManager (owns the Texture2D)
    public class TextureManager: ContentContainer<Texture2D>
    {
        public TextureManager(ContentManager contentManager) : base(contentManager) {}
    }
}
