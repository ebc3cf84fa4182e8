/*
 * Holds a campaign's flag variants and its named zones, loaded through the content pipeline, and
 * saves or restores campaign progress as plain text lines. Read restores the variants and then
 * each zone's state in the container's enumeration order, which must match the order Write used,
 * and then calls Initialise. Initialise turns each zone's neighbour names into zone references and
 * then reveals the unrevealed neighbours of completed zones.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using System.IO;
using EasyStorage;

namespace _Core
{
    public class Campaign : IStorageUser
    {
        [ContentSerializer]
        public string name;

        [ContentSerializerIgnore]
        private bool initialised = false;

        public bool Initialised { get { return initialised; } private set { initialised = value; } }

        [ContentSerializerIgnore]
        public bool returningFromMap = false;

        // variants, used for flags and the like
        [ContentSerializer]
        public VariantContainer variants = new VariantContainer();

        // campagne zones
        [ContentSerializer]
        public GenericContainer<string, CampaignZone> zones = new GenericContainer<string, CampaignZone>();

        [ContentSerializerIgnore]
        public CampaignState state;

        public Campaign() 
        {
        }

        /// <summary>
        /// Linking must come before revealing, because RevealNeighbours walks the neighbours lists
        /// that FixUpNeighbours fills.
        /// </summary>
        public void Initialise()
        {
            FixUpNeighbours();
            RevealNeighbours();
            Initialised = true;
        }

        /// <summary>
        /// Calling this again adds no duplicate links, because each zone's name list is cleared
        /// after its first pass.
        /// </summary>
        private void FixUpNeighbours()
        {
            foreach (KeyValuePair<string, CampaignZone> kv in zones)
            {
                CampaignZone cz = kv.Value;

                // iterate over all neighbour names
                // get the relevant zones and add to neighbours
                foreach (string _name in cz.neighbourNames)
                {
                    // A name for which Get yields null is skipped, so a misspelt neighbour simply
                    // leaves no link.
                    CampaignZone neighbour_zone = zones.Get(_name);
                    if (neighbour_zone != null)
                        cz.neighbours.Add(neighbour_zone);
                }

                cz.neighbourNames.Clear();
            }
        }

        public void RevealNeighbours()
        {
            foreach (KeyValuePair<string, CampaignZone> kv in zones)
            {
                CampaignZone cz = kv.Value;
                // Revealing goes one step only: a zone revealed here is Revealed, not Completed,
                // so its own neighbours stay hidden until it is completed.
                if (CampaignZone.ZoneState.Completed == cz.state)
                    foreach (CampaignZone _cz in cz.neighbours)
                        if (CampaignZone.ZoneState.Unrevealed == _cz.state)
                            _cz.state = CampaignZone.ZoneState.Revealed;
            }
        }

        public void Read(StreamReader reader)
        {
            variants.Read(reader);
            foreach (KeyValuePair<string, CampaignZone> i in zones)
                i.Value.Read(reader);
            Initialise();
        }

        public void Write(StreamWriter writer)
        {
            variants.Write(writer);
            foreach (KeyValuePair<string, CampaignZone> i in zones)
                i.Value.Write(writer);
        }

        /// <summary>
        /// With weapon_key "gun" the key is "upgrade_", then upgrade's string form, then "_gun".
        /// </summary>
        public static string UpgradeVariantKey(WeaponUpgrade upgrade, string weapon_key)
        {
            return "upgrade_" + upgrade + "_" + weapon_key;
        }

        public int UpgradeValueToAdd(int val)
        {
            // The product is truncated toward zero: val 3 with multiplier 1.5 gives 4, and val 1
            // with multiplier 0.5 gives 0, which is then raised to 1.
            int temp = (int)(val * variants.GetFloat("upgrade_multiplier"));
            // min val, weapon level 1 is normal level
            if (temp < 1)
                temp = 1;
            return temp;
        }

        public static string FileName()
        {
            return "campaign.txt";
        }
    }
}
