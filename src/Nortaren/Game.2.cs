using System;

namespace Nortaren
{
    [Serializable]
    public class Game
    {
        public int firstTime;
        public int recordTime;
        public int plays;

        public Game()
        {
            firstTime = 0;
            recordTime = 0;
            plays = 0;
        }

        public Game(int _plays)
        {
            firstTime = 0;
            recordTime = 0;
            plays = _plays;
        }

        public void AddOnePlay()
        {
            plays++;
        }

        public bool Won(int lastTime)
        {
            // The first finishing time is kept only once, since 0 means no win was recorded yet.
            if (firstTime == 0)
            {
                firstTime = lastTime;
            }
            // A time of 0 counts as no record, so the first win always sets a record and returns
            // true.
            if (lastTime < recordTime || recordTime == 0)
            {
                recordTime = lastTime;
                return true;
            }
            return false;
        }
    }
}
