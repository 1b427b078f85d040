// Stand-in for Xbox LIVE (Microsoft.Xna.Framework.GamerServices), which MonoGame lacks. Nobody is
// signed in here and the game counts as a trial (unpaid); only a test's own call may make it count
// as bought. The guide opens nothing: it writes one line to the console saying what was asked.
using System;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public static class Guide
    {
        public static bool IsTrialMode { get; internal set; } = true;

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Console.WriteLine("Guide: sign-in asked for " + paneCount + " pane(s), online only: " + onlineOnly + "; there is no Xbox LIVE here");
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("Guide: marketplace asked for " + player + "; there is no Xbox LIVE here");
        }
    }

    public class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();

        public string Gamertag { get; }
    }

    /// <summary>
    /// Nobody signs in here, so every controller's slot is empty.
    /// </summary>
    public class SignedInGamerCollection
    {
        public SignedInGamer this[PlayerIndex index]
        {
            get { return null; }
        }
    }

    public class SignedInGamer : Gamer
    {
        public GamerPrivileges Privileges { get; }

        public GamerProfile GetProfile()
        {
            return new GamerProfile();
        }
    }

    public class GamerProfile
    {
        public Texture2D GamerPicture { get; }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get; }
    }
}
