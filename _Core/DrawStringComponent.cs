/*
 * Draws a text string at the owning entity's screen position plus a fixed offset, using the
 * entity's alpha, rotation, scale and sprite effects. The justification origin is computed from
 * the measured string and cached, so SetText and SetFont both recompute it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace _Core
{
public class DrawStringComponent : Component, iDrawableSpriteBatch
{
    Vector2 origin;
    Color color;
    string str;
    SpriteFont font;
    StringJustified justified;
    Vector2 offset = new Vector2();

    public override string name() { return ComponentCommonNames.drawString; }

    public DrawStringComponent(Entity _EntityOwner, FontType fontType, string _str, Color _color, StringJustified _justified, Vector2 _offset) : base(_EntityOwner)
    {
        str = _str;
        color = _color;
        justified = _justified;
        offset = _offset;
        // SetFont runs last because it measures str through SetJustification, which needs the text
        // and justification already stored.
        SetFont(fontType);
    }

    public DrawStringComponent(Entity _EntityOwner, FontType fontType, string _str, Color _color, StringJustified _justified) : this(_EntityOwner, fontType, _str, _color, _justified, Vector2.Zero)
    {
    }

    public void SetText(string _str)
    {
        str = _str;
        // Re-justifying here keeps the cached origin matched to the new text's measured size.
        SetJustification(justified);
    }

    public void SetFont(FontType fontType)
    {
        font = GameBase.ptr.FontManager.Get(fontType);
        SetJustification(justified);
    }

    /// <summary>
    /// The origin comes from the measured text size, so it must be worked out again whenever the
    /// text or font changes. Any style other than Left or Centre anchors at the bottom-right.
    /// </summary>
    public void SetJustification(StringJustified _justified)
    {
        justified = _justified;

        Vector2 val = font.MeasureString(str);

        if (StringJustified.Left == justified )
        {
            origin = Vector2.Zero;
        }
        else if (StringJustified.Centre == justified)
        {
            origin = val / 2;
        }
        else
        {
            origin = val;
        }
    }

    public void Draw(SpriteBatch spriteBatch)
    {
        // The colour's four components are all scaled by the entity's alpha. The origin applies
        // the justification around the drawn position.
        spriteBatch.DrawString(font, str, EntityOwner.screenPosition() + offset, color * EntityOwner.Alpha, EntityOwner.Rotation, origin, EntityOwner.Scale, EntityOwner.SpriteEffects, 0.0f);
    }
}
}
