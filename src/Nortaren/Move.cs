/*
 * Records one board move as a type code plus up to two cell coordinates. The class is marked
 * serializable, so a move can be stored with its public fields.
 */
using System;
using Xamarin.Forms;

namespace Nortaren
{
    [Serializable]
    public class Move
    {
        public int type;// 0 - steine-tausch; 1 - horizontally move; 2 - vertically move
        public int i1;
        public int j1;
        public int i2;
        public int j2;

        /// <summary>
        /// All fields stay 0 here, which reads as a type-0 move of cell (0,0) with itself.
        /// </summary>
        public Move() { }
        public Move(int _i1, int _j1, int _i2, int _j2)
        {
            type = 0;
            i1 = _i1;
            j1 = _j1;
            i2 = _i2;
            j2 = _j2;
        }
        public Move(int _type, int _i1, int _j1, int _i2, int _j2)
        {
            type = _type;
            i1 = _i1;
            j1 = _j1;
            i2 = _i2;
            j2 = _j2;
        }
        /// <summary>
        /// This is a single-cell shift, so the second coordinate pair is set to -1 because only one
        /// cell is named.
        /// </summary>
        public Move(int _i1, int _j1, bool horizontal)
        {
            if (horizontal)
            {
                type = 1;
            }
            else
            {
                type = 2;
            }
            i1 = _i1;
            j1 = _j1;
            i2 = -1;
            j2 = -1;
        }
    }
}
