/*
 * Holds one list of games per difficulty level; the constructor creates six slots, each left null.
 */
using System;
using System.Collections.Generic;

namespace Nortaren
{
    [Serializable]
    public class Games
    {
        public List<Game>[] gamesDifficulty;

        public Games()
        {
            gamesDifficulty = new List<Game>[6];
        }
    }
}
