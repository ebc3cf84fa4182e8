/*
 * Five campaign states, from Uninitialised at zero through InProgress, Won, Starved and Exited.
 */
namespace _Core
{
    public enum CampaignState
    {
        Uninitialised = 0,
        InProgress,
        Won,
        Starved,
        Exited,
    };
}
