/*
 * Describes a rectangle of cells by two opposite corners given in any order; the min and max
 * getters normalise the corners so the containment test works either way round.
 */
using System;

namespace Nortaren
{
	public class CellsArea
	{
		int i1;
		int j1;
		int i2;
		int j2;

		public CellsArea(int _i1, int _j1, int _i2, int _j2)
		{
			i1 = _i1;
			j1 = _j1;
			i2 = _i2;
			j2 = _j2;
		}

		public int GetMinI()
		{
			return Math.Min(i1, i2);
        }
		public int GetMaxI()
		{
			return Math.Max(i1, i2);
		}
		public int GetMinJ()
		{
			return Math.Min(j1, j2);
		}
		public int GetMaxJ()
		{
			return Math.Max(j1, j2);
		}

		/// <summary>
		/// Bounds are inclusive: corners (3,1) and (1,4) contain both (2,2) and (3,4).
		/// </summary>
		public bool IsCellInArea(int i, int j)
        {
			if (i >= GetMinI() && i <= GetMaxI() && j >= GetMinJ() && j <= GetMaxJ())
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
