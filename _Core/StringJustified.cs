/*
 * Horizontal text alignment choices, Left at zero, then Right, then Centre.
 */
namespace _Core
{
    public enum StringJustified
    {
        Left,
        Right,
        Centre
    };
}
