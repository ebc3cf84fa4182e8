using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using _Core;

namespace _Game
{
    /// <summary>
    /// The adventure screen. Each room is a method of this class that sets the background, the
    /// text and the choices; a choice clears the room and runs the handler that builds the next
    /// one. The actions recorded and the last room entered are what a save keeps.
    /// </summary>
    internal partial class HalloweenScreamGameScreen : GameScreen
    {
        public List<Action> actions = new List<Action>();
        public string savegameLocation = string.Empty;
        public bool isAVampire = false;
        public bool exitGame = false;

        private Texture2D catacombsTexture;
        private Texture2D catacombsDeadEndTexture;
        private string successSound = "success";

        private SpriteSheet spriteSheet;
        private EntityManager entityManagerBackground = new EntityManager();
        private EntityManager entityManagerText = new EntityManager();
        private EntityManager entityManagerChoices = new EntityManager();
        private EntityManager entityManagerUI = new EntityManager();

        public HalloweenScreamGameScreen()
            : this("Catacomb57", new List<Action>(), false)
        {
        }

        /// <summary>
        /// location names the room method to start in, as UpdateBackground recorded it when the
        /// game was saved.
        /// </summary>
        public HalloweenScreamGameScreen(string location, List<Action> _actions, bool isVampire)
        {
            actions = _actions;
            isAVampire = isVampire;

            spriteSheet = (GameBase.ptr.Database.Get(SpriteSheetDB.key) as SpriteSheetDB).Get("default");
            catacombsTexture = GameBase.ptr.TextureManager.Get("textures/backgrounds/catacombs_skulls");
            catacombsDeadEndTexture = GameBase.ptr.TextureManager.Get("textures/backgrounds/catacombs_skulls_2");

            // The popups draw their Back buttons over these two, with the same buttons and keys.
            Buttons button = Buttons.LeftShoulder;
            Entity e = EntityFactory.CreateUIButton("Inventory", spriteSheet, UIHelper.ButtonToTextureName(button), new Vector2(Resolution.SafeAreaXOffset, Resolution.SafeAreaYOffset + 30),
                "       Inventory", button, Keys.I, OnInventory, true, Color.White, FontType.McaMedium, new Vector2(0, -3));
            e.UiState = UiState.Highlighted;
            entityManagerUI.Add(e);

            button = Buttons.RightShoulder;
            e = EntityFactory.CreateUIButton("Map", spriteSheet, UIHelper.ButtonToTextureName(button), new Vector2(Resolution.Width - 300, Resolution.SafeAreaYOffset + 30),
                "       Map", button, Keys.M, OnMap, true, Color.White, FontType.Tahoma, new Vector2(0, -3));
            e.UiState = UiState.Highlighted;
            entityManagerUI.Add(e);

            System.EventHandler room = (System.EventHandler)System.Delegate.CreateDelegate(typeof(System.EventHandler), this, location);
            room(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Only a room calls this, so the calling method's name is the room recorded as the place
        /// to resume; follow-ups that keep the background leave it unchanged.
        /// </summary>
        private void UpdateBackground(Texture2D texture, [System.Runtime.CompilerServices.CallerMemberName] string room = "")
        {
            savegameLocation = room;
            entityManagerBackground.Clear();
            entityManagerBackground.Add(EntityFactory.CreateSprite("background", texture));
        }

        private void AddText(string text)
        {
            Entity e = EntityFactory.CreateText("text", FontType.McaMedium, new Vector2(Resolution.SafeAreaXOffset + 50, Resolution.SafeAreaYOffset + 100),
                StringHelper.Wrap(text, 70), Color.White);
            entityManagerText.Add(e);
        }

        private void AddChoice(string text, Buttons button, System.EventHandler handler)
        {
            AddChoice(text, button, handler, string.Empty);
        }

        /// <summary>
        /// Choices stack 50 pixels apart in the order added. The key with the button's letter
        /// answers too, as X, B, A and Y share their names with the keys.
        /// </summary>
        private void AddChoice(string text, Buttons button, System.EventHandler handler, string sound)
        {
            Keys key = (Keys)System.Enum.Parse(typeof(Keys), button.ToString());
            Vector2 position = new Vector2(Resolution.SafeAreaXOffset + 50, Resolution.Height - Resolution.SafeAreaYOffset - 250 + entityManagerChoices.Count * 50);

            System.EventHandler choose = delegate(object sender, System.EventArgs args)
            {
                if (sound != string.Empty)
                {
                    GameBase.ptr.AudioManager.PlaySound(sound);
                }
                entityManagerText.Clear();
                entityManagerChoices.Clear();
                handler(sender, args);
            };

            Entity e = EntityFactory.CreateUIButton("choice", spriteSheet, UIHelper.ButtonToTextureName(button), position, "       " + text,
                button, key, choose, false, Color.White, FontType.McaMedium, new Vector2(0, -3));
            e.UiState = UiState.Highlighted;
            entityManagerChoices.Add(e);
        }

        private void AddAction(Action action)
        {
            if (!actions.Contains(action))
            {
                actions.Add(action);
            }
        }

        private void OnInventory(object sender, System.EventArgs args)
        {
            GameBase.ptr.AddScreen(new HalloweenScreamGameScreenInventory(actions));
        }

        private void OnMap(object sender, System.EventArgs args)
        {
            GameBase.ptr.AddScreen(new HalloweenScreamMainMenuScreenMap(savegameLocation));
        }

        /// <summary>
        /// The pause menu's "Exit to main menu" sets exitGame; the screen leaves here, and the main
        /// menu beneath rebuilds its menu as it is entered again.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            entityManagerBackground.Update(gameTime);
            entityManagerText.Update(gameTime);
            entityManagerChoices.Update(gameTime);
            entityManagerUI.Update(gameTime);

            if (exitGame)
            {
                GameBase.ptr.RemoveScreen(this);
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

            entityManagerBackground.Draw(spriteBatch);
            entityManagerText.Draw(spriteBatch);
            entityManagerChoices.Draw(spriteBatch);
            entityManagerUI.Draw(spriteBatch);
        }

        /// <summary>
        /// Start or Back opens the pause menu; the inventory and map buttons and the room's choices
        /// answer their own buttons.
        /// </summary>
        public override bool HandleInput(InputState input)
        {
            if (input.IsNewButtonPress(Buttons.Start) || input.IsNewButtonPress(Buttons.Back))
            {
                GameBase.ptr.AddScreen(new HalloweenScreamMainMenuScreenOptions(this, savegameLocation));
                return true;
            }
            if (entityManagerUI.HandleInput(input))
            {
                return true;
            }
            return entityManagerChoices.HandleInput(input);
        }
    }
}
