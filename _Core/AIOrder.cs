/*
 * Two orders numbered from zero: Follow, then Wait at one.
 */
namespace _Core
{
    public enum AIOrder
    {
        Follow = 0,
        Wait,
    };
}
