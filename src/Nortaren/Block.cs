using System;

namespace Nortaren
{
    /// <summary>
    /// A wall set by the player between cell (i,j) and its neighbour: the cell below when
    /// horizontal, the cell to the right otherwise.
    /// </summary>
    [Serializable]
    public class Block
    {
        public int i;
        public int j;
        public bool horizontal;

        public Block(int _i, int _j, bool _horizontal)
        {
            i = _i;
            j = _j;
            horizontal = _horizontal;
        }
    }
}
