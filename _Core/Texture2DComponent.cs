/*
 * Draws an entity from a texture in three ways: a fixed sub-rectangle of a texture, the whole
 * texture, or a named region of a sprite sheet. Each constructor that knows the drawn size records
 * it in the owner's TextureSize. Each Draw reads position, colour, alpha, rotation, origin, scale
 * and effects from the owner at draw time and goes through the on-screen check in
 * Texture2DBaseComponent.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace _Core
{
    public class Texture2DSubTextureComponent : Texture2DBaseComponent, iDrawableSpriteBatch
    {
        protected Texture2D texture;
        Rectangle sourceRectangle;

        public Texture2DSubTextureComponent(Entity _EntityOwner, Texture2D _texture, Vector2 origin, Rectangle _sourceRectangle) : base(_EntityOwner) 
        {
            texture = _texture;
            sourceRectangle = _sourceRectangle;
            // The origin is stored on the entity, not here, so another component that sets
            // EntityOwner.Origin changes where this one pivots.
            EntityOwner.Origin = origin;
            EntityOwner.TextureSize = Temp.Vector2( sourceRectangle.Width, sourceRectangle.Height);
        }

        virtual public void Draw(SpriteBatch spriteBatch)
        {
            float scale = EntityOwner.Scale;
            // The single scale value is used for both axes.
            Draw(spriteBatch, texture, EntityOwner.screenPosition(), sourceRectangle, EntityOwner.Color * EntityOwner.Alpha, EntityOwner.Rotation, EntityOwner.Origin, Temp.Vector2(scale, scale), EntityOwner.SpriteEffects, 0);

        }
    }

    public class Texture2DComponent : Texture2DBaseComponent, iDrawableSpriteBatch
    {
        protected Texture2D texture;

        public Texture2DComponent(Entity _EntityOwner, Texture2D _texture, Vector2 origin) : base(_EntityOwner) 
        {
            texture = _texture;
            EntityOwner.Origin = origin;
            EntityOwner.TextureSize = Temp.Vector2(texture.Width, texture.Height);
        }

        virtual public void Draw(SpriteBatch spriteBatch)
        {
            float scale = EntityOwner.Scale;
            // The source rectangle covers the whole texture, from (0,0) to its width and height.
            Draw(spriteBatch, texture, EntityOwner.screenPosition(), Temp.Rectangle(0, 0, texture.Width, texture.Height), EntityOwner.Color * EntityOwner.Alpha, EntityOwner.Rotation, EntityOwner.Origin, Temp.Vector2(scale, scale), EntityOwner.SpriteEffects, 0);

        }
    }

    public class Texture2DSpriteSheetComponent : Texture2DBaseComponent, iDrawableSpriteBatch
    {
        protected SpriteSheet spriteSheet;
        protected Rectangle sourceRectangle;

        /// <summary>
        /// Subclasses set this to draw with the entity's upper-body rotation.
        /// </summary>
        protected bool upperBodyRotation;

        /// <summary>
        /// This constructor leaves sourceRectangle empty and TextureSize unchanged until a subclass
        /// sets them.
        /// </summary>
        public Texture2DSpriteSheetComponent(Entity _EntityOwner, SpriteSheet _spriteSheet) : base(_EntityOwner)
         {
            spriteSheet = _spriteSheet;
         }

        public Texture2DSpriteSheetComponent(Entity _EntityOwner, SpriteSheet _spriteSheet, string name) : this(_EntityOwner, _spriteSheet)
        {
            sourceRectangle = spriteSheet.SourceRectangle(name);
            EntityOwner.TextureSize = Temp.Vector2(sourceRectangle.Width, sourceRectangle.Height);
        }

        virtual public void Draw(SpriteBatch spriteBatch)
        {
            var scale = EntityOwner.Scale;

            var position = EntityOwner.screenPosition();
            // Scaling is applied through the destination rectangle, with sizes truncated to whole
            // pixels. A 33-pixel-wide frame at scale 1.5 becomes 49 pixels wide.
            var destinationRectangle = Temp.Rectangle((int)position.X, (int)position.Y, (int)(sourceRectangle.Width * scale), (int)(sourceRectangle.Height * scale));

            Draw(spriteBatch,
                spriteSheet.Texture,
                destinationRectangle,
                sourceRectangle,
                EntityOwner.Color * EntityOwner.Alpha,
                upperBodyRotation ? EntityOwner.RotationUpperBody : EntityOwner.Rotation,
                EntityOwner.Origin, 
                EntityOwner.SpriteEffects,
                0);
        }
    }
}
