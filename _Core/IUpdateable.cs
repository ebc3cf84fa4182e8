/*
 * Internal per-frame update contract; this is the namespace's own interface, separate from XNA's
 * IUpdateable.
 */
using Microsoft.Xna.Framework;

namespace _Core
{
    interface IUpdateable
    {   
        void Update(GameTime gameTime);
    }
}
