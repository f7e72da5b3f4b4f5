/*
 * Finds ways to cover a rectangular board of cells with numbered pieces and stores each full cover
 * as a flat int array. In that array every cell holds the 1-based order number of the piece
 * covering it. The constructor works out the piece count from the board area. For most counts it
 * tries every sequence of piece shapes through nested loops; for the two largest counts it draws
 * random sequences until 200 succeed. Each CheckCombo method starts from an empty board and calls
 * AddPiece once per piece, and AddPiece anchors each piece at the first free cell found by
 * GetNextFreePosition and uses GetRow to keep horizontal steps inside one row. Accepted arrays
 * collect in combos, which ViewAllCombos formats through ConvertIntArrayToExcelString and passes
 * to DisplayLog.
 */
using System;
using System.Collections.Generic;

namespace Nortaren
{
    /// <summary>
    /// All work happens during construction: once the constructor returns, combos already holds
    /// every accepted layout.
    /// </summary>
    class AllCombos
    {
        /// <summary>
        /// Used only in the cell count gridSizeX * gridSizeY; placement and row tests rely on
        /// gridSizeY alone.
        /// </summary>
        int gridSizeX;
        /// <summary>
        /// Row width of the flat board: AddPiece moves one row down by adding gridSizeY, and GetRow
        /// divides by it. With sizeX 2 and sizeY 3 the six cells form two rows of three.
        /// </summary>
        int gridSizeY;
        /// <summary>
        /// Number of pieces each layout holds. It picks which constructor case runs and sets the
        /// length of the counter array in ConvertIntArrayToExcelString.
        /// </summary>
        int nbCombos;
        /// <summary>
        /// Inclusive range of piece codes the search tries. Only a comboSize of 2 sets them, to the
        /// two-cell codes 7 and 8. Otherwise both keep the default 0, so each loop runs once with
        /// code 0, which AddPiece handles by marking a single cell.
        /// </summary>
        int startPiece;
        int endPiece;
        /// <summary>
        /// Accepted layouts in the order found. List.Add makes no duplicate check, so the random
        /// cases can store the same layout more than once.
        /// </summary>
        List<int[]> combos;

