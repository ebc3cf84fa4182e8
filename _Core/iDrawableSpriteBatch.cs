/*
 * Internal contract for objects that draw themselves using a SpriteBatch passed in by the caller.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace _Core
{
    interface iDrawableSpriteBatch
    {
        void Draw(SpriteBatch spriteBatch);
    }
}
