/*
 * Configures the shared GameBase framework for Halloween Scream by overriding its startup hooks.
 * The settings hook sets the name, version and audio flags, and the load hooks register font and
 * texture content paths with their managers. LoadContent then stores the sprite sheet database and
 * adds the first screens. Each override calls its base version first, so framework setup runs
 * before the game-specific additions. At run time GetFontString and GetUiColor turn the
 * framework's abstract font and colour choices into this game's assets, and storageContainerName
 * names the container that the options screen writes saves into.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using _Core;

namespace _Game
{
    public class HalloweenScreamGame : GameBase
    {
        public HalloweenScreamGame() : base()
        {
        }

        protected override void initGameSettings()
        {
            // Base runs first, so any values it assigns to these fields are replaced by the ones
            // below; the name set here is what GameSettings.getGameFileName prefixes.
            base.initGameSettings();
            GameSettings.gameName = "Halloween Scream";
            GameSettings.gameVersion = 0;
            GameSettings.gameVersionMinor = 0;
            ptr.AudioManager.MusicEnabled = true;
            ptr.AudioManager.SoundEffectsEnabled = true;
        }

        protected override void LoadFonts()
        {
            base.LoadFonts();

            // Every path that GetFontString returns is registered here, so a new FontType mapping
            // needs its path added to this list as well.
            FontManager.Add("fonts/FontSmall");
            FontManager.Add("fonts/FontMedium");
            FontManager.Add("fonts/FontLarge");
            FontManager.Add("fonts/FontMcaLarge");
            FontManager.Add("fonts/FontMcaSmall");
            FontManager.Add("fonts/FontHorror");
        }

        protected override void LoadTextures()
        {
            base.LoadTextures();

            // Textures are registered by content path and fetched by the same string, as the
            // options screen does with "textures/ui/menu_bar", so renaming a path here means
            // renaming its lookups too.
            TextureManager.Add("textures/ui/menu_bar");
            TextureManager.Add("textures/box_art/HalloweenScream");
            TextureManager.Add("textures/backgrounds/bedroom");
            TextureManager.Add("textures/backgrounds/bedroom2");
            TextureManager.Add("textures/backgrounds/dining_room");
            TextureManager.Add("textures/backgrounds/house2");
            TextureManager.Add("textures/backgrounds/sitting_room");
            TextureManager.Add("textures/backgrounds/wine_cellar");
            TextureManager.Add("textures/backgrounds/graveyard");
            TextureManager.Add("textures/backgrounds/maze");
            TextureManager.Add("textures/backgrounds/library");
            TextureManager.Add("textures/backgrounds/snooker_table");
            TextureManager.Add("textures/backgrounds/armoury");
            TextureManager.Add("textures/backgrounds/pentangle");
            TextureManager.Add("textures/backgrounds/dungeon");
            TextureManager.Add("textures/backgrounds/chapel");
            TextureManager.Add("textures/backgrounds/bathroom");
            TextureManager.Add("textures/backgrounds/piano");
            TextureManager.Add("textures/backgrounds/crypt");
            TextureManager.Add("textures/backgrounds/pews");
            TextureManager.Add("textures/backgrounds/gargoyle");
            TextureManager.Add("textures/backgrounds/maze_statue");
            TextureManager.Add("textures/backgrounds/greenhouse");
            TextureManager.Add("textures/backgrounds/catacombs_skulls");
            TextureManager.Add("textures/backgrounds/castle_moat");
            TextureManager.Add("textures/backgrounds/catacombs_skulls_2");
            TextureManager.Add("textures/backgrounds/castle_armor");
            TextureManager.Add("textures/backgrounds/castle_banquet_hall");
            TextureManager.Add("textures/backgrounds/castle_disused_hall");
            TextureManager.Add("textures/backgrounds/castle_main_hall");
            TextureManager.Add("textures/backgrounds/castle_passageway");
            TextureManager.Add("textures/backgrounds/castle_interior_chapel");
            TextureManager.Add("textures/backgrounds/castle_interior_crypt");
            TextureManager.Add("textures/backgrounds/castle_outside_close");
            TextureManager.Add("textures/backgrounds/castle_interior_crypt_entrance");
            TextureManager.Add("textures/backgrounds/castle_outside_distant");
            TextureManager.Add("textures/backgrounds/castle_interior_ceiling");
            TextureManager.Add("textures/backgrounds/old_houses_2");
            TextureManager.Add("textures/backgrounds/hall_with_statues");
            TextureManager.Add("textures/backgrounds/jail_cells");
            TextureManager.Add("textures/backgrounds/orchard");
            TextureManager.Add("textures/backgrounds/aeroplane");
            TextureManager.Add("textures/backgrounds/dressing_chamber");
            TextureManager.Add("textures/backgrounds/old_houses_1");
            TextureManager.Add("textures/backgrounds/stables");
            TextureManager.Add("textures/backgrounds/tavern");
            TextureManager.Add("textures/backgrounds/town_square");
            TextureManager.Add("textures/backgrounds/archery_target");
        }

        protected override void LoadContent()
        {
            base.LoadContent();

            // The database is stored under SpriteSheetDB.key, and its "default" sheet is the one
            // the inventory screen fetches to draw its Back button, so it has to exist before such
            // a screen is built.
            SpriteSheetDB spriteSheetDB = new SpriteSheetDB();
            Database.Set(SpriteSheetDB.key, spriteSheetDB);
            spriteSheetDB.Set("default", Content.Load<SpriteSheet>(@"MultipleChoiceAdventureSpriteSheet"));

            AddScreen(new HalloweenScreamMainMenuScreen());
            AddScreen(new CompanyLogoScreen());
        }

        protected override void Initialize()
        {
            base.Initialize();

            // The audio flags are set again after base.Initialize, so they end up enabled whatever
            // the base initialisation did to them.
            ptr.AudioManager.MusicEnabled = true;
            ptr.AudioManager.SoundEffectsEnabled = true;
        }

        protected override void UnloadContent()
        {
            base.UnloadContent();
        }

        private void UpdateMusic(GameTime gameTime)
        {
            if (AudioManager.MusicEnabled == true)
            {
            }
        }

        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            UpdateMusic(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }

        /// <summary>
        /// The options screen passes this name to Storage.Write when saving, so it decides which
        /// container saves go into.
        /// </summary>
        public override string storageContainerName()
        {
            return "HalloweenScream";
        }

        /// <summary>
        /// Maps the framework's UI colours to XNA colours; LightGray is drawn as Color.Gray, and
        /// any value not listed falls through to the base mapping.
        /// </summary>
        public override Color GetUiColor(UiColor color)
        {
            switch (color)
            {
                case UiColor.Black: return Color.Black;
                case UiColor.DarkGray: return Color.DarkGray;
                case UiColor.Gray: return Color.Gray;
                case UiColor.White: return Color.White;
                case UiColor.LightGray: return Color.Gray;
            }

            return base.GetUiColor(color);
        }

        /// <summary>
        /// Default and Small share the small font, and McaMedium uses the FontMcaSmall asset;
        /// FontType values not listed fall back to the base class.
        /// </summary>
        public override string GetFontString(FontType font)
        {
            switch (font)
            {
                case FontType.Default: return "fonts/FontSmall";
                case FontType.Small: return "fonts/FontSmall";
                case FontType.Medium: return "fonts/FontMedium";
                case FontType.Large: return "fonts/FontLarge";
                case FontType.McaMedium: return "fonts/FontMcaSmall";
                case FontType.McaLarge: return "fonts/FontMcaLarge";
                case FontType.Horror: return "fonts/FontHorror";
            }

            return base.GetFontString(font); 
        }
    }
}
