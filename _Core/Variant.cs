using System.Globalization;
using System.IO;

namespace _Core
{
    /// <summary>
    /// One typed value: a float, int, bool or string. Reading it as another type throws.
    /// </summary>
    public class Variant
    {
        VariantType type;
        object value;

        public Variant(float f)
        {
            Set(f);
        }

        Variant(VariantType _type, object _value)
        {
            type = _type;
            value = _value;
        }

        public void Set(float f)
        {
            type = VariantType.FLOAT;
            value = f;
        }

        public float GetFloat()
        {
            return (float)value;
        }

        public int GetInt()
        {
            return (int)value;
        }

        public bool GetBool()
        {
            return (bool)value;
        }

        public string GetString()
        {
            return (string)value;
        }

        /// <summary>
        /// Two lines: the type name, then the value in the invariant culture so a save reads back
        /// the same on any machine.
        /// </summary>
        internal void Write(StreamWriter writer)
        {
            writer.WriteLine(type);
            writer.WriteLine(System.Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        internal static Variant Read(StreamReader reader)
        {
            VariantType type = (VariantType)System.Enum.Parse(typeof(VariantType), reader.ReadLine());
            string text = reader.ReadLine();
            switch (type)
            {
                case VariantType.FLOAT: return new Variant(float.Parse(text, CultureInfo.InvariantCulture));
                case VariantType.INT: return new Variant(type, int.Parse(text, CultureInfo.InvariantCulture));
                case VariantType.BOOL: return new Variant(type, bool.Parse(text));
            }
            return new Variant(VariantType.STRING, text);
        }
    }
}
