/*
 * Forwards Update, Draw and HandleInput to its EntityManagers in list order, so earlier managers
 * update and draw first and get the first chance at input; once one reports that it consumed
 * input, later managers do not see it.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace _Core
{
    public class EntityManagerContainer : List<EntityManager>, IUpdateable, iDrawableSpriteBatch, iInputHandler
    {
        public EntityManagerContainer()
        {
        }

        //////////////////////////////////////////
        // iUpdateable - Update
        public virtual void Update(GameTime gameTime)
        {
            // The list of managers must not change during these foreach loops, though entities
            // inside a manager may still be removed.
            foreach (var entityManager in this)
            {
                entityManager.Update(gameTime);
            }
        }
        //////////////////////////////////////////
        // iUpdateable - Update

        //////////////////////////////////////////
        // iDrawableSpriteBatch - Draw
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            foreach (var entityManager in this)
            {
                entityManager.Draw(spriteBatch);
            }
        }
        //////////////////////////////////////////
        // iDrawableSpriteBatch - Draw

        public virtual bool HandleInput(InputState input)
        {
            foreach (var entityManager in this)
            {
                if (entityManager.HandleInput(input))
                {
                    return true;
                }
            }
            return false;

        }
    };
}
