using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace XNALibrary
{
    public class PlayerData
    {
        private PlayerIndex index;
        /// <summary>
        /// Not set by the constructor, so it keeps the default PlayerIndex.One.
        /// </summary>
        private PlayerIndex player2;
        private int difficulty;
        private GamerProfile profile;

        /// <summary>
        /// Holds the index of the player.
        /// </summary>
        public PlayerIndex Index
        {
            get { return index; }
            set { index = value; }
        }

        public PlayerIndex Player2
        {
            get { return player2; }
            set { player2 = value; }
        }

        /// <summary>
        /// Holds the current difficulty of the game.
        /// </summary>
        public int Difficulty
        {
            get { return difficulty; }
            set { difficulty = value; }
        }

        public GamerProfile Profile
        {
            get { return profile; }
            set { profile = value; }
        }

        /// <summary>
        /// Returns the GamerTag of the player that is currently the owner of the save game.
        /// This will be helpful for storing statistics during the game.
        /// </summary>
        public string Gamertag
        {
            // ?. gives null instead of throwing when no gamer is returned for index.
            get { return SignedInGamer.SignedInGamers[index]?.Gamertag; }
        }

        public PlayerData()
        {
            index = PlayerIndex.One;
        }

        /// <summary>
        /// The parameter hides the index field, so this checks the player passed in, not Index.
        /// </summary>
        public bool IsAbleToPurchaseContent(PlayerIndex index)
        {
            // The answer comes from the first signed-in gamer at that index. If no gamer is signed
            // in there, the result is false.
            foreach (SignedInGamer gamer in SignedInGamer.SignedInGamers)
            {
                if (gamer.PlayerIndex == index)
                {
                    if (gamer.Privileges.AllowPurchaseContent == true)
                    {
                        return true;
                    }
                    else
                        return false;
                }
            }
            return false;
        }
    }
}
