// Stand-in for XNA's SignedInGamer (Xbox LIVE sign-in, not in MonoGame): no gamer is signed in.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// A gamer signed in on a controller
    /// </summary>
    public class SignedInGamer
    {
        private static SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }

        public string Gamertag { get; private set; }

        public PlayerIndex PlayerIndex { get; private set; }

        public GamerPrivileges Privileges { get; private set; }
    }
}
