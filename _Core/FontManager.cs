/*
 * Loads sprite fonts as content and lets callers fetch one by FontType, which
 * GameBase.ptr.GetFontString translates to a content name.
 */
namespace _Core {

    public class FontManager : ContentContainer<Microsoft.Xna.Framework.Graphics.SpriteFont> {
        public FontManager(Microsoft.Xna.Framework.Content.ContentManager contentManager)
            : base(contentManager) {
        }

        public Microsoft.Xna.Framework.Graphics.SpriteFont Get(FontType fontType) {
            return Get(GameBase.ptr.GetFontString(fontType));
        }
    }

}
