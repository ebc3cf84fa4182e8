// Stand-in for Microsoft.Xna.Framework.GamerServices, XNA's sign-in and marketplace service,
// which MonoGame lacks. It answers as a copy nobody has paid for and nobody is signed in to;
// only tests set IsTrialMode or sign a gamer in.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The component that runs the gamer services; with no service here it has nothing to run.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    /// <summary>
    /// The system guide: trial state and the marketplace.
    /// </summary>
    public static class Guide
    {
        public static bool SimulateTrialMode
        {
            get { return false; }
        }

        /// <summary>
        /// True until paid; nothing here pays, so only a test sets it.
        /// </summary>
        public static bool IsTrialMode { get; set; } = true;

        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// Shows the marketplace; there is no store to open, so nothing is shown.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }
    }

    /// <summary>
    /// Thrown when the guide is asked to open while it is already open.
    /// </summary>
    public class GuideAlreadyVisibleException : Exception
    {
    }

    /// <summary>
    /// A player's profile.
    /// </summary>
    public abstract class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }

    /// <summary>
    /// A profile signed in on a controller.
    /// </summary>
    public class SignedInGamer : Gamer
    {
        public SignedInGamer(bool allowPurchaseContent)
        {
            Privileges = new GamerPrivileges(allowPurchaseContent);
        }

        public GamerPrivileges Privileges { get; }
    }

    /// <summary>
    /// What a signed-in profile may do.
    /// </summary>
    public class GamerPrivileges
    {
        public GamerPrivileges(bool allowPurchaseContent)
        {
            AllowPurchaseContent = allowPurchaseContent;
        }

        public bool AllowPurchaseContent { get; }
    }

    /// <summary>
    /// The gamer signed in on each controller, null where nobody is; only a test signs one in.
    /// </summary>
    public class SignedInGamerCollection
    {
        private readonly SignedInGamer[] gamers = new SignedInGamer[4];

        public SignedInGamer this[PlayerIndex player]
        {
            get { return gamers[(int)player]; }
            set { gamers[(int)player] = value; }
        }
    }
}
