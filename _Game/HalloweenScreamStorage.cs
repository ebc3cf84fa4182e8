using System.Collections.Generic;
using System;

namespace _Game
{
    /// <summary>
    /// Saves hold the numeric values of these members, so inserting or reordering members changes
    /// what existing save files mean; new members belong at the end.
    /// </summary>
    public enum Action
    {
        found_map,
        knocked_on_house_door,
        found_knife,
        found_rope,
        found_greenhouse_note,
        found_house_front_door_key,
        found_meat,
        found_first_horn,
        found_second_horn,
        found_first_pentangle,
        found_second_pentangle,
        found_third_pentangle,
        found_fourth_pentangle,
        found_fifth_pentangle,
        found_wine_bottle,
        found_first_floor_key,
        found_second_floor_key,
        found_wine_cellar,
        found_toy_soldier,
        unlocked_safe,
        study_bookshelf_unlocked,
        clock_unlocked,
        found_candle,
        found_matches,
        found_sword,
        found_iron_maiden_key,
        found_chapel_key,
        found_ring,
        found_crypt_seat_number,
        unlocked_dungeon,
        found_crypt,
        found_chapel,
        statue_removed,
        found_statue,
        examined_desk_in_observatory,
        found_ground_floor_lobby,
        found_first_floor_lobby,
        found_second_floor_lobby,
        found_silver_cross,
        chopped_down_tree,
        tavern_had_a_drink,
        tavern_asked_about_brother,
        rescued_brother,
        found_axe,
        sharpened_axe,
        found_lockpick,
        tavern_offered_to_help_brother,
        found_vampire_lair_key,
        unlocked_vampire_lair,
        found_vampire_lair_key_hiding_place,
        found_flashlight,
        found_silver_goblet,
        found_chessboard_clue,
        unlocked_catacombs,
        found_serum,
        found_syringe,
        catacombs_visited_before,
    }

    public class HalloweenScreamStorage : _Core.IStorageUser
    {
        public List<Action> actions = new List<Action>();
        public string savegameLocation = string.Empty;
        /// <summary>
        /// 1 when the player is a vampire and 0 otherwise, as set by the options screen.
        /// </summary>
        public int isVampire = 0;

        /// <summary>
        /// Set to true once a Read or Write has finished.
        /// </summary>
        public bool done = false;

        public void Read(System.IO.StreamReader reader)
        {
            // The list is cleared first, so reading into a reused object replaces earlier progress
            // instead of appending to it.
            actions.Clear();

            string entry = reader.ReadLine();
            // A non-numeric line makes Convert.ToInt32 throw, which aborts the read with done left
            // unchanged.
            int num = System.Convert.ToInt32(entry);

            while (num > 0)
            {
                num--;

                entry = reader.ReadLine();
                actions.Add((Action)System.Convert.ToInt32(entry));
            }

            savegameLocation = reader.ReadLine();

            entry = reader.ReadLine();
            isVampire = System.Convert.ToInt32(entry);

            done = true;
        }

        public void Write(System.IO.StreamWriter writer)
        {
            writer.WriteLine(actions.Count);

            foreach(Action a in actions)
            {
                writer.WriteLine((int)a);
            }

            writer.WriteLine(savegameLocation);
            writer.WriteLine(isVampire);

            done = true;
        }
    }
}
