/*
 * Main menu screen. It first shows box art and a Start prompt; pressing Start on a pad makes that
 * pad the active player and builds the menu. Which menu entries appear depends on purchase or
 * trial state and on whether a save file exists. Credits replace the menu entries with a text
 * entity that the Ok button pages through before rebuilding the menu. Loading a save is polled
 * each Update through a storage object, and Draw interrupts the caller's sprite batch to draw a
 * refracted background with its own batch.
 */
using _Core;
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace _Game
{
    internal class HalloweenScreamMainMenuScreen : GameScreen
    {
        /// <summary>
        /// Duration passed to FadeIn for the box art and for every menu entry.
        /// </summary>
        const int backgroundFadeTime = 1000;
        /// <summary>
        /// The Start prompt sits at WidthHalf + 100 and the menu at WidthHalf + 180, both derived
        /// from this offset.
        /// </summary>
        const int widthOffset = 200;

        /// <summary>
        /// Stays null until InitMenu runs, which first happens when Start is pressed, so Update,
        /// Draw and HandleInput all check for null.
        /// </summary>
        private UIMenu menu;
        private FontType font = FontType.Tahoma;
        private EntityManager entityManager = new EntityManager();
        private EntityManager entityManagerCredits = new EntityManager();
        /// <summary>
        /// Holds the Start prompt; a non-empty manager means the screen is still waiting for Start,
        /// which HandleInput and OnEnter test through Count.
        /// </summary>
        private EntityManager entityManagerStart = new EntityManager();
        private SpriteSheet spriteSheet;
        string background = "textures/backgrounds/graveyard";
        private EntityManager entityManagerBackground = new EntityManager();
        private HalloweenScreamStorage storage;
        /// <summary>
        /// Set by InitMenu when an enabled Purchase entry was shown; UpdatePurchase watches it to
        /// rebuild the menu once buying is no longer possible.
        /// </summary>
        private bool canPurchase;
        /// <summary>
        /// Set by InitMenu when a disabled Purchase entry was shown; UpdatePurchase rebuilds the
        /// menu if buying later becomes possible.
        /// </summary>
        private bool isInTrialCannotPurchase;
        /// <summary>
        /// Draw gets no GameTime, so the last time passed to Update is kept here for the refraction
        /// animation.
        /// </summary>
        GameTime _gameTime = new GameTime();
        /// <summary>
        /// Counts Ok presses on the credits page; OnBack uses it to pick the next page.
        /// </summary>
        int creditsTextDisplayCount = 0;
        Effect refractionEffect;
        Texture2D waterfallTexture;
        Texture2D backgroundTexture;

        public HalloweenScreamMainMenuScreen()
        {
            spriteSheet = (GameBase.ptr.Database.Get(SpriteSheetDB.key) as SpriteSheetDB).Get("default");
            GameBase.ptr.Resolution.SetBackgroundColor(Color.Black);

            Vector2 pos = new Vector2(Resolution.SafeAreaXOffset, Resolution.SafeAreaYOffset);

            Entity background = EntityFactory.CreateSprite("menu", GameBase.ptr.TextureManager.Get("textures/box_art/HalloweenScream"), pos, Vector2.Zero);
            background.FadeIn(backgroundFadeTime);
            entityManager.Add(background);

            // The Start button sits left of its label, which is placed 35 px to the right and 4 px
            // higher.
            pos = Temp.Vector2(Resolution.WidthHalf + widthOffset / 2f, Resolution.SafeAreaYOffset + 270);

            Entity button = EntityFactory.CreateSprite("ui_start", spriteSheet, UIHelper.ButtonToTextureName(Buttons.Start), pos, 0f);
            button.FadeIn(250);
            entityManagerStart.Add(button);
            Entity textStart = EntityFactory.CreateText("text", FontType.Tahoma, new Vector2(pos.X + 35, pos.Y - 4), "Start", Color.White);
            entityManagerStart.Add(textStart);
        }

        /// <summary>
        /// Builds a fresh menu: New game first, then at most one of an enabled Purchase, a disabled
        /// Purchase or Continue game, in that order of precedence, then Credits and Exit. A trial
        /// player who cannot buy therefore never sees Continue game, even with a save present.
        /// </summary>
        void InitMenu()
        {
            menu = new UIMenu(true, StringJustified.Centre, Temp.Vector2((Resolution.WidthHalf + widthOffset) - 20, Resolution.SafeAreaYOffset + 250));

            Texture2D texture = GameBase.ptr.TextureManager.Get("textures/ui/menu_bar");

            // The entry order set by these calls is New game, the optional entry, Credits, Exit.
            menu.Add("New game", newPlayMenuEntrySelected, texture, font, backgroundFadeTime);
            
            if (Purchase.CanPlayerBuyGame(GameBase.ptr.InputState.ActivePlayerIndex()))
            {
                canPurchase = true;
                menu.Add("Purchase", PurchaseMenuEntrySelected, texture, font, backgroundFadeTime);
            }
            else if (Purchase.IsTrialMode())
            {
                isInTrialCannotPurchase = true;
                Entity e = menu.Add("Purchase", PurchaseMenuEntrySelected, texture, font, backgroundFadeTime);
                e.UiState = UiState.Disabled;
            }
            else if (GameBase.ptr.Storage.CanSave() && GameBase.ptr.Storage.FileExists(GameBase.ptr.storageContainerName()))
            {
                menu.Add("Continue game", LoadGameMenuEntrySelected, texture, font, backgroundFadeTime);
            }
            
            menu.Add("Credits", CreditsMenuEntrySelected, texture, font, backgroundFadeTime);
            menu.Add("Exit", ExitMenuEntrySelected, texture, font, backgroundFadeTime);
            // Called after every entry is added, so it sees the full list.
            menu.Initialise();
        }

        /// <summary>
        /// Clears the menu entries without nulling the menu, then adds the credits text first and
        /// the Ok button second. OnBack relies on the text being at index 0.
        /// </summary>
        void InitCredits()
        {
            menu.Clear();
            Color color = Color.White;
            FontType font = FontType.Tahoma;
            Entity e;

            e = EntityFactory.CreateText("Credits", font, Temp.Vector2(530, 250),
                "(c) MelveDor 2012\n" +
                "Coding : Sam Porter\n" +
                "Box Art : Rina Vale (rinavale.example)\n" +
                "EasyStorage by Tom Ashby\n" +
                "Music : Leo Marsh (incompetech.com)\n" +
                "Audio FX : freesfx.co.uk\n" +
                "Font : Designosaur (archystudio.com)\n" +
                "XNA Button Pack : Owen Hale (owenhale.example)", color);
            e.FadeIn(150);
            // The text fades in while sliding from x 530 to x 600.
            e.MoveToTrivial(660, Temp.Vector2(600, 250));
            entityManagerCredits.Add(e);
            // Restarting at 0 lets the credits pages be shown again each time Credits is chosen.
            creditsTextDisplayCount = 0;

            e = EntityFactory.CreateUIButton("ui_back", spriteSheet, UIHelper.ButtonToTextureName(Buttons.A),
                Temp.Vector2(800, Resolution.Height - Resolution.SafeAreaYOffset - 100), "       Ok",
                Buttons.A, Keys.A, OnBack, false, color, font);
            e.UiState = UiState.Highlighted;
            entityManagerCredits.Add(e);
        }

        /// <summary>
        /// Pages through the credits with the Ok button. Count 0 shows the first promotional text,
        /// count 1 the second, and any later value clears the credits and rebuilds the menu. The
        /// counter still increments afterwards, so after the rebuild it reads 3 until InitCredits
        /// resets it.
        /// </summary>
        public void OnBack(Object sender, System.EventArgs args)
        {
            switch (creditsTextDisplayCount)
            {
                case 0:
                    entityManagerCredits[0].SetText(
                        "Halloween Scream 2\n\n" +
                        "- An adventure set in the golden age of piracy\n" +
                        "- Battle against man, beast and warship\n" +
                        "- Interact with weird and wonderful characters\n" +
                        "- Many locations to explore as you sail the ocean\n" +
                        "- Branching story paths\n" +
                        "- Turn based battles\n" +
                        "- Programmer art!");
                    break;
                case 1:
                    entityManagerCredits[0].SetText(
                        "Pirates! Quest for Booty\n\n" +
                        "- An adventure set in the golden age of piracy\n" +
                        "- Battle against man, beast and warship\n" +
                        "- Interact with weird and wonderful characters\n" +
                        "- Many locations to explore as you sail the ocean\n" +
                        "- Branching story paths\n" +
                        "- Turn based battles\n" +
                        "- Programmer art!");
                    break;
                default:
                    entityManagerCredits.Clear();
                    // InitMenu creates a new UIMenu, replacing the one whose entries InitCredits
                    // cleared.
                    InitMenu();
                    break;
            }
            creditsTextDisplayCount++;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // The refraction effect, its waterfall displacement texture and the graveyard
            // background are used only by DrawRefractBackground.
            refractionEffect = GameBase.ptr.Content.Load<Effect>("fx/refraction");
            waterfallTexture = GameBase.ptr.Content.Load<Texture2D>("textures/ui/waterfall");
            backgroundTexture = GameBase.ptr.Content.Load<Texture2D>(background);
        }

        /// <summary>
        /// Adds the game screen and then three intro screens, in the order introText, introText2,
        /// introText1. Only the last one passes a background fade time of 100; the others use 0
        /// through the two-argument constructor.
        /// </summary>
        void newPlayMenuEntrySelected(object sender, System.EventArgs e)
        {
            GameBase.ptr.AddScreen(new HalloweenScreamGameScreen());
            string introText = "The mysterious woman whispers to you, a hoarse terror in her voice \"Don't go in there ... whatever you do, if you value your life, turn around and go back!\" She glances behind her, looking at the large, dark house, turns again to you, her body trembling, and as quickly as she appeared, she gallops off into the darkness.\n\nWho was this woman? She was certainly beautiful. What did she mean? Why was she so terrified?  Dread pulses throughout your veins. You look at your phone; no signal. You look around; nothing but thick woodland. You are quite alone. Yet something compels you ... the woman, the inheritance, the mysterious aunt from your forgotten childhood.\n\nSummoning up every bit of courage you have you walk towards the entrance of Highmoor house ...";
            GameBase.ptr.AddScreen(new HalloweenScreamScrollingTextScreen(introText, "textures/backgrounds/house2"));

            string introText2 = "October 31st\n\nIt's early evening as you arrive. It is stormy, with thick dark clouds and heavy rain. As you approach the apprehension tenses through you, alone in a strange, gloomy and desolated place, but the inheritance forces you to continue onward. It's only one night after all.\n\nSuddenly you hear a noise in the darkness ... a woman on horseback gallops towards you, nearly knocking you down. She slows as she approaches, her long red hair shimmering in the dark, tempestuous night ...";
            GameBase.ptr.AddScreen(new HalloweenScreamScrollingTextScreen(introText2, "textures/backgrounds/house2"));

            string introText1 = "October 20th\n\nYou receive a letter from a firm of lawyers. It appears that you are the beneficiary of a large inheritance from a distant aunt, the younger sister of your dead mother. You never saw her as a child and she was only mentioned in hushed tones ... a mysterious and obscure figure. A single photograph on your mother's mantlepiece of a beautiful woman with jet black hair is all you can recall of your aunt. It is a large estate, a spacious, Gothic manor house surrounded by thick woodland in a sleepy, isolated part of the country. However there is a clause to the will. You must travel alone, by train, to the estate on the night of October 31st and at midnight you will receive your inheritance ...";
            GameBase.ptr.AddScreen(new HalloweenScreamScrollingTextScreen(introText1, "textures/backgrounds/house2", 100));
        }

        void PurchaseMenuEntrySelected(object sender, System.EventArgs e)
        {
            Purchase.ShowPurchaseScreen(GameBase.ptr.InputState.ActivePlayerIndex());
        }

        /// <summary>
        /// Starts a read only if none is pending, so selecting Continue again during a read does
        /// nothing. UpdateStorage picks up the result.
        /// </summary>
        void LoadGameMenuEntrySelected(object sender, System.EventArgs e)
        {
            if (storage == null)
            {
                storage = new HalloweenScreamStorage();
                GameBase.ptr.Storage.Read(storage, GameBase.ptr.storageContainerName());
            }
        }

        void CreditsMenuEntrySelected(object sender, System.EventArgs e)
        {
            InitCredits();
        }

        void ExitMenuEntrySelected(object sender, System.EventArgs e)
        {
            GameBase.ptr.Exit();
        }

        void UpdateMusic()
        {
            // Checked every frame, so music restarts whenever nothing is playing.
            if (GameBase.ptr.AudioManager.CurrentMusic == string.Empty)
            {
                GameBase.ptr.AudioManager.PlayMusic("classic horror 3");
            }
        }

        void UpdateStorage()
        {
            // Once the read reports done, the game screen opens at the saved location with the
            // saved actions. The stored int isVampire counts as true only when it equals 1.
            // Nulling storage lets a later Continue start a new read.
            if (storage != null && storage.done)
            {
                GameBase.ptr.AddScreen(new HalloweenScreamGameScreen(storage.savegameLocation, storage.actions, (storage.isVampire == 1)));
                storage = null;
            }
        }

        /// <summary>
        /// Rebuilds the menu when purchase ability changes while the menu is shown. For example,
        /// after a purchase the Purchase entry is dropped, and a trial player who becomes able to
        /// buy gets an enabled Purchase entry.
        /// </summary>
        void UpdatePurchase()
        {
            // purchase
            if (canPurchase)
            {
                if (!Purchase.CanPlayerBuyGame(GameBase.ptr.InputState.ActivePlayerIndex()))
                {
                    canPurchase = false;
                    // Clearing before dropping the reference removes the old entries before
                    // InitMenu creates a new menu.
                    menu.Clear();
                    menu = null;
                    InitMenu();
                }
            }
            if (isInTrialCannotPurchase)
            {
                if (Purchase.CanPlayerBuyGame(GameBase.ptr.InputState.ActivePlayerIndex()))
                {
                    isInTrialCannotPurchase = false;
                    menu.Clear();
                    menu = null;
                    InitMenu();
                }
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            
            entityManagerBackground.Update(gameTime);

            if (menu != null)
            {
                menu.Update(gameTime);
            }

            entityManager.Update(gameTime);
            entityManagerCredits.Update(gameTime);
            entityManagerStart.Update(gameTime);

            UpdateMusic();
            UpdateStorage();
            UpdatePurchase();
            // Kept for the next Draw.
            _gameTime = gameTime;
        }

        /// <summary>
        /// Ends the spriteBatch passed in, so the caller must have begun it. The refracted
        /// background is then drawn with its own batch, and the caller's batch is reopened with the
        /// resolution transform. Menu, box art, credits and Start prompt draw after it, on top.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

            entityManagerBackground.Draw(spriteBatch);
            spriteBatch.End();
            DrawRefractBackground(_gameTime);
            
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp, DepthStencilState.Default, RasterizerState.CullNone,null, GameBase.ptr.Resolution.getTransformationMatrix());

            if (menu != null)
            {
                menu.Draw(spriteBatch);
            }
            entityManager.Draw(spriteBatch);
            entityManagerCredits.Draw(spriteBatch);
            entityManagerStart.Draw(spriteBatch);
        }

        /// <summary>
        /// Returns a point on the unit circle at an angle of seconds × speed radians. With speed
        /// 0.01 at 100 s, the angle is 1 rad, giving about (0.540, 0.841); one full turn takes 2π /
        /// 0.01 ≈ 628 s.
        /// </summary>
        static Vector2 MoveInCircle(GameTime gameTime, float speed)
        {
            double time = gameTime.TotalGameTime.TotalSeconds * speed;
            float x = (float)Math.Cos(time);
            float y = (float)Math.Sin(time);
            
            return new Vector2(x, y);
        }

        private void DrawRefractBackground(GameTime gameTime)
        {
            // Updated every frame, so the displacement drifts slowly around a circle.
            refractionEffect.Parameters["DisplacementScroll"].SetValue(MoveInCircle(gameTime, 0.01f));

            // SpriteBatch binds the drawn texture to slot 0, so the displacement texture goes in
            // slot 1 for the effect to sample.
            GameBase.ptr.GraphicsDevice.Textures[1] = waterfallTexture;

            // A new SpriteBatch is created on every frame this is drawn, and disposed after it.
            using SpriteBatch sb = new SpriteBatch(GameBase.ptr.GraphicsDevice);

            sb.Begin(SpriteSortMode.Deferred, null, null, null, null, refractionEffect);
            // Crops a 32 px margin from every side before stretching to the viewport. A 1024×768
            // background gives the source (32, 32, 960, 704).
            Rectangle sourceRectangle = new Rectangle(32, 32, backgroundTexture.Width - 64, backgroundTexture.Height - 64);
            sb.Draw(backgroundTexture, GameBase.ptr.GraphicsDevice.Viewport.Bounds, sourceRectangle, Color.White);
            sb.End();
        }

        /// <summary>
        /// While the Start prompt is shown, only Start is handled, from any pad, and the pad that
        /// pressed it becomes the active player whose purchase rights InitMenu checks. After that,
        /// input goes to the base screen, then the credits Ok button, then the menu.
        /// </summary>
        public override bool HandleInput(InputState input)
        {
            if (entityManagerStart.Count > 0)
            {
                PlayerIndex playerIndex;
                if (input.IsNewButtonPress(Buttons.Start, null, out playerIndex))
                {
                    input.SetActivePlayerIndex(playerIndex);
                    entityManagerStart.Clear();
                    InitMenu();
                    return true;
                }
                return false;
            }
            if (base.HandleInput(input))
            {
                return true;
            }
            if (entityManagerCredits.HandleInput(input))
            {
                return true;
            }
            if (menu == null)
            {
                return false;
            }
            return menu.HandleInput(input);
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        /// <summary>
        /// Turns off bloom and sets a white background, after the constructor set black. Unless the
        /// Start prompt is still waiting, the menu is rebuilt so its entries reflect the current
        /// save and purchase state. _gameTime restarts at zero until the next Update.
        /// </summary>
        public override void OnEnter()
        {
            base.OnEnter();
            GameBase.ptr.BloomManager.Active = false;
            GameBase.ptr.Resolution.SetBackgroundColor(Color.White);

            // fade in main menu
            if (entityManagerStart.Count == 0) // not showing the start menu item again
            {
                if (menu != null)
                {
                    menu.Clear();
                }
                menu = null;
                InitMenu();
            }

            _gameTime = new GameTime();
        }

        public override ScreenType Type()
        {
            return ScreenType.MainMenu;
        }
    }
}
