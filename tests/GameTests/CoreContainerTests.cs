using System.IO;
using _Core;
using Xunit;

namespace GameTests
{
    /// <summary>
    /// The keyed stores of _Core and the text wrapping the screens use; none needs the game.
    /// </summary>
    public class CoreContainerTests
    {
        [Fact]
        public void AbsentKeysGiveDefaults()
        {
            GenericContainer<string, SpriteSheet> sheets = new GenericContainer<string, SpriteSheet>();
            // A missing key gives null here, and each typed getter below falls back to its type's
            // default.
            Assert.Null(sheets.Get("default"));

            VariantContainer variants = new VariantContainer();
            Assert.Equal(0.0f, variants.GetFloat(VariantCommonNames.speed));
            Assert.Equal(0, variants.GetInt("melee_time"));
            Assert.False(variants.GetBool(VariantCommonNames.IsArmed));
            Assert.Equal(string.Empty, variants.GetString(VariantCommonNames.texture));
        }

        [Fact]
        public void VariantContainerReadsBackWhatItWrote()
        {
            VariantContainer saved = new VariantContainer();
            // This entry comes before Read, and Read then adds three more. Writing gives four
            // entries, so Read adds to the entries already held.
            saved.Set("upgrade_multiplier", new Variant(0.1f));
            // The text starts with a count, then gives a name, a type and a value on one line
            // each, per entry.
            saved.Read(new StreamReader(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(
                "3\nhitPointsMax\nINT\n30\nIsArmed\nBOOL\nTrue\ntexture\nSTRING\ntextures/zombie one\n"))));

            MemoryStream stream = new MemoryStream();
            StreamWriter writer = new StreamWriter(stream);
            saved.Write(writer);
            // The caller's own line follows, as a campaign zone's state does.
            writer.WriteLine("2");
            writer.Flush();
            stream.Position = 0;

            VariantContainer loaded = new VariantContainer();
            StreamReader reader = new StreamReader(stream);
            loaded.Read(reader);

            Assert.Equal(0.1f, loaded.GetFloat("upgrade_multiplier"));
            Assert.Equal(30, loaded.GetInt(VariantCommonNames.hitPointsMax));
            Assert.True(loaded.GetBool(VariantCommonNames.IsArmed));
            Assert.Equal("textures/zombie one", loaded.GetString(VariantCommonNames.texture));
            // Read must take exactly its counted lines, leaving the caller's line unread.
            Assert.Equal("2", reader.ReadLine());
        }

        [Theory]
        [InlineData("one two three\n\nfour five", "one two\nthree\n\nfour five")]
        [InlineData("a extraordinarily b", "a\nextraordinarily\nb")]
        public void WrapBreaksAtSpacesAndKeepsTheTextsOwnLineBreaks(string text, string wrapped)
        {
            // At width 9, "one two three" breaks after "two". The blank line stays. A word longer
            // than 9 gets a line of its own, unbroken.
            Assert.Equal(wrapped, StringHelper.Wrap(text, 9));
        }
    }
}
