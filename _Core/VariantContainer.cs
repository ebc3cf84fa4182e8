using System.Collections.Generic;
using System.IO;

namespace _Core
{
    /// <summary>
    /// Variants by name; a VariantCommonNames value stands for its own name. The typed getters give
    /// 0, false or an empty string for an absent name.
    /// </summary>
    public class VariantContainer : GenericContainer<string, Variant>
    {
        public bool ContainsKey(VariantCommonNames name)
        {
            return ContainsKey(name.ToString());
        }

        public float GetFloat(string name)
        {
            return ContainsKey(name) ? Get(name).GetFloat() : 0.0f;
        }

        public float GetFloat(VariantCommonNames name)
        {
            return GetFloat(name.ToString());
        }

        public int GetInt(string name)
        {
            return ContainsKey(name) ? Get(name).GetInt() : 0;
        }

        public int GetInt(VariantCommonNames name)
        {
            return GetInt(name.ToString());
        }

        public bool GetBool(string name)
        {
            return ContainsKey(name) ? Get(name).GetBool() : false;
        }

        public bool GetBool(VariantCommonNames name)
        {
            return GetBool(name.ToString());
        }

        public string GetString(string name)
        {
            return ContainsKey(name) ? Get(name).GetString() : string.Empty;
        }

        public string GetString(VariantCommonNames name)
        {
            return GetString(name.ToString());
        }

        /// <summary>
        /// Writes the entry count, then each name followed by its variant, so Read knows where the
        /// entries end and the caller's next lines begin.
        /// </summary>
        public void Write(StreamWriter writer)
        {
            writer.WriteLine(dictionary.Count);
            foreach (KeyValuePair<string, Variant> kv in dictionary)
            {
                writer.WriteLine(kv.Key);
                kv.Value.Write(writer);
            }
        }

        /// <summary>
        /// Each entry read replaces the one of that name; entries not in the save are kept.
        /// </summary>
        public void Read(StreamReader reader)
        {
            int count = int.Parse(reader.ReadLine());
            for (int i = 0; i < count; i++)
            {
                string name = reader.ReadLine();
                Set(name, Variant.Read(reader));
            }
        }
    }
}
