// Placeholder generator: stands in for the game's content pipeline, whose assets are missing. It
// writes plain-colour textures, a sprite sheet of plain squares, DejaVu Sans sprite fonts,
// pass-through sprite effects and short silences as .xnb files (DesktopGL, uncompressed,
// version 5) into the folder given as its only argument.
using System.Collections.Generic;
using System.IO;

namespace ContentGen
{
    /// <summary>
    /// Names every asset the game loads and writes each one.
    /// </summary>
    public static class Program
    {
        static readonly string[] backgrounds =
        {
            "bedroom", "bedroom2", "dining_room", "house2", "sitting_room", "wine_cellar", "graveyard",
            "maze", "library", "snooker_table", "armoury", "pentangle", "dungeon", "chapel", "bathroom",
            "piano", "crypt", "pews", "gargoyle", "maze_statue", "greenhouse", "catacombs_skulls",
            "castle_moat", "catacombs_skulls_2", "castle_armor", "castle_banquet_hall",
            "castle_disused_hall", "castle_main_hall", "castle_passageway", "castle_interior_chapel",
            "castle_interior_crypt", "castle_outside_close", "castle_interior_crypt_entrance",
            "castle_outside_distant", "castle_interior_ceiling", "old_houses_2", "hall_with_statues",
            "jail_cells", "orchard", "aeroplane", "dressing_chamber", "old_houses_1", "stables",
            "tavern", "town_square", "archery_target"
        };

        // The names UIHelper.ButtonToTextureName gives, each a square in the sprite sheet.
        static readonly string[] buttons =
        {
            "xboxControllerButtonA", "xboxControllerButtonB", "xboxControllerButtonX",
            "xboxControllerButtonY", "xboxControllerGuide", "xboxControllerDPad",
            "xboxControllerLeftShoulder", "xboxControllerLeftThumbstick", "xboxControllerLeftTrigger",
            "xboxControllerRightShoulder", "xboxControllerRightThumbstick",
            "xboxControllerRightTrigger", "xboxControllerStart", "xboxControllerBack"
        };

        static readonly string[] sounds =
        {
            "classic horror 3", "button_click_version_25", "piano_chord_c_major_2", "success"
        };

        public static void Main(string[] args)
        {
            string root = args[0];

            foreach (string name in backgrounds)
            {
                Xnb.WriteTexture(Path.Combine(root, "textures/backgrounds", name), 1280, 720, DarkColour(name));
            }
            Xnb.WriteTexture(Path.Combine(root, "textures/box_art/HalloweenScream"), 480, 576, 0x402030);
            Xnb.WriteTexture(Path.Combine(root, "textures/ui/menu_bar"), 320, 40, 0xD0D0D0);
            Xnb.WriteTexture(Path.Combine(root, "textures/ui/waterfall"), 256, 256, 0x808080);
            Xnb.WriteTexture(Path.Combine(root, "textures/maps/Catacomb57"), 512, 384, 0x8C7850);
            Xnb.WriteTexture(Path.Combine(root, "textures/maps/Catacomb67"), 512, 384, 0x786450);
            Xnb.WriteColorTexture(Path.Combine(root, "textures/Debug/DrawLine"), 1, 1, new byte[] { 255, 255, 255, 255 });

            Xnb.WriteSpriteSheet(Path.Combine(root, "MultipleChoiceAdventureSpriteSheet"), buttons, 32);

            string ttf = "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf";
            FontBaker.Write(Path.Combine(root, "fonts/FontSmall"), ttf, 22);
            FontBaker.Write(Path.Combine(root, "fonts/FontMedium"), ttf, 28);
            FontBaker.Write(Path.Combine(root, "fonts/FontLarge"), ttf, 40);
            FontBaker.Write(Path.Combine(root, "fonts/FontMcaSmall"), ttf, 24);
            FontBaker.Write(Path.Combine(root, "fonts/FontMcaLarge"), ttf, 32);
            FontBaker.Write(Path.Combine(root, "fonts/FontHorror"), ttf, 36);

            // Each of these effects only draws the sprite texture times the vertex colour, so
            // refraction, bloom and blur change nothing on screen, and setting their parameters
            // has no effect.
            Xnb.WriteEffect(Path.Combine(root, "fx/refraction"), new Dictionary<string, int> { { "DisplacementScroll", 2 } }, 0);
            Xnb.WriteEffect(Path.Combine(root, "fx/BloomExtract"), new Dictionary<string, int> { { "BloomThreshold", 1 } }, 0);
            Xnb.WriteEffect(Path.Combine(root, "fx/BloomCombine"), new Dictionary<string, int>
                { { "BloomIntensity", 1 }, { "BaseIntensity", 1 }, { "BloomSaturation", 1 }, { "BaseSaturation", 1 } }, 0);
            Xnb.WriteEffect(Path.Combine(root, "fx/GaussianBlur"), new Dictionary<string, int> { { "SampleWeights", 1 }, { "SampleOffsets", 2 } }, 15);

            foreach (string name in sounds)
            {
                // Each sound is 2205 samples at 22050 Hz, a tenth of a second of silence, so
                // nothing is heard where the game plays these sounds.
                Xnb.WriteSilence(Path.Combine(root, "audio", name), 22050, 2205);
            }
        }

        /// <summary>
        /// A dark colour, 0xRRGGBB, that differs from room to room so a change of room shows.
        /// </summary>
        static int DarkColour(string name)
        {
            int hash = 0;
            foreach (char c in name)
            {
                hash = hash * 31 + c;
            }
            return ((hash & 0x3F) << 16) | (((hash >> 6) & 0x3F) << 8) | ((hash >> 12) & 0x3F);
        }
    }
}
