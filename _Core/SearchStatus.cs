/*
 * Search progress states, from Stopped at zero to PathFound at three.
 */
namespace _Core
{
    public enum SearchStatus
    {
        Stopped = 0,
        Searching,
        NoPath,
        PathFound
    };
}
