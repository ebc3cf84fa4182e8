/*
 * Keeps entities in a list and drives them: Update walks it from the end and removes entities
 * flagged deleteMe in the same pass, Draw goes front to back, and HandleInput stops at the first
 * entity that consumes the input. canDraw and canUpdate set those states on every entity.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace _Core
{
    public class EntityManager : List<Entity>, IUpdateable, iDrawableSpriteBatch, iInputHandler
    {
        public EntityManager()
        {
        }

        //////////////////////////////////////////
        // iUpdateable - Update
        public virtual void Update(GameTime gameTime)
        {
            // loop backwards to permit easy removal during iteration
            for (int i = Count - 1; i >= 0; --i)
            {
                this[i].Update(gameTime);
                // An entity that flags itself during its own Update is removed in this same pass;
                // entities appended during the loop are first updated on the next call.
                if (this[i].State.deleteMe() == true)
                {
                    RemoveAt(i);
                }
            }
        }
        //////////////////////////////////////////
        // iUpdateable - Update

        //////////////////////////////////////////
        // iDrawableSpriteBatch - Draw
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            // Draw and HandleInput use foreach, so the list must not change while they run.
            foreach (Entity entity in this)
            {
                entity.Draw(spriteBatch);
            }
        }
        //////////////////////////////////////////
        // iDrawableSpriteBatch - Draw

        public virtual bool HandleInput(InputState input)
        {
            foreach (Entity i in this)
            {
                if (i.HandleInput(input))
                {
                    return true;
                }
            }
            return false;
        }

        public void canDraw(bool flag)
        {
            foreach (Entity i in this)
            {
                i.State.canDraw(flag);
            }
        }
        public void canUpdate(bool flag)
        {
            foreach (Entity i in this)
            {
                i.State.canUpdate(flag);
            }
        }
    };
}
