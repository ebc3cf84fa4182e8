/*
 * Full-screen story text screen. It draws a black underlay, an optional background that fades in
 * over it, and the text wrapped at width 70, which rises from y 500 while fading in. It plays a
 * piano chord on construction. After more than 1000 ms of updates a Continue button appears, and
 * choosing it removes the screen.
 */
using _Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace _Game
{
    internal class HalloweenScreamScrollingTextScreen : GameScreen
    {
        /// <summary>
        /// Milliseconds of updates before the Continue button is created.
        /// </summary>
        private int canClickThroughTime = 1000;
        /// <summary>
        /// Sum of whole milliseconds from each Update; it stops growing once the button exists.
        /// </summary>
        private int elapsedTime;
        private bool createdClickThroughIcon;
        private SpriteSheet spriteSheet;

        EntityManager entityManagerUnderlayBackground = new EntityManager();
        private EntityManager entityManager = new EntityManager();

        public HalloweenScreamScrollingTextScreen(string text, string backgroundName)
            : this(text, backgroundName, 0)
        {
        }

        /// <summary>
        /// fadeBackgroundTime goes only to the background's FadeIn; the two-argument constructor
        /// passes 0.
        /// </summary>
        public HalloweenScreamScrollingTextScreen(string text, string backgroundName, int fadeBackgroundTime)
        {
            // Full-screen black sprite drawn before everything else, so a fading background rises
            // from black.
            Texture2D texture = TextureHelper.CreateTexture(GameBase.ptr.GraphicsDevice, Resolution.Width, Resolution.Height, Color.Black);
            entityManagerUnderlayBackground.Add(EntityFactory.CreateSprite("background", texture));

            GameBase.ptr.Resolution.SetBackgroundColor(Color.Black);
            spriteSheet = (GameBase.ptr.Database.Get(SpriteSheetDB.key) as SpriteSheetDB).Get("default");

            FontType font = FontType.Tahoma;
            Color color = Color.White;



            // An empty name gives no background sprite, leaving only the black underlay.
            if (backgroundName != string.Empty)
            {
                Entity e = EntityFactory.CreateSprite("background", GameBase.ptr.TextureManager.Get(backgroundName));
                e.FadeIn(fadeBackgroundTime);
                entityManager.Add(e);
            }

            string wrap = StringHelper.Wrap(text, 70);

            Vector2 pos = new Vector2(200, 500);
            Entity introText = EntityFactory.CreateText("Intro", font, pos, wrap, color);
            introText.FadeIn(9000);
			// The text starts at (200, 500) and moves up to SafeAreaYOffset + 100 while its 9000
			// fade runs.
			introText.MoveToTrivial(20, Temp.Vector2(pos.X, Resolution.SafeAreaYOffset + 100));
            entityManager.Add(introText);

            string sound = string.Empty;
            if (backgroundName == "textures/backgrounds/graveyard")
            {
                sound = "piano_chord_c_major_2";
            }
            else
            {
                sound = "piano_chord_c_major_2";
            }
            if (sound != string.Empty)
            {
                // Played once, when the screen is constructed.
                GameBase.ptr.AudioManager.PlaySound(sound);
            }
        }

        public override void LoadContent()
        {
            base.LoadContent();
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            entityManager.Update(gameTime);

            // The check and the accumulation run only until the button is created. For example, at
            // about 16 ms per frame it appears on roughly the 63rd update.
            if (!createdClickThroughIcon)
            {
                elapsedTime += (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (elapsedTime > canClickThroughTime)
                {
                    createdClickThroughIcon = true;
                    Entity e = EntityFactory.CreateUIButton("start", spriteSheet, UIHelper.ButtonToTextureName(Microsoft.Xna.Framework.Input.Buttons.A),
                        Temp.Vector2((Resolution.WidthHalf + 300), Resolution.Height - Resolution.SafeAreaYOffset - 70), "       Continue",
                        Microsoft.Xna.Framework.Input.Buttons.A, Microsoft.Xna.Framework.Input.Keys.A, OnStartGame, false, Color.White, FontType.Tahoma);
                    e.UiState = UiState.Highlighted;
                    e.FadeIn(250);
                    entityManager.Add(e);
                }
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            entityManagerUnderlayBackground.Draw(spriteBatch);
            entityManager.Draw(spriteBatch);
        }

        /// <summary>
        /// The only shown way out of this screen.
        /// </summary>
        public void OnStartGame(System.Object obj, System.EventArgs args)
        {
            // turn off screen
            GameBase.ptr.RemoveScreen(this);
        }

        /// <summary>
        /// The base screen gets input first, then the entities, which include the Continue button
        /// once created.
        /// </summary>
        public override bool HandleInput(InputState input)
        {
            if (base.HandleInput(input))
            {
                return true;
            }
            if (entityManager.HandleInput(input))
            {
                return true;
            }
            return false;
        }

        public override bool IsPopup()
        {
            return false;
        }

        public override ScreenType Type()
        {
            return ScreenType.McaIntro;
        }
    }
}
