/*
 * Manages a single on-screen button in its own EntityManager, forwarding update, draw and input to
 * that manager. Set replaces any current button with a new highlighted one bound to gamepad A and
 * keyboard A, optionally fading it in. Remove fades the button out or flags it for deletion, then
 * forgets it.
 */
namespace _Core {

    public class UIButtonInputHandler : IUpdateable, iDrawableSpriteBatch, iInputHandler {
        public UIButtonInputHandler(FontType _font) {
            this.font = _font;
        }
        public UIButtonInputHandler(Microsoft.Xna.Framework.Vector2 position, string text, System.EventHandler eventHandler, int _fadeTime, FontType _font) {
            this.font = _font;
            this.Set(position, text, eventHandler, _fadeTime);
        }
        public void Remove() {
            if (null != this.entity) {
                // With a positive fade time, the button fades and dies instead of being flagged
                // for deletion at once.
                if (this.fadeTime > 0) {
                    this.entity.FadeAndDie(this.fadeTime);
                }
                else {
                    this.entity.State.deleteMe(true);
                }
                this.entity = null;
            }
        }
        /// <summary>
        /// Counts entities still in the manager rather than checking the current button, so a
        /// removed button that is still held there keeps this true.
        /// </summary>
        public bool InUse() {
            return 0 != this.entityManager.Count;
        }
        public void Set(Microsoft.Xna.Framework.Vector2 position, string text, System.EventHandler eventHandler, int _fadeTime) {
            // The previous button is removed first, so at most one is tracked.
            this.Remove();

            SpriteSheet spriteSheet = (GameBase.ptr.Database.Get(SpriteSheetDB.key) as SpriteSheetDB).Get("default");
            this.fadeTime = _fadeTime;
            Microsoft.Xna.Framework.Input.Buttons givenButton = Microsoft.Xna.Framework.Input.Buttons.A;
            this.entity = EntityFactory.CreateUIButton(text, spriteSheet, UIHelper.ButtonToTextureName(givenButton), position, text, givenButton, Microsoft.Xna.Framework.Input.Keys.A, eventHandler, true, Microsoft.Xna.Framework.Color.Black, this.font);
            this.entity.UiState = UiState.Highlighted;
            if (this.fadeTime > 0) {
                this.entity.FadeIn(this.fadeTime);
            }
            entityManager.Add(this.entity);
        }
        public void Update(Microsoft.Xna.Framework.GameTime gameTime) {
            this.entityManager.Update(gameTime);
        }
        public void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch) {
            this.entityManager.Draw(spriteBatch);
        }
        public bool HandleInput(InputState input) {
            return this.entityManager.HandleInput(input);
        }

        private Entity entity;
        private int fadeTime;
        private EntityManager entityManager = new EntityManager();
        private FontType font;
    }

}
