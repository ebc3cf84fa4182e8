/*
 * Abstract base for screens, giving every update, input, drawing and lifecycle hook a no-op
 * default. By default a screen handles no input, lets game time update, is not a popup and reports
 * ScreenType.Unknown.
 */
namespace _Core {

    public abstract class GameScreen : IUpdateable, iDrawableSpriteBatch, iInputHandler {
        public GameScreen() {
        }

        public virtual void LoadContent() {
        }
        public virtual void UnloadContent() {
        }
        public virtual void Update(Microsoft.Xna.Framework.GameTime gameTime) {
        }
        public virtual bool HandleInput(InputState input) {
            return false;
        }
        public virtual void OnEnter() {
        }
        public virtual void OnExit() {
        }
        public virtual void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch) {
        }
        public virtual bool UpdateGameTime() {
            return true;
        }
        public virtual bool IsPopup() {
            return false;
        }
        public virtual ScreenType Type() {
            return ScreenType.Unknown;
        }
    }

}
