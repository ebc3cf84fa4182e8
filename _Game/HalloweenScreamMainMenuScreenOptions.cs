/*
 * Pause menu shown as a popup over a running HalloweenScreamGameScreen. It dims the screen and
 * builds a UIMenu whose entries depend on trial status, purchase eligibility and storage state.
 * Update, Draw and input are forwarded to the menu and its EntityManager. Saving copies the game's
 * actions, location and vampire flag into a HalloweenScreamStorage and writes it to the game's
 * storage container. Exiting removes this screen and then sets the game's exitGame flag.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using _Core;

namespace _Game
{
    class HalloweenScreamMainMenuScreenOptions : GameScreen
    {
        private EntityManager entityManager = new EntityManager();
        private UIMenu menu;
        private HalloweenScreamGameScreen game;
        /// <summary>
        /// Stays null until the first save; once it is set, further Save selections on this menu
        /// instance do nothing.
        /// </summary>
        private HalloweenScreamStorage storage = null;
        private FontType font = FontType.McaMedium;
    
        public HalloweenScreamMainMenuScreenOptions(HalloweenScreamGameScreen _game, string name)
        {
            game = _game;

            Texture2D black_texture = TextureHelper.CreateTexture(GameBase.ptr.GraphicsDevice, Resolution.Width, Resolution.Height, Color.Black * 0.8f);

            Entity background = EntityFactory.CreateSprite("background_overlay", black_texture);
            background.FadeIn(250);
            entityManager.Add(background);

            InitMenu();
        }

        private void InitMenu()
        {
            GameBase.ptr.Resolution.SetBackgroundColor(Color.Black);
            menu = new UIMenu(true, StringJustified.Centre, Temp.Vector2(Resolution.WidthHalf, Resolution.SafeAreaYOffset + 270));

            Texture2D texture_menu_bar = GameBase.ptr.TextureManager.Get("textures/ui/menu_bar");

            // add the menu entries
            menu.Add("Resume game", ResumeMenuEntrySelected, texture_menu_bar, font);

            // Purchase appears only when the active player can buy the game.
            if (Purchase.CanPlayerBuyGame(GameBase.ptr.InputState.ActivePlayerIndex()) == true)
            {
                menu.Add("Purchase", PurchaseMenuEntrySelected, texture_menu_bar, font);
            }

            // Save is offered only outside trial mode, when storage can save, and when the game
            // has a non-empty savegameLocation; otherwise the menu holds Resume, an optional
            // Purchase and Exit.
            if (Purchase.IsTrialMode() == false)
            {
                if (GameBase.ptr.Storage.CanSave())
                {
                    if (game.savegameLocation != string.Empty)
                    {
                        menu.Add("Save game", SaveGameMenuEntrySelected, texture_menu_bar, font);
                    }
                }
            }

            menu.Add("Exit to main menu", ExitMenuEntrySelected, texture_menu_bar, font);

            menu.Initialise();
        }

        public override void LoadContent()
        {
            base.LoadContent();
        }

        private void SaveGameMenuEntrySelected(object sender, EventArgs e)
        {
            if (storage == null)
            {
                storage = new HalloweenScreamStorage();
                storage.savegameLocation = game.savegameLocation;
                storage.actions = game.actions;
                // The bool is stored as 1 or 0 because HalloweenScreamStorage keeps isVampire as
                // an int line in the save file.
                storage.isVampire = game.isAVampire == true ? 1 : 0;

                // Writes to the container named by storageContainerName, "HalloweenScream" for
                // this game, and then shows a "Game saved" label.
                GameBase.ptr.Storage.Write(storage, GameBase.ptr.storageContainerName());

                Entity savedText = EntityFactory.CreateText("Credits", FontType.McaMedium, Temp.Vector2(Resolution.WidthHalf, Resolution.SafeAreaYOffset + 50),
                      "Game saved", Color.White, StringJustified.Centre);

                entityManager.Add(savedText);
            }
        }

        private void ResumeMenuEntrySelected(object sender, EventArgs e)
        {
            GameBase.ptr.RemoveScreen(this);
        }

        private void PurchaseMenuEntrySelected(object sender, EventArgs e)
        {
            Purchase.ShowPurchaseScreen(GameBase.ptr.InputState.ActivePlayerIndex());
            GameBase.ptr.RemoveScreen(this);
        }

        private void ExitMenuEntrySelected(object sender, EventArgs e)
        {
            GameBase.ptr.RemoveScreen(this);
            // The popup is removed first, then the game screen is flagged to exit.
            game.exitGame = true;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            entityManager.Update(gameTime);
            menu.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

            entityManager.Draw(spriteBatch);
            menu.Draw(spriteBatch);
        }

        public override bool HandleInput(InputState input)
        {
            // If the base screen consumed the input nothing else runs; otherwise B or Back closes
            // the menu, and the menu still receives the input.
            if (base.HandleInput(input) == true) return true;

            if (input.IsNewButtonPress(Buttons.B) == true || input.IsNewButtonPress(Buttons.Back) == true)
            {
                GameBase.ptr.RemoveScreen(this);
            }

            return menu.HandleInput(input);
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public override void OnEnter()
        {
            GameBase.ptr.Resolution.SetBackgroundColor(Color.Black);
            base.OnEnter();
        }

        public override ScreenType Type()
        {
            return ScreenType.Options;
        }

        public override bool IsPopup()
        {
            return true;
        }
    }
}
