/*
 * Stores an int, a string and an int, set only by its constructor.
 */
namespace Nortaren
{
	public struct ComboArray
	{
		int a;
		string s;
		int c;

		public ComboArray(int _a, string _s, int _c)
		{
			a = _a;
			s = _s;
			c = _c;
		}
}
}
