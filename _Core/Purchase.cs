/*
 * Wraps the XNA GamerServices trial and purchase checks. A player can buy only when the game runs
 * as a trial, real or simulated, and the gamer signed in on that controller has the purchase
 * privilege. ShowPurchaseScreen opens the Marketplace only in that case, and only if the Guide is
 * not already showing.
 */
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework;

namespace _Core
{
    public class Purchase
    {
        public static bool CanPlayerBuyGame(PlayerIndex player)
        {
            return IsTrialMode() && AllowPurchaseContent(player);
        }

        public static bool IsTrialMode()
        {
            return Guide.SimulateTrialMode || Guide.IsTrialMode;
        }

        public static bool AllowPurchaseContent(PlayerIndex player)
        {
            // Returns null when no gamer is signed in at that index, which is treated as not
            // allowed.
            var gamer = Gamer.SignedInGamers[player];
            if (gamer == null)
            {
                return false;
            }
            return gamer.Privileges.AllowPurchaseContent;
        }

        public static void ShowPurchaseScreen(PlayerIndex playerIndex)
        {
            if (Purchase.IsTrialMode() && Purchase.AllowPurchaseContent(playerIndex))
            {
                if (!Guide.IsVisible)
                {
                    // The Guide can open between the visibility check and this call; that
                    // exception is swallowed, so nothing is shown.
                    try
                    {
                        Guide.ShowMarketplace(playerIndex);
                    }
                    catch (GuideAlreadyVisibleException)
                    {
                    }
                }
            }
        }
    }
}
