namespace _Core
{
    /// <summary>
    /// Each entity or weapon key's variants, stored in the Database under VariantDB.key.
    /// </summary>
    public class VariantDB : GenericContainer<string, VariantContainer>, IDatabase
    {
        public static string key = "VariantDB";

        public string Key()
        {
            return key;
        }

        public void Validate()
        {
        }
    }
}
