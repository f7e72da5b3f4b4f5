/*
 * Describes a pair of cells (i1,j1) and (i2,j2) with a solve label, which defaults to
 * Constants.SOLVE_PLAYER unless it is passed in or copied. Equality ignores the order of the two
 * cells and ignores the label. The orientation checks compare only the i coordinates: a pair whose
 * i values differ counts as horizontal, and a pair with equal i counts as vertical.
 */
using System;
namespace Nortaren
{
    [Serializable]
    public class Combo
    {
        public int i1;
        public int j1;
        public int i2;
        public int j2;
        public string solve;

        /// <summary>
        /// The coordinates stay 0, so until the fields are set this pair is cell (0,0) twice.
        /// </summary>
        public Combo()
        {
            solve = Constants.SOLVE_PLAYER;
        }
        /// <summary>
        /// _combo must be non-null.
        /// </summary>
        public Combo(Combo _combo)
        {
            i1 = _combo.i1;
            j1 = _combo.j1;
            i2 = _combo.i2;
            j2 = _combo.j2;
            solve = _combo.solve;
        }
        public Combo(int _i1, int _j1, int _i2, int _j2)
        {
            i1 = _i1;
            j1 = _j1;
            i2 = _i2;
            j2 = _j2;
            solve = Constants.SOLVE_PLAYER;
        }
        public Combo(int _i1, int _j1, int _i2, int _j2, string _solve)
        {
            i1 = _i1;
            j1 = _j1;
            i2 = _i2;
            j2 = _j2;
            solve = _solve;
        }
        public override string ToString()
        {
            return "[" + i1.ToString() + ", " + j1.ToString() + "] + [" + i2.ToString() + ", " + j2.ToString() + "]: " + solve;
        }
        /// <summary>
        /// Swapped ends match, so [1,2]+[2,2] equals [2,2]+[1,2]. The solve label is not compared,
        /// and combo2 must be non-null.
        /// </summary>
        public bool EqualCombo(Combo combo2)
        {
            if ((this.i1 == combo2.i1 && this.j1 == combo2.j1 && this.i2 == combo2.i2 && this.j2 == combo2.j2) ||
                (this.i1 == combo2.i2 && this.j1 == combo2.j2 && this.i2 == combo2.i1 && this.j2 == combo2.j1))
            {
                return true;
            }
            else
            {
                return false;
            }  
        }
        /// <summary>
        /// When horizontal is true, the i values must be blockI and blockI+1 in either order, with
        /// both j equal to blockJ. Otherwise the j values must be blockJ and blockJ+1, with both i
        /// equal to blockI.
        /// </summary>
        public bool IsBlockInCombo(int blockI, int blockJ, bool horizontal)
        {
            if (horizontal)
            {
                if (Math.Min(i1,i2)==blockI && Math.Max(i1,i2)==(blockI+1) && j1==blockJ && j2==blockJ)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if (i1 == blockI && i2 == blockI && Math.Min(j1,j2)== blockJ && Math.Max(j1, j2) == (blockJ+1))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        public bool IsCellInCombo(int i, int j)
        {
            if ((i == i1 && j == j1) || (i == i2 && j == j2))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public bool IsComboHorizontal()
        {
            if (this.i1 == this.i2)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        public bool IsComboVertical()
        {
            if (this.i1 == this.i2)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


    }
}
