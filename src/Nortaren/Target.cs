/*
 * Tracks a target value and a usage counter; IsUnused and IsUsed split on zero, so a negative
 * count is neither.
 */
namespace Nortaren
{
    public class Target
    {
        public int value;
        public int used;

        public Target(int Value)
        {
            value = Value;
            used = 0;
        }

        public bool IsUnused()
        {
            if (used == 0) { return true; } else { return false; }
        }
        public bool IsUsed()
        {
            if (used > 0) { return true; } else { return false; }
        }
    }
}
