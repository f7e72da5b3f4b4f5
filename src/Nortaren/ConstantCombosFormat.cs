/*
 * Declares an internal partial class whose public parameterless constructor does nothing.
 */
namespace Nortaren
{
    internal partial class ConstantCombosFormat
    {
        public ConstantCombosFormat()
        {
        }
    }
}
