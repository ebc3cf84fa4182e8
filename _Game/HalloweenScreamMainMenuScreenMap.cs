/*
 * Popup screen that shows a named map over the current screen. An 85%-black full-screen overlay
 * dims the screen beneath, and the map slides from 50 px left of centre to the centre while fading
 * in. The Back button (RightShoulder or M) closes the screen, and so does a new press of A or B.
 */
using _Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

namespace _Game
{
    internal class HalloweenScreamMainMenuScreenMap : GameScreen
    {
        private EntityManager entityManager = new EntityManager();

        public HalloweenScreamMainMenuScreenMap(string name)
        {
            // Full-screen texture at 85% black.
            Texture2D texture2D = TextureHelper.CreateTexture(GameBase.ptr.GraphicsDevice, Resolution.Width, Resolution.Height, Color.Black * 0.85f);
            Entity overlay = EntityFactory.CreateSprite("background_overlay", texture2D);
            overlay.FadeIn(250);
            entityManager.Add(overlay);

            Vector2 position = Resolution.Centre();
            position.X -= 50;

            texture2D = GameBase.ptr.TextureManager.Get("textures/maps/" + name);
            // Half the texture size, using integer division, is passed as the offset, so a 801×600
            // map gets (400, 300) and its middle lands on the given position.
            Vector2 offset = new Vector2(texture2D.Width / 2, texture2D.Height / 2);
            Entity map = EntityFactory.CreateSprite("map", texture2D, position, offset);
            map.FadeIn(150);
            map.MoveToTrivial(500, Resolution.Centre());
            entityManager.Add(map);

            SpriteSheet spriteSheet = (GameBase.ptr.Database.Get(SpriteSheetDB.key) as SpriteSheetDB).Get("default");
            Buttons button = Buttons.RightShoulder;
            Keys key = Keys.M;
            Vector2 buttonPosition = new Vector2(Resolution.Width - 300, Resolution.SafeAreaYOffset + 30);
            Entity e = EntityFactory.CreateUIButton("Map", spriteSheet, UIHelper.ButtonToTextureName(button), buttonPosition, "       Back"
                , button, key, BackToGame, true, Color.White, FontType.Tahoma, Temp.Vector2(0, -3));
            e.UiState = UiState.Highlighted;
            e.FadeIn(100);
            entityManager.Add(e);
            
        }

        public override void LoadContent()
        {
            base.LoadContent();
        }

        void BackToGame(System.Object obj, System.EventArgs e)
        {
            GameBase.ptr.RemoveScreen(this);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            entityManager.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            entityManager.Draw(spriteBatch);
        }

        public override bool HandleInput(InputState input)
        {
            // A or B removes the screen, but input is still passed to the entities, and their
            // result is what this method returns.
            if (input.IsNewButtonPress(Buttons.B) || input.IsNewButtonPress(Buttons.A))
            {
                GameBase.ptr.RemoveScreen(this);
            }
            return entityManager.HandleInput(input);
        }

        public override ScreenType Type()
        {
            return ScreenType.Map;
        }

        public override bool IsPopup()
        {
            return true;
        }
    }
}
