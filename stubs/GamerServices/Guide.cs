// Stand-in for XNA's Guide (the Xbox LIVE store and sign-in service, not in MonoGame). It answers
// "not bought": the game is in trial mode unless a test sets SimulateTrialMode to false. No profile
// is signed in and none can be; the marketplace sells nothing; a message box completes at once with
// no button chosen; the guide is never visible.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The system's guide: store, sign-in and message boxes
    /// </summary>
    public static class Guide
    {
        private static bool simulateTrialMode = true;

        /// <summary>
        /// Whether the game runs as a trial (XNA's own setting for trying a bought game)
        /// </summary>
        public static bool SimulateTrialMode
        {
            get { return simulateTrialMode; }
            set { simulateTrialMode = value; }
        }

        public static bool IsTrialMode
        {
            get { return simulateTrialMode; }
        }

        public static bool IsVisible
        {
            get { return false; }
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
        }

        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons,
            int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            return new CompletedAsyncResult(null, callback, state);
        }

        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return (int?)((CompletedAsyncResult)result).Result;
        }
    }
}
