/*
 * Describes one campaign zone read through the content pipeline: its menu name, map file, texture
 * and position, neighbour names, state and variants. Only the state is saved and restored, as one
 * integer line; neighbours is not serialized and is filled from neighbourNames by the owning
 * Campaign.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using EasyStorage;
using Microsoft.Xna.Framework;
using System.IO;

namespace _Core
{
    public class CampaignZone : IStorageUser
    {
        [ContentSerializer]
        public string menuName;

        [ContentSerializer]
        public string mapFileName;

        [ContentSerializer]
        public string textureName;

        [ContentSerializer]
        public Vector2 texturePosition;

        // neighbour names, will be cleared after campaign init
        [ContentSerializer]
        public List<string> neighbourNames = new List<string>();

        // nieghbour zones
        [ContentSerializerIgnore]
        public List<CampaignZone> neighbours = new List<CampaignZone>();

        /// <summary>
        /// These numbers are what Write stores and Read parses, so renumbering them changes the
        /// meaning of existing saves.
        /// </summary>
        public enum ZoneState { Unrevealed = 0, Revealed = 1, Completed = 2 };
        [ContentSerializer]
        public ZoneState state;

        [ContentSerializer]
        public VariantContainer variants = new VariantContainer();

        public CampaignZone() 
        {
        }

        public void Read(StreamReader reader)
        {
            // int.Parse throws on a non-numeric line, and the cast accepts any integer, including
            // one outside 0 to 2.
            state = (ZoneState)int.Parse(reader.ReadLine());
        }

        public void Write(StreamWriter writer)
        {
            writer.WriteLine((int)state);
        }
    }
}
