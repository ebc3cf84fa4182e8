/*
 * Shows a popup listing what the player carries, built once from the list of recorded Action
 * values passed to the constructor. The constructor creates a dimmed full-screen overlay, a text
 * entity whose string comes from GetInventoryText, and a Back button. All three belong to one
 * EntityManager, which Update, Draw and HandleInput forward to. The list is read only at
 * construction, so actions recorded while the screen is open do not change the text. The screen
 * closes by removing itself from GameBase.ptr, either through the button callback or on a B or A
 * press.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using _Core;

namespace _Game
{
    class HalloweenScreamGameScreenInventory : GameScreen
    {
        private EntityManager entityManager = new EntityManager();
    
        public HalloweenScreamGameScreenInventory(List<Action> actions)
        {
            // A full-screen texture of black at 90% opacity dims the game behind this popup, which
            // IsPopup reports as true.
            Texture2D black_texture = TextureHelper.CreateTexture(GameBase.ptr.GraphicsDevice, Resolution.Width, Resolution.Height, Color.Black * 0.9f);

            // The background
            Entity background = EntityFactory.CreateSprite("background_overlay", black_texture);
            background.FadeIn(250);
            entityManager.Add(background);

            Entity text = EntityFactory.CreateText("stuff I have", FontType.McaMedium, 
                Temp.Vector2(Resolution.SafeAreaXOffset + 50, Resolution.SafeAreaYOffset + 100), GetInventoryText(actions), Color.LightGray);
            text.FadeIn(150);
            // The text fades in while sliding 50 units to the right of its starting position over
            // a duration of 500.
            text.MoveToTrivial(500, new Vector2(text.Position.X + 50, text.Position.Y));

            entityManager.Add(text);

            // The "default" sheet is the one HalloweenScreamGame.LoadContent stores in the
            // database under SpriteSheetDB.key.
            SpriteSheet ss = (GameBase.ptr.Database.Get(SpriteSheetDB.key) as SpriteSheetDB).Get("default");
            Buttons button = Buttons.LeftShoulder;
            Keys key = Keys.I;

            text = EntityFactory.CreateUIButton("Inventory", ss, UIHelper.ButtonToTextureName(button), new Vector2(Resolution.SafeAreaXOffset, Resolution.SafeAreaYOffset + 30),
                "       Back", button, key, BackToGame, true, Color.White, FontType.McaMedium, Temp.Vector2(0, -3));

            text.UiState = UiState.Highlighted;
            text.FadeIn(100);
            entityManager.Add(text);
        }

        /// <summary>
        /// Builds the text one line per item, in the fixed order of the checks below rather than
        /// the order in which actions were recorded. Each check is a membership test, so duplicate
        /// entries in the list never repeat a line.
        /// </summary>
        private string GetInventoryText(List<Action> actions)
        {
            string inventory = string.Empty;

            // map
            if (actions.Contains(Action.found_map) == true)
            {
                inventory += "A map\n";
            }

            int num_pieces = num_pentangle_pieces(actions);

            // Pentangle pieces are shown as a count: found_first_pentangle and
            // found_third_pentangle together give "2 piece(s) of a pentangle".
            if( num_pieces > 0)
            {
                string text = num_pieces.ToString();
                text += " piece(s) of a pentangle\n";
                inventory += text;
            }

            if (actions.Contains(Action.found_ring) == true)
            {
                inventory += "A ring with an inscription of a pentangle on it\n";
            }

            // Horns are listed only until study_bookshelf_unlocked is recorded. Both horns give
            // "Two ivory horns", and exactly one gives "An ivory horn".
            if (actions.Contains(Action.study_bookshelf_unlocked) == false)
            {
                if (actions.Contains(Action.found_first_horn) == true && actions.Contains(Action.found_second_horn) == true)
                {
                    inventory += "Two ivory horns\n";
                }
                else if (actions.Contains(Action.found_first_horn) == true || actions.Contains(Action.found_second_horn) == true)
                {
                    inventory += "An ivory horn\n";
                }
            }

            if (actions.Contains(Action.found_knife) == true)
            {
                inventory += "A rusty old knife\n";
            }

            if (actions.Contains(Action.found_rope) == true)
            {
                inventory += "A length of rope\n";
            }

            if (actions.Contains(Action.found_meat) == true)
            {
                inventory += "A slab of steak\n";
            }

            if (actions.Contains(Action.found_wine_bottle) == true)
            {
                inventory += "A wine bottle containing acid\n";
            }

            if (actions.Contains(Action.found_toy_soldier) == true)
            {
                inventory += "A plastic toy soldier\n";
            }

            if (actions.Contains(Action.found_candle) == true)
            {
                inventory += "A candle\n";
            }

            if (actions.Contains(Action.found_matches) == true)
            {
                inventory += "A box of matches\n";
            }            

            // From here on several items are listed only while a later action is absent: the
            // longsword until unlocked_dungeon is recorded, and the front door key until
            // found_ground_floor_lobby is.
            if (actions.Contains(Action.found_sword) == true && actions.Contains(Action.unlocked_dungeon) == false)
            {
                inventory += "A longsword\n";
            }

            if (actions.Contains(Action.found_crypt_seat_number) == true && actions.Contains(Action.found_crypt) == false)
            {
                inventory += "A sketch of a figure kneeling against a bench in a chapel\n";
            }

            if (actions.Contains(Action.found_house_front_door_key) == true && actions.Contains(Action.found_ground_floor_lobby) == false)
            {
                inventory += "A key for the front door of the house\n";
            }

            if (actions.Contains(Action.found_first_floor_key) == true && actions.Contains(Action.found_first_floor_lobby) == false)
            {
                inventory += "A key to the first floor of the house\n";
            }

            if (actions.Contains(Action.found_second_floor_key) == true && actions.Contains(Action.found_second_floor_lobby) == false)
            {
                inventory += "A key to the second floor of the house\n";
            }

            if (actions.Contains(Action.found_iron_maiden_key) == true && actions.Contains(Action.found_ring) == false)
            {
                inventory += "A strange looking key, perhaps not to a door\n";
            }

            if (actions.Contains(Action.found_chapel_key) == true && actions.Contains(Action.found_crypt) == false)
            {
                inventory += "A bronze key that has been exposed to the elements\n";
            }

            if (actions.Contains(Action.found_serum) == true)
            {
                inventory += "A bottle containing a serum\n";
            }

            if(actions.Contains(Action.found_syringe) == true)
            {
                inventory += "An old (but working) syringe\n";
            }

            // The axe gets one of two descriptions, depending on whether sharpened_axe is also
            // recorded.
            if (actions.Contains(Action.found_axe) == true)
            {
                if (actions.Contains(Action.sharpened_axe) == true)
                {
                    inventory += "An axe with a sharp edge\n";
                }
                else
                {
                    inventory += "An axe with a blunt edge\n";
                }
            }

            if (actions.Contains(Action.found_lockpick) == true)
            {
                inventory += "A rusty lockpick\n";
            }

            if (actions.Contains(Action.found_vampire_lair_key) == true)
            {
                inventory += "A strange key\n";
            }

            if (actions.Contains(Action.found_flashlight) == true)
            {
                inventory += "A flashlight\n";
            }

            if (actions.Contains(Action.found_silver_goblet) == true)
            {
                inventory += "A valuable silver goblet\n";
            }

            if (actions.Contains(Action.found_silver_cross) == true)
            {
                inventory += "A silver cross\n";
            }

            // With no matching actions the list reads "Nothing.", so the header is always followed
            // by at least one line.
            if (inventory == string.Empty)
            {
                inventory += "Nothing.";
            }

            return "You are carrying the following ...\n\n" + inventory;
        }

        /// <summary>
        /// Counts how many of the five pentangle actions are present, giving 0 to 5; each is tested
        /// for membership, so a duplicate counts once.
        /// </summary>
        public int num_pentangle_pieces(List<Action> actions)
        {
            int num = 0;

            num += actions.Contains(Action.found_first_pentangle) ? 1 : 0;
            num += actions.Contains(Action.found_second_pentangle) ? 1 : 0;
            num += actions.Contains(Action.found_third_pentangle) ? 1 : 0;
            num += actions.Contains(Action.found_fourth_pentangle) ? 1 : 0;
            num += actions.Contains(Action.found_fifth_pentangle) ? 1 : 0;

            return num;
        }

        private void InitMenu()
        {
        }

        public override void LoadContent()
        {
            base.LoadContent();
        }

        /// <summary>
        /// Callback for the on-screen Back button; it removes this popup from the screen list.
        /// </summary>
        private void BackToGame(object sender, EventArgs e)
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
            // B or A closes the popup, but the input is still passed to the entity manager
            // afterwards and its result is returned.
            if (input.IsNewButtonPress(Buttons.B) == true || input.IsNewButtonPress(Buttons.A) == true)
            {
                GameBase.ptr.RemoveScreen(this);
            }

            return entityManager.HandleInput(input);
        }

        public override ScreenType Type()
        {
            return ScreenType.Inventory;
        }

        public override bool IsPopup()
        {
            return true;
        }

    }
}
