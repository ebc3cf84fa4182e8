/*
 * Serves as the base for texture components. Both Draw helpers pass their arguments straight to
 * SpriteBatch.Draw, but only when MathsHelper.IsOnScreen accepts the owner's screen bounds, so
 * off-screen entities issue no draw call. One overload takes a position and a scale vector, and
 * the other takes a destination rectangle.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace _Core
{
  public abstract class Texture2DBaseComponent : Component
  {
    public override string name() { return ComponentCommonNames.texture; }

    public Texture2DBaseComponent(Entity _EntityOwner) : base(_EntityOwner) { }

    protected void Draw(SpriteBatch spriteBatch, Texture2D texture, Vector2 position, Rectangle sourceRectangle, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth)
    {
        if (MathsHelper.IsOnScreen(EntityOwner.screenBounds()))
        {
            spriteBatch.Draw(texture, position, sourceRectangle, color, rotation, origin, scale, effects, layerDepth);
        }
    }
    protected void Draw(SpriteBatch spriteBatch, Texture2D texture, Rectangle destinationRectangle, Rectangle sourceRectangle, Color color, float rotation, Vector2 origin, SpriteEffects effects, float layerDepth)
    {
        if (MathsHelper.IsOnScreen(EntityOwner.screenBounds()))
        {
            spriteBatch.Draw(texture, destinationRectangle, sourceRectangle, color, rotation, origin, effects, layerDepth);
        }
    }
  }
}
