/*
 * Path search choices from BreadthFirst at zero; Max is three, the number of choices.
 */
namespace _Core
{
    public enum SearchMethod
    {
        BreadthFirst = 0,
        BestFirst,
        AStar,
        Max
    };
}
