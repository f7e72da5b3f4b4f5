using System;

namespace Nortaren
{
    /// <summary>
    /// Progress for one level: how many times it was started, and its best time in ms, where 0
    /// means never won.
    /// </summary>
    [Serializable]
    public class Game
    {
        public int firstTime;
        public int plays;
        public int recordTime;

        public Game()
        {
            plays = 0;
            recordTime = 0;
        }

        public Game(int number)
        {
            plays = number;
            recordTime = 0;
        }

        public void AddOnePlay()
        {
            plays += 1;
        }
        /// <summary>
        /// Keeps the first winning time once and the lowest non-zero time, so the first win is
        /// always recorded; returns whether the time is a record.
        /// </summary>
        public bool Won(int time)
        {
            if (firstTime == 0)
            {
                firstTime = time;
            }
            if (recordTime == 0 || recordTime > time)
            {
                recordTime = time;
                return true;
            }
            return false;
        }
    }
}
