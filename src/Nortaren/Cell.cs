/*
 * Represents one board cell with its number and a use counter; the cell counts as used once the
 * counter is positive or its value is -1.
 */
namespace Nortaren
{
    public class Cell
    {
        public int value;
        public int used;

        public Cell(int Value)
        {
            value = Value;
        }
        public bool IsUnused()
        {
            return !IsUsed();
        }
        public bool IsUsed()
        {
            return used > 0 || value == -1;
        }
        /// <summary>
        /// A cell with value -1 and used 0 prints "-1", not "0".
        /// </summary>
        public override string ToString()
        {
            if (used > 0)
            {
                return "0";
            }
            else
            {
                return value.ToString();
            }
        }
    }
}
