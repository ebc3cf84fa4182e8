/*
 * Screen identifiers numbered from MainMenu at zero; Unknown comes last, at eighteen, so inserting
 * a member shifts every later number.
 */
namespace _Core
{
    public enum ScreenType
    {
        MainMenu = 0,
        Options,
        Map,
        PirateAdventure,
        PirateAdventureBattleLand,
        PirateAdventureBattleSea,
        PirateAdventureOcean,
        PirateAdventureBlackjack,
        Inventory,
        Campaign,
        CampaignShop,
        CampaignResults,
        CampaignEvent,
        Battle,
        MessageBox,
        CompanyLogo,
        Credits,
        McaIntro,
        Unknown,
    };
}
