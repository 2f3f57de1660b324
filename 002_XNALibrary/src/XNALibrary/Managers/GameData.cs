/*
 * Holds match setup and turn flags, with player one taking the first turn.
 */
namespace XNALibrary
{
    public class GameData
    {
        public bool onePlayer;
        public int p1Color;
        public int p2Color;

        public bool p1Turn = true;
        public bool p2Turn;
        public bool aiTurn;
    }
}
