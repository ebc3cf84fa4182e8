/*
 * Names the fonts that text can be drawn with, as enum values numbered from zero.
 */
namespace _Core
{
    /// <summary>
    /// Fonts available for drawing text.
    /// </summary>
    public enum FontType
    {
        /// <summary>
        /// An unset FontType is zero, which is Small rather than the member named Default.
        /// </summary>
        Small,
        Medium,
        Large,
        HalloweenScreamSmall,
        HalloweenScreamLarge,
        PirateAdventureSmall,
        PirateAdventureLarge,
        Horror,
        Debug,
        Default,
        Tahoma,
        McaMedium,
        McaLarge
    };
}