        /// <summary>
        /// Runs the whole search at once. comboSize is the number of cells per piece; with codes 7
        /// and 8 each piece covers two cells, so a 4x4 board gives 16 / 2 = 8 pieces and reaches
        /// case 8.
        /// </summary>
        public AllCombos(int sizeX, int sizeY, int comboSize)
        {
            // Counts successful random draws; only the case 32 and case 40 loops use it.
            int comboCount = 0;

            combos = new List<int[]>();
            gridSizeX = sizeX;
            gridSizeY = sizeY;
            // Codes 7 and 8 are the two-cell shapes in AddPiece; codes 1 to 6 cover three cells
            // each and fall outside this range.
            if (comboSize == 2)
            {
                startPiece = 7;
                endPiece = 8;
            }
            // An odd cell count leaves one cell uncovered, so that cell is taken off before
            // dividing: a 5x5 board gives (25 - 1) / 2 = 12 pieces. Integer division also drops
            // any remainder when the count is not a multiple of comboSize.
            if ((gridSizeX * gridSizeY) % 2 == 0)
            {
                nbCombos = (gridSizeX * gridSizeY) / comboSize;
            } else
            {
                nbCombos = ((gridSizeX * gridSizeY) -1) / comboSize;
            }
            // Only the listed piece counts are handled. Any other count, such as the 4 of a 2x4
            // board with comboSize 2, skips every case and leaves combos empty.
            switch (nbCombos)
            {
                // One piece, so the board has two cells. On a 1x2 board (sizeY 2) code 8 fits, and
                // code 7 fails because cell 0 + 2 is past the end. On a 2x1 board code 7 fits and
                // code 8 fails the row test, so either board yields one layout.
                case 1:
                    for (int i = startPiece; i <= endPiece; i++)
                    {
                        CheckCombo1(i);
                    }
                    break;
                // Every ordered pair of codes is tried, 4 calls for two codes. On a 2x2 board
                // (7,7) gives two vertical pieces and (8,8) two horizontal ones. (7,8) and (8,7)
                // fail inside AddPiece, so two layouts are stored.
                case 2:
                    for (int i = startPiece; i <= endPiece; i++)
                    {
                        for (int j = startPiece; j <= endPiece; j++)
                        {
                            CheckCombo2(i, j);
                        }
                    }
                    break;
                // One loop per piece, so every sequence of codes is tried in order; the nth loop
                // variable supplies the shape placed at the nth free cell.
                case 3:
                    for (int i = startPiece; i <= endPiece; i++)
                    {
                        for (int j = startPiece; j <= endPiece; j++)
                        {
                            for (int k = startPiece; k <= endPiece; k++)
                            { 
                                CheckCombo3(i, j, k);
                            }
                        }
                    }
                    break;
                // Eight pieces: with two codes this makes 2^8 = 256 calls to CheckCombo8, most of
                // which stop at the first piece that does not fit.
                case 8:
                    for (int i = startPiece; i <= endPiece; i++)
                    {
                        for (int j = startPiece; j <= endPiece; j++)
                        {
                            for (int k = startPiece; k <= endPiece; k++)
                            {
                                for (int n = startPiece; n <= endPiece; n++)
                                {
                                    for (int p = startPiece; p <= endPiece; p++)
                                    {
                                        for (int q = startPiece; q <= endPiece; q++)
                                        {
                                            for (int r = startPiece; r <= endPiece; r++)
                                            {
                                                for (int s = startPiece; s <= endPiece; s++)
                                                {
                                                    CheckCombo8(i, j, k, n, p, q, r, s);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                // Twelve pieces, 2^12 = 4096 calls with two codes. The argument order i, j, k, m,
                // n and so on gives the shapes for pieces 1 to 12 in placement order.
                case 12:
                    for (int i = startPiece; i <= endPiece; i++)
                    {
                        for (int j = startPiece; j <= endPiece; j++)
                        {
                            for (int k = startPiece; k <= endPiece; k++)
                            {
                                for (int m = startPiece; m <= endPiece; m++)
                                {
                                    for (int n = startPiece; n <= endPiece; n++)
                                    {
                                        for (int p = startPiece; p <= endPiece; p++)
                                        {
                                            for (int q = startPiece; q <= endPiece; q++)
                                            {
                                                for (int r = startPiece; r <= endPiece; r++)
                                                {
                                                    for (int s = startPiece; s <= endPiece; s++)
                                                    {
                                                        for (int t = startPiece; t <= endPiece; t++)
                                                        {
                                                            for (int u = startPiece; u <= endPiece; u++)
                                                            {
                                                                for (int v = startPiece; v <= endPiece; v++)
                                                                {
                                                                    CheckCombo12(i, j, k, m, n, p, q, r, s, t, u, v);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                // Eighteen pieces, 2^18 = 262,144 calls with two codes.
                case 18:
                    for (int i = startPiece; i <= endPiece; i++)
                    {
                        for (int j = startPiece; j <= endPiece; j++)
                        {
                            for (int k = startPiece; k <= endPiece; k++)
                            {
                                for (int m = startPiece; m <= endPiece; m++)
                                {
                                    for (int n = startPiece; n <= endPiece; n++)
                                    {
                                        for (int p = startPiece; p <= endPiece; p++)
                                        {
                                            for (int q = startPiece; q <= endPiece; q++)
                                            {
                                                for (int r = startPiece; r <= endPiece; r++)
                                                {
                                                    for (int s = startPiece; s <= endPiece; s++)
                                                    {
                                                        for (int t = startPiece; t <= endPiece; t++)
                                                        {
                                                            for (int u = startPiece; u <= endPiece; u++)
                                                            {
                                                                for (int v = startPiece; v <= endPiece; v++)
                                                                {
                                                                    for (int a = startPiece; a <= endPiece; a++)
                                                                    {
                                                                        for (int b = startPiece; b <= endPiece; b++)
                                                                        {
                                                                            for (int c = startPiece; c <= endPiece; c++)
                                                                            {
                                                                                for (int d = startPiece; d <= endPiece; d++)
                                                                                {
                                                                                    for (int e = startPiece; e <= endPiece; e++)
                                                                                    {
                                                                                        for (int f = startPiece; f <= endPiece; f++)
                                                                                        {
                                                                                            CheckCombo18(i, j, k, m, n, p, q, r, s, t, u, v, a, b, c, d, e, f);
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                // Twenty-four pieces, 2^24 = 16,777,216 calls with two codes, each allocating a
                // fresh board array.
                case 24:
                    for (int i = startPiece; i <= endPiece; i++)
                    {
                        for (int j = startPiece; j <= endPiece; j++)
                        {
                            for (int k = startPiece; k <= endPiece; k++)
                            {
                                for (int m = startPiece; m <= endPiece; m++)
                                {
                                    for (int n = startPiece; n <= endPiece; n++)
                                    {
                                        for (int p = startPiece; p <= endPiece; p++)
                                        {
                                            for (int q = startPiece; q <= endPiece; q++)
                                            {
                                                for (int r = startPiece; r <= endPiece; r++)
                                                {
                                                    for (int s = startPiece; s <= endPiece; s++)
                                                    {
                                                        for (int t = startPiece; t <= endPiece; t++)
                                                        {
                                                            for (int u = startPiece; u <= endPiece; u++)
                                                            {
                                                                for (int v = startPiece; v <= endPiece; v++)
                                                                {
                                                                    for (int a = startPiece; a <= endPiece; a++)
                                                                    {
                                                                        for (int b = startPiece; b <= endPiece; b++)
                                                                        {
                                                                            for (int c = startPiece; c <= endPiece; c++)
                                                                            {
                                                                                for (int d = startPiece; d <= endPiece; d++)
                                                                                {
                                                                                    for (int e = startPiece; e <= endPiece; e++)
                                                                                    {
                                                                                        for (int f = startPiece; f <= endPiece; f++)
                                                                                        {
                                                                                            for (int g = startPiece; g <= endPiece; g++)
                                                                                            {
                                                                                                for (int h = startPiece; h <= endPiece; h++)
                                                                                                {
                                                                                                    for (int i2 = startPiece; i2 <= endPiece; i2++)
                                                                                                    {
                                                                                                        for (int j2 = startPiece; j2 <= endPiece; j2++)
                                                                                                        {
                                                                                                            for (int k2 = startPiece; k2 <= endPiece; k2++)
                                                                                                            {
                                                                                                                for (int l2 = startPiece; l2 <= endPiece; l2++)
                                                                                                                {
                                                                                                                    CheckCombo24(i, j, k, m, n, p, q, r, s, t, u, v, a, b, c, d, e, f, g, h, i2, j2, k2, l2);
                                                                                                                }
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;

                // For 32 and 40 pieces the full product of codes is not walked. Random sequences
                // are drawn instead until 200 of them give a full layout. The loop has no limit on
                // failed draws; it runs until that count is reached.
                case 32:
                    Random rng = new Random();
                    do
                    {
                        // Random.Next excludes its upper bound, so endPiece + 1 lets every code
                        // from startPiece through endPiece be drawn, here 7 or 8. Arguments are
                        // evaluated left to right, giving the codes for pieces 1 to 32 in draw
                        // order.
                        if (CheckCombo32(rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1),
                            rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1),
                            rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1),
                            rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1),
                            rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1),
                            rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1),
                            rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1)))
                        {
                            // Counts only layouts CheckCombo32 accepted; a repeat of an earlier
                            // layout counts again.
                            comboCount++;
                        }
                    } while (comboCount < 200);
                    break;

                case 40:
                    // Switch sections share one scope, so this assigns a new instance to the rng
                    // variable declared under case 32.
                    rng = new Random();
                    do
                    {
                        // Same scheme as case 32 with 40 draws per attempt; on a 9x9 board one
                        // cell stays uncovered, so the 81 cells hold 40 two-cell pieces.
                        if (CheckCombo40(rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1),
                            rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1),
                            rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1),
                            rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1),
                            rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1),
                            rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1),
                            rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1),
                            rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1), rng.Next(startPiece, endPiece + 1)))
                        {
                            comboCount++;
                        }
                    } while (comboCount < 200);
                    break;
            }
            // Runs after every case, and also when no case matched, in which case combos is empty.
            ViewAllCombos();
        }

        /// <summary>
        /// The body is empty, so messages go nowhere. Callers still build their strings first, so
        /// formatting work and any exception it throws happen before this call.
        /// </summary>
        private void DisplayLog(string message)
        {
        }

        /// <summary>
        /// Joins cell values with no separator: {1,1,2,2} gives "1122". Values of two or more
        /// digits run together, so {1,12} and {11,2} both give "112".
        /// </summary>
        private string ConvertArrayIntoString (int[] array)
        {
            string cells = "";
            for (int i = 0; i < array.Length; i++)
            {
                cells += array[i].ToString();
            }
            return cells;
        }

        /// <summary>
        /// Comma-separated cell values: {1,1,-1,2,2} gives "1,1,-1,2,2".
        /// </summary>
        private string ConvertIntArrayToStringJoin(int[] array)
        {
            return String.Join(",", array);
        }

        /// <summary>
        /// Labels each cell as piece.occurrence, so the first and second cell of a piece can be
        /// told apart. For {1,1,2,2} with nbCombos 2 the result is "1.1,1.2,2.1,2.2", and a -1 cell
        /// prints as "-1".
        /// </summary>
        private string ConvertIntArrayToExcelString(int[] array)
        {
            string cells = "";
            // nbPieces[k] counts how many cells of piece k + 1 have been seen so far; piece
            // numbers start at 1, hence the - 1 index.
            int[] nbPieces = new int[nbCombos];
            // Stops one short of the end so the last cell can be written without a trailing comma.
            for (int i = 0; i < array.Length - 1; i++)
            {
                if (array[i] != -1)
                {
                    if (array[i] - 1 < nbCombos)
                    {
                        nbPieces[array[i] - 1]++;
                    }
                    // Uses the count just incremented, so the first cell of a piece shows .1.
                    cells += array[i].ToString() + "." + nbPieces[array[i] - 1].ToString() + ",";
                }
                else
                {
                    cells += "-1,";
                }
            }
            // The last cell was not counted in the loop, so 1 is added to its piece's count: in
            // {1,1,2,2} piece 2 has count 1 after the loop, and its last cell prints as 2.2.
            cells += array[array.Length - 1].ToString() + "." + (nbPieces[array[array.Length - 1] - 1] + 1).ToString();
            return cells;
        }

        /// <summary>
        /// Each CheckCombo method follows one pattern. It takes a fresh board, calls AddPiece once
        /// per argument with piece numbers counting up from 1, and stops at the first null. It then
        /// scans for any cell still 0, and only a board with none left is stored in combos.
        /// </summary>
        private bool CheckCombo1(int p1)
        {
            // A new int array starts with every cell 0, meaning free.
            int[] cells = new int[gridSizeX * gridSizeY];

            // Code 3 reaches one column left of its anchor, and the first piece is always anchored
            // at cell 0 in the leftmost column, so it can never come first; it is turned down
            // before any work.
            if (p1 == 3) return false;
            // AddPiece fills the array in place and returns the same array, or null when the shape
            // does not fit. The third argument becomes the value written into the covered cells.
            cells = AddPiece(p1, cells, 1);
            if (cells == null) return false;

            // Turns down a layout that leaves any cell free, for example when a code with no shape
            // in AddPiece marks only its anchor cell.
            for (int g = 0; g < cells.Length; g++)
            {
                if (cells[g] == 0)
                {
                    return false;
                }
            }
            // Each call allocates its own array, so a stored layout is not touched by later calls.
            combos.Add(cells);
            return true;
        }

        /// <summary>
        /// Pieces go down in argument order, each at the first free cell the earlier ones leave, so
        /// where p2 lands depends on p1.
        /// </summary>
        private bool CheckCombo2(int p1, int p2)
        {
            int[] cells = new int[gridSizeX * gridSizeY];

            if (p1 == 3) return false;
            cells = AddPiece(p1, cells, 1);
            if (cells == null) return false;

            cells = AddPiece(p2, cells, 2);
            if (cells == null) return false;

            for (int g = 0; g < cells.Length; g++)
            {
                if (cells[g] == 0)
                {
                    return false;
                }
            }
            combos.Add(cells);
            return true;
        }

        /// <summary>
        /// Three pieces, for a six-cell board with comboSize 2, such as 2x3 or 3x2.
        /// </summary>
        private bool CheckCombo3(int p1, int p2, int p3)
        {
            int[] cells = new int[gridSizeX * gridSizeY];

            if (p1 == 3) return false;
            cells = AddPiece(p1, cells, 1);
            if (cells == null) return false;

            cells = AddPiece(p2, cells, 2);
            if (cells == null) return false;

            cells = AddPiece(p3, cells, 3);
            if (cells == null) return false;

            for (int g = 0; g < cells.Length; g++)
            {
                if (cells[g] == 0)
                {
                    return false;
                }
            }
            combos.Add(cells);
            return true;
        }

        /// <summary>
        /// Eight pieces, for a 16-cell board such as 4x4; no cell is reserved, so nothing is marked
        /// -1.
        /// </summary>
        private bool CheckCombo8(int p1, int p2, int p3, int p4, int p5, int p6, int p7, int p8)
        {
            int[] cells = new int[gridSizeX * gridSizeY];
            if (p1 == 3) return false;
            cells = AddPiece(p1, cells, 1);
            if (cells == null) return false;

            cells = AddPiece(p2, cells, 2);
            if (cells == null) return false;

            cells = AddPiece(p3, cells, 3);
            if (cells == null) return false;

            cells = AddPiece(p4, cells, 4);
            if (cells == null) return false;

            cells = AddPiece(p5, cells, 5);
            if (cells == null) return false;

            cells = AddPiece(p6, cells, 6);
            if (cells == null) return false;

            cells = AddPiece(p7, cells, 7);
            if (cells == null) return false;

            cells = AddPiece(p8, cells, 8);
            if (cells == null) return false;

            for (int g = 0; g < cells.Length; g++)
            {
                if (cells[g] == 0)
                {
                    return false;
                }
            }
            combos.Add(cells);
            return true;
        }

        /// <summary>
        /// Twelve pieces, matching a 24-cell or a 25-cell board with comboSize 2.
        /// </summary>
        private bool CheckCombo12(int p1, int p2, int p3, int p4, int p5, int p6, int p7, int p8, int p9, int p10, int p11, int p12)
        {
            int[] cells = new int[gridSizeX * gridSizeY];
            // On an odd cell count the cell is marked -1 before any piece is placed, so
            // GetNextFreePosition skips it. On a 5x5 board, index 12 is the centre cell.
            if (cells.Length % 2 == 1) cells[12] = -1;
            if (p1 == 3) return false;
            cells = AddPiece(p1, cells, 1);
            if (cells == null) return false;

            cells = AddPiece(p2, cells, 2);
            if (cells == null) return false;

            cells = AddPiece(p3, cells, 3);
            if (cells == null) return false;

            cells = AddPiece(p4, cells, 4);
            if (cells == null) return false;

            cells = AddPiece(p5, cells, 5);
            if (cells == null) return false;

            cells = AddPiece(p6, cells, 6);
            if (cells == null) return false;

            cells = AddPiece(p7, cells, 7);
            if (cells == null) return false;

            cells = AddPiece(p8, cells, 8);
            if (cells == null) return false;

            cells = AddPiece(p9, cells, 9);
            if (cells == null) return false;

            cells = AddPiece(p10, cells, 10);
            if (cells == null) return false;

            cells = AddPiece(p11, cells, 11);
            if (cells == null) return false;

            cells = AddPiece(p12, cells, 12);
            if (cells == null) return false;

            // The reserved -1 cell is not 0, so it passes this scan.
            for (int g = 0; g < cells.Length; g++)
            {
                if (cells[g] == 0)
                {
                    return false;
                }
            }

            combos.Add(cells);
            return true;
        }

        /// <summary>
        /// Eighteen pieces, for a 36-cell board such as 6x6; no cell is reserved here.
        /// </summary>
        private bool CheckCombo18(int p1, int p2, int p3, int p4, int p5, int p6, int p7, int p8, int p9, int p10, int p11, int p12, int p13, int p14, int p15, int p16, int p17, int p18)
        {
            int[] cells = new int[gridSizeX * gridSizeY];

            if (p1 == 3) return false;
            cells = AddPiece(p1, cells, 1);
            if (cells == null) return false;

            cells = AddPiece(p2, cells, 2);
            if (cells == null) return false;

            cells = AddPiece(p3, cells, 3);
            if (cells == null) return false;

            cells = AddPiece(p4, cells, 4);
            if (cells == null) return false;

            cells = AddPiece(p5, cells, 5);
            if (cells == null) return false;

            cells = AddPiece(p6, cells, 6);
            if (cells == null) return false;

            cells = AddPiece(p7, cells, 7);
            if (cells == null) return false;

            cells = AddPiece(p8, cells, 8);
            if (cells == null) return false;

            cells = AddPiece(p9, cells, 9);
            if (cells == null) return false;

            cells = AddPiece(p10, cells, 10);
            if (cells == null) return false;

            cells = AddPiece(p11, cells, 11);
            if (cells == null) return false;

            cells = AddPiece(p12, cells, 12);
            if (cells == null) return false;

            cells = AddPiece(p13, cells, 13);
            if (cells == null) return false;

            cells = AddPiece(p14, cells, 14);
            if (cells == null) return false;

            cells = AddPiece(p15, cells, 15);
            if (cells == null) return false;

            cells = AddPiece(p16, cells, 16);
            if (cells == null) return false;

            cells = AddPiece(p17, cells, 17);
            if (cells == null) return false;

            cells = AddPiece(p18, cells, 18);
            if (cells == null) return false;

            for (int g = 0; g < cells.Length; g++)
            {
                if (cells[g] == 0)
                {
                    return false;
                }
            }
            combos.Add(cells);
            return true;
        }

        /// <summary>
        /// Twenty-four pieces, matching a 48-cell or a 49-cell board with comboSize 2.
        /// </summary>
        private bool CheckCombo24(int p1, int p2, int p3, int p4, int p5, int p6, int p7, int p8, int p9, int p10, int p11, int p12, int p13, int p14, int p15, int p16, int p17, int p18, int p19, int p20, int p21, int p22, int p23, int p24)
        {
            int[] cells = new int[gridSizeX * gridSizeY];

            // On a 7x7 board, index 24 is the centre cell. It is marked before placing pieces so
            // it stays uncovered; an even cell count has no such cell.
            if (cells.Length % 2 == 1) cells[24] = -1;
            if (p1 == 3) return false;
            cells = AddPiece(p1, cells, 1);
            if (cells == null) return false;

            cells = AddPiece(p2, cells, 2);
            if (cells == null) return false;

            cells = AddPiece(p3, cells, 3);
            if (cells == null) return false;

            cells = AddPiece(p4, cells, 4);
            if (cells == null) return false;

            cells = AddPiece(p5, cells, 5);
            if (cells == null) return false;

            cells = AddPiece(p6, cells, 6);
            if (cells == null) return false;

            cells = AddPiece(p7, cells, 7);
            if (cells == null) return false;

            cells = AddPiece(p8, cells, 8);
            if (cells == null) return false;

            cells = AddPiece(p9, cells, 9);
            if (cells == null) return false;

            cells = AddPiece(p10, cells, 10);
            if (cells == null) return false;

            cells = AddPiece(p11, cells, 11);
            if (cells == null) return false;

            cells = AddPiece(p12, cells, 12);
            if (cells == null) return false;

            cells = AddPiece(p13, cells, 13);
            if (cells == null) return false;

            cells = AddPiece(p14, cells, 14);
            if (cells == null) return false;

            cells = AddPiece(p15, cells, 15);
            if (cells == null) return false;

            cells = AddPiece(p16, cells, 16);
            if (cells == null) return false;

            cells = AddPiece(p17, cells, 17);
            if (cells == null) return false;

            cells = AddPiece(p18, cells, 18);
            if (cells == null) return false;

            cells = AddPiece(p19, cells, 19);
            if (cells == null) return false;

            cells = AddPiece(p20, cells, 20);
            if (cells == null) return false;

            cells = AddPiece(p21, cells, 21);
            if (cells == null) return false;

            cells = AddPiece(p22, cells, 22);
            if (cells == null) return false;

            cells = AddPiece(p23, cells, 23);
            if (cells == null) return false;

            cells = AddPiece(p24, cells, 24);
            if (cells == null) return false;

            for (int g = 0; g < cells.Length; g++)
            {
                if (cells[g] == 0)
                {
                    return false;
                }
            }
            combos.Add(cells);
            return true;
        }

        /// <summary>
        /// Thirty-two pieces, for a 64-cell board such as 8x8; called only from the random loop,
        /// with fresh codes drawn for each attempt.
        /// </summary>
        private bool CheckCombo32(int p1, int p2, int p3, int p4, int p5, int p6, int p7, int p8, int p9, int p10, int p11, int p12, int p13, int p14, int p15, int p16, int p17, int p18, int p19, int p20, int p21, int p22, int p23, int p24, int p25, int p26, int p27, int p28, int p29, int p30, int p31, int p32)
        {
            int[] cells = new int[gridSizeX * gridSizeY];

            if (p1 == 3) return false;
            cells = AddPiece(p1, cells, 1);
            if (cells == null) return false;

            cells = AddPiece(p2, cells, 2);
            if (cells == null) return false;

            cells = AddPiece(p3, cells, 3);
            if (cells == null) return false;

            cells = AddPiece(p4, cells, 4);
            if (cells == null) return false;

            cells = AddPiece(p5, cells, 5);
            if (cells == null) return false;

            cells = AddPiece(p6, cells, 6);
            if (cells == null) return false;

            cells = AddPiece(p7, cells, 7);
            if (cells == null) return false;

            cells = AddPiece(p8, cells, 8);
            if (cells == null) return false;

            cells = AddPiece(p9, cells, 9);
            if (cells == null) return false;

            cells = AddPiece(p10, cells, 10);
            if (cells == null) return false;

            cells = AddPiece(p11, cells, 11);
            if (cells == null) return false;

            cells = AddPiece(p12, cells, 12);
            if (cells == null) return false;

            cells = AddPiece(p13, cells, 13);
            if (cells == null) return false;

            cells = AddPiece(p14, cells, 14);
            if (cells == null) return false;

            cells = AddPiece(p15, cells, 15);
            if (cells == null) return false;

            cells = AddPiece(p16, cells, 16);
            if (cells == null) return false;

            cells = AddPiece(p17, cells, 17);
            if (cells == null) return false;

            cells = AddPiece(p18, cells, 18);
            if (cells == null) return false;

            cells = AddPiece(p19, cells, 19);
            if (cells == null) return false;

            cells = AddPiece(p20, cells, 20);
            if (cells == null) return false;

            cells = AddPiece(p21, cells, 21);
            if (cells == null) return false;

            cells = AddPiece(p22, cells, 22);
            if (cells == null) return false;

            cells = AddPiece(p23, cells, 23);
            if (cells == null) return false;

            cells = AddPiece(p24, cells, 24);
            if (cells == null) return false;

            cells = AddPiece(p25, cells, 25);
            if (cells == null) return false;

            cells = AddPiece(p26, cells, 26);
            if (cells == null) return false;

            cells = AddPiece(p27, cells, 27);
            if (cells == null) return false;

            cells = AddPiece(p28, cells, 28);
            if (cells == null) return false;

            cells = AddPiece(p29, cells, 29);
            if (cells == null) return false;

            cells = AddPiece(p30, cells, 30);
            if (cells == null) return false;

            cells = AddPiece(p31, cells, 31);
            if (cells == null) return false;

            cells = AddPiece(p32, cells, 32);
            if (cells == null) return false;

            for (int g = 0; g < cells.Length; g++)
            {
                if (cells[g] == 0)
                {
                    return false;
                }
            }

            // Logs each accepted layout before storing it; with DisplayLog empty, only the string
            // building runs.
            DisplayLog("**************** CELLS: " + ConvertIntArrayToExcelString(cells) + "  *****************");
            combos.Add(cells);
            return true;
        }

        /// <summary>
        /// Forty pieces, matching an 80-cell or an 81-cell board with comboSize 2; called only from
        /// the random loop.
        /// </summary>
        private bool CheckCombo40(int p1, int p2, int p3, int p4, int p5, int p6, int p7, int p8, int p9, int p10, int p11, int p12, int p13, int p14, int p15, int p16, int p17, int p18, int p19, int p20, int p21, int p22, int p23, int p24, int p25, int p26, int p27, int p28, int p29, int p30, int p31, int p32, int p33, int p34, int p35, int p36, int p37, int p38, int p39, int p40)
        {
            int[] cells = new int[gridSizeX * gridSizeY];
            // On a 9x9 board, index 40 is the centre cell. It is marked before placing pieces so
            // it stays uncovered; an even cell count has no such cell.
            if (cells.Length % 2 == 1) cells[40] = -1;
            if (p1 == 3) return false;
            cells = AddPiece(p1, cells, 1);
            if (cells == null) return false;

            cells = AddPiece(p2, cells, 2);
            if (cells == null) return false;

            cells = AddPiece(p3, cells, 3);
            if (cells == null) return false;

            cells = AddPiece(p4, cells, 4);
            if (cells == null) return false;

            cells = AddPiece(p5, cells, 5);
            if (cells == null) return false;

            cells = AddPiece(p6, cells, 6);
            if (cells == null) return false;

            cells = AddPiece(p7, cells, 7);
            if (cells == null) return false;

            cells = AddPiece(p8, cells, 8);
            if (cells == null) return false;

            cells = AddPiece(p9, cells, 9);
            if (cells == null) return false;

            cells = AddPiece(p10, cells, 10);
            if (cells == null) return false;

            cells = AddPiece(p11, cells, 11);
            if (cells == null) return false;

            cells = AddPiece(p12, cells, 12);
            if (cells == null) return false;

            cells = AddPiece(p13, cells, 13);
            if (cells == null) return false;

            cells = AddPiece(p14, cells, 14);
            if (cells == null) return false;

            cells = AddPiece(p15, cells, 15);
            if (cells == null) return false;

            cells = AddPiece(p16, cells, 16);
            if (cells == null) return false;

            cells = AddPiece(p17, cells, 17);
            if (cells == null) return false;

            cells = AddPiece(p18, cells, 18);
            if (cells == null) return false;

            cells = AddPiece(p19, cells, 19);
            if (cells == null) return false;

            cells = AddPiece(p20, cells, 20);
            if (cells == null) return false;

            cells = AddPiece(p21, cells, 21);
            if (cells == null) return false;

            cells = AddPiece(p22, cells, 22);
            if (cells == null) return false;

            cells = AddPiece(p23, cells, 23);
            if (cells == null) return false;

            cells = AddPiece(p24, cells, 24);
            if (cells == null) return false;

            cells = AddPiece(p25, cells, 25);
            if (cells == null) return false;

            cells = AddPiece(p26, cells, 26);
            if (cells == null) return false;

            cells = AddPiece(p27, cells, 27);
            if (cells == null) return false;

            cells = AddPiece(p28, cells, 28);
            if (cells == null) return false;

            cells = AddPiece(p29, cells, 29);
            if (cells == null) return false;

            cells = AddPiece(p30, cells, 30);
            if (cells == null) return false;

            cells = AddPiece(p31, cells, 31);
            if (cells == null) return false;

            cells = AddPiece(p32, cells, 32);
            if (cells == null) return false;

            cells = AddPiece(p33, cells, 33);
            if (cells == null) return false;

            cells = AddPiece(p34, cells, 34);
            if (cells == null) return false;

            cells = AddPiece(p35, cells, 35);
            if (cells == null) return false;

            cells = AddPiece(p36, cells, 36);
            if (cells == null) return false;

            cells = AddPiece(p37, cells, 37);
            if (cells == null) return false;

            cells = AddPiece(p38, cells, 38);
            if (cells == null) return false;

            cells = AddPiece(p39, cells, 39);
            if (cells == null) return false;

            cells = AddPiece(p40, cells, 40);
            if (cells == null) return false;

            // The reserved -1 cell is not 0, so it passes this scan.
            for (int g = 0; g < cells.Length; g++)
            {
                if (cells[g] == 0)
                {
                    return false;
                }
            }

            DisplayLog("**************** CELLS: " + ConvertIntArrayToExcelString(cells) + "  *****************");
            combos.Add(cells);
            return true;
        }
        /// <summary>
        /// Scans in reading order and returns the first index holding 0, or -1 when none does.
        /// Cells holding a piece number and the reserved -1 are both skipped. Because every piece
        /// is anchored here, each shape in AddPiece has its anchor as its earliest cell in this
        /// order.
        /// </summary>
        private int GetNextFreePosition (int[] cells)
        {
            for (int i = 0; i < cells.Length; i++)
            {
                if (cells[i] == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Places one piece with its anchor at the first free cell and writes comboNumber into each
        /// cell it covers. It changes cells in place and returns that same array. It returns null
        /// as soon as a needed cell lies past the end or is already held by a piece (value above
        /// 0). A horizontal step into a different row also returns null. Cells written before a
        /// failure stay written, but callers drop the array on null.
        /// </summary>
        private int [] AddPiece(int piece, int[] cells, int comboNumber)
        {
            int position = GetNextFreePosition(cells);
            // A full board takes no more pieces: the array comes back unchanged and not null, so
            // the caller carries on.
            if (position < 0)
            {
                return cells;
            }
            // The anchor is written before the shape is checked; a code with no case below covers
            // only this cell.
            cells[position] = comboNumber;
            switch (piece)
            {
                // Anchor, the cell to its right and the cell below the anchor. With a row width of
                // 4, anchor 3 would put its right cell at 4, which GetRow puts in row 1, not row
                // 0, so the piece is turned down instead of wrapping.
                case 1:
                    if (position + 1 >= cells.Length || cells[position + 1] > 0 || GetRow(position) != GetRow(position + 1)) 
                    {
                        return null;
                    }
                    cells[position + 1] = comboNumber;
                    // A step down by a full row keeps the column, so only the end of the board is
                    // tested.
                    if (position + gridSizeY >= cells.Length || cells[position + gridSizeY] > 0)
                    {
                        return null;
                    }
                    cells[position + gridSizeY] = comboNumber;
                    break;
                // Anchor, the cell to its right and the cell diagonally below that one.
                case 2:
                    if (position + 1 >= cells.Length || cells[position + 1] > 0 || GetRow(position) != GetRow(position + 1))
                    {
                        return null;
                    }
                    cells[position + 1] = comboNumber;
                    // The diagonal cell must be exactly one row down; with width 4 and anchor 3 it
                    // would be cell 8, in row 2.
                    if (position + gridSizeY + 1 >= cells.Length || cells[position + gridSizeY + 1] > 0 || (GetRow(position) + 1) != GetRow(position + gridSizeY + 1))
                    {
                        return null;
                    }
                    cells[position + gridSizeY + 1] = comboNumber;
                    break;
                // Anchor, the cell below it and the cell left of that one.
                case 3:
                    if (position + gridSizeY >= cells.Length || cells[position + gridSizeY] > 0)
                    {
                        return null;
                    }
                    cells[position + gridSizeY] = comboNumber;
                    // The left cell must share a row with the cell below the anchor. With width 4
                    // and anchor 4, the cell below is 8 in row 2, but its left neighbour 7 is in
                    // row 1, so the piece is turned down.
                    if (position + gridSizeY - 1 >= cells.Length || cells[position + gridSizeY - 1] > 0 || GetRow(position + gridSizeY) != GetRow(position + gridSizeY - 1))
                    {   
                        return null;
                    }
                    cells[position + gridSizeY - 1] = comboNumber;
                    break;
                // Anchor, the cell below it and the cell right of that one.
                case 4:
                    if (position + gridSizeY >= cells.Length || cells[position + gridSizeY] > 0)
                    {
                        return null;
                    }
                    cells[position + gridSizeY] = comboNumber;
                    if (position + gridSizeY + 1 >= cells.Length || cells[position + gridSizeY + 1] > 0 || GetRow(position + gridSizeY) != GetRow(position + gridSizeY + 1))
                    {
                        return null;
                    }
                    cells[position + gridSizeY + 1] = comboNumber;
                    break;
                // Three cells in one column, so only the end of the board is tested; with width 4
                // and 12 cells, anchor 4 needs cell 12, which is past the end.
                case 5:
                    if (position + gridSizeY >= cells.Length || cells[position + gridSizeY] > 0)
                    {
                        return null;
                    }
                    cells[position + gridSizeY] = comboNumber;
                    if (position + gridSizeY + gridSizeY >= cells.Length || cells[position + gridSizeY + gridSizeY] > 0)
                    {
                        return null;
                    }
                    cells[position + gridSizeY + gridSizeY] = comboNumber;
                    break;
                // Three cells in one row; both extra cells must share the anchor's row.
                case 6:
                    //XOO
                    if (position + 1 >= cells.Length || cells[position + 1] > 0 || GetRow(position) != GetRow(position + 1))
                    {
                        return null;
                    }
                    cells[position + 1] = comboNumber;
                    if (position + 2 >= cells.Length || cells[position + 2] > 0 || GetRow(position) != GetRow(position + 2))
                    {
                        return null;
                    }
                    cells[position + 2] = comboNumber;
                    break;
                // Two cells in one column: the anchor and the cell one row below.
                case 7:
                    if (position + gridSizeY >= cells.Length || cells[position + gridSizeY] > 0)
                    {
                        return null;
                    }
                    cells[position + gridSizeY] = comboNumber;
                    break;
                // Two cells in one row: the anchor and its right neighbour.
                case 8:
                    //XO
                    if (position + 1 >= cells.Length || cells[position + 1] > 0 || GetRow(position) != GetRow(position + 1))
                    {
                        return null;
                    }
                    cells[position + 1] = comboNumber;
                    break;
            }
            // Also reached for codes with no case, with only the anchor marked.
            return cells;
        }

        /// <summary>
        /// Zero-based row of a flat index, using gridSizeY as the row width: with width 4, index 7
        /// gives floor(7 / 4.0) = 1. A width of 0 returns -1 instead of dividing by zero.
        /// </summary>
        private int GetRow (int position)
        {
            if (gridSizeY == 0)
            {
                return -1;
            }
            // For the non-negative indices AddPiece passes, the floor gives the same result as
            // plain integer division.
            return (int) Math.Floor(position / (double) gridSizeY);
        }

        /// <summary>
        /// Passes the count, then one formatted line per layout, then the count again to
        /// DisplayLog.
        /// </summary>
        private void ViewAllCombos()
        {
            DisplayLog("**************** #COMBOS: " + combos.Count.ToString());
            foreach (int[] s in combos)
            {
                DisplayLog("**************** CELLS: " + ConvertIntArrayToExcelString(s) + "  *****************");
            }
            DisplayLog("**************** #COMBOS: " + combos.Count.ToString());
        }
    }
}
