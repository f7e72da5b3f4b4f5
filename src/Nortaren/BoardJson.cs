/*
 * Holds a board as plain data: a side length, a flat cell grid, targets and solve labels, all
 * public fields of a [Serializable] type. Both filling constructors allocate new arrays and copy
 * into them element by element, so the result shares no array with its source.
 */
using System;
namespace Nortaren
{
    [Serializable]
    public class BoardJson
    {
        public int size;
        public int[] cells;
        public int[] targets;
        public string[] solves;

        public BoardJson()
        {
        }
        /// <summary>
        /// copiedBoardJson and its three arrays must be non-null, with cells no longer than
        /// size*size and targets no longer than half that, or a loop throws.
        /// </summary>
        public BoardJson(BoardJson copiedBoardJson)
        {
            size = copiedBoardJson.size;

            cells = new int[size * size];
            for (var i = 0; i < copiedBoardJson.cells.Length; i++)
            {
                cells[i] = copiedBoardJson.cells[i];
            }

            // For size 5, (int)12.5 gives 12 slots; any slots the source does not fill stay 0.
            targets = new int[(int)(size * size * 0.5)];
            for (var i = 0; i < copiedBoardJson.targets.Length; i++)
            {
                targets[i] = copiedBoardJson.targets[i];
            }

            solves = new string[copiedBoardJson.solves.Length];
            for (var i = 0; i < copiedBoardJson.solves.Length; i++)
            {
                solves[i] = copiedBoardJson.solves[i];
            }
        }
        public BoardJson(int _size, int[] _cells, int[] _targets, string[] _solves)
        {
            size = _size;

            cells = new int[size * size];
            for (var i = 0; i < _cells.Length; i++)
            {
                cells[i] = _cells[i];
            }

            targets = new int[(int)(size * size * 0.5)];
            for (var i = 0; i < _targets.Length; i++)
            {
                targets[i] = _targets[i];
            }

            solves = new string[_solves.Length];
            for (var i = 0; i < _solves.Length; i++)
            {
                solves[i] = _solves[i];
            }
        }
    }
}
