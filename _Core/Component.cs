/*
 * Defines the base for parts attached to an entity, plus a string-keyed container that drives them
 * each frame. The container's Update, Draw and HandleInput each reach only the components
 * implementing the matching interface. Update and Draw are also gated by each component's
 * ObjectState, while input is not.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace _Core
{
    public abstract class Component
    {
        // add standard methods for inheriting from Component class
        public abstract string name();

        // used to access owning entity if necessary
        public Entity EntityOwner { get; protected set; }
        public ObjectState State { get; set; }

        public Component(Entity _entityOwner)
        {
            EntityOwner = _entityOwner;
            State = new ObjectState();
        }
    }

    public class ComponentContainer : GenericContainer<string, Component>, IUpdateable, iDrawableSpriteBatch, iInputHandler
    {
        public void Update(GameTime gameTime)
        {
            // Keys are copied first so a component's Update may add or remove container entries
            // without breaking the enumeration; keys added during the loop wait until the next
            // frame.
            List<string> updateable = new List<string>();

            foreach (var item in this.dictionary)
                updateable.Add(item.Key);

            foreach (string s in updateable)
            {
                // A component removed earlier in this same pass is skipped here.
                if (ContainsKey(s))
                {
                    Component component = Get(s);
                    if (component is IUpdateable && component.State.canUpdate())
                        (component as IUpdateable).Update(gameTime);
                }
            }
        }

        /// <summary>
        /// The dictionary is enumerated directly, so drawing must not change the container.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            foreach (var item in this.dictionary)
            {
                if (item.Value is iDrawableSpriteBatch && item.Value.State.canDraw())
                    (item.Value as iDrawableSpriteBatch).Draw(spriteBatch);
            }
        }

        /// <summary>
        /// Stops at the first component that reports the input handled, so components later in
        /// enumeration order do not see it.
        /// </summary>
        public bool HandleInput(InputState input)
        {
            foreach (var item in this.dictionary)
            {
                if (item.Value is iInputHandler && (item.Value as iInputHandler).HandleInput(input))
                    return true;
            }
            return false;
        }
    }
}
