using System;
using System.Collections.Generic;

namespace Nortaren
{
    [System.Serializable]
    public class Board
    {
        public int size;
        public Cell[,] cells;
        public Target[] targets;
        public List<Block> blocks;
        public List<Combo> combos;
        public Combo errorCombo;
        public int errorTarget;
        public List<Move> moves; // Type: 0 => Combo, 1 => Horizontal block, 2 => Vertical block
        public List<Move> redos;
        public bool ongoingTutorial;

        // Init board with no values
        public Board() {
            this.blocks = new List<Block>();
            this.combos = new List<Combo>();
            this.moves = new List<Move>();
            this.redos = new List<Move>();
            this.errorCombo = null;
            this.errorTarget = -1;
        }

        // Init empty board
        public Board(int _size)
        {
            this.size = _size;
            int initValue = 0;

            this.cells = new Cell[size, size];

            for (int i = 0; i < size; i++)
            {
                for (int j = 0; j < size; j++)
                {
                    this.cells[i, j] = new Cell(initValue);
                }
            }

            // One target per pair of cells, rounded down: size 4 gives 8 targets for 16 cells, and
            // size 5 gives 12 targets for 25 cells, because the blocked centre leaves 24 playable
            // cells.
            this.targets = new Target[((int)(size * size * 0.5))];
            for (int j = 0; j < this.targets.Length; j++)
            {
                this.targets[j] = new Target(initValue);
            }

            this.blocks = new List<Block>();
            this.combos = new List<Combo>();
            this.moves = new List<Move>();
            this.redos = new List<Move>();
            this.errorCombo = null;
            this.errorTarget = -1;
        }

        // Copy existing board
        public Board(Board tempBoard)
        {
            this.size = tempBoard.size;

            this.cells = new Cell[size, size];
            this.targets = new Target[((int)(size * size * 0.5))];

            this.blocks = new List<Block>();
            this.combos = new List<Combo>();
            this.moves = new List<Move>();
            this.redos = new List<Move>();
            this.errorCombo = null;
            this.errorTarget = -1;

            // The lists set above are replaced by CopyBoard. Only errorCombo and errorTarget keep
            // the values set here.
            this.CopyBoard(tempBoard);
        }

        // Cells and targets int array constructor
        public Board(int boardSize, int[] boardCells, int[] boardTargets)
        {
            this.size = boardSize;

            this.cells = new Cell[size, size];
            for (int i = 0; i < size; i++)
            {
                for (int j = 0; j < size; j++)
                {
                    // Cells past the end of boardCells stay null. The array is read in row-major
                    // order, the same order ExportCellsValue writes.
                    if ((i * size + j) < boardCells.Length)
                    {
                        this.cells[i, j] = new Cell(boardCells[i * size + j]);
                    }
                }
            }

            this.targets = new Target[((int)(size * size * 0.5))];
            for (int j = 0; j < targets.Length; j++)
            {
                // boardTargets must hold at least floor(size * size / 2) values.
                this.targets[j] = new Target(boardTargets[j]);
            }

            this.blocks = new List<Block>();
            this.combos = new List<Combo>();
            this.moves = new List<Move>();
            this.redos = new List<Move>();
            this.errorCombo = null;
            this.errorTarget = -1;
        }

        // Use board json
        public Board(BoardJson boardJson)
        {
            this.size = boardJson.size;

            this.cells = new Cell[size, size];
            for (int i = 0; i < size; i++)
            {
                for (int j = 0; j < size; j++)
                {
                    if ((i * size + j) < boardJson.cells.Length)
                    {
                        this.cells[i, j] = new Cell(boardJson.cells[i * size + j]);
                    }
                }
            }

            this.targets = new Target[((int)(size * size * 0.5))];
            // Loops over the JSON targets, so any slots beyond their count stay null.
            for (int j = 0; j < boardJson.targets.Length; j++)
            {
                this.targets[j] = new Target(boardJson.targets[j]);
            }

            this.blocks = new List<Block>();
            this.combos = new List<Combo>();
            this.moves = new List<Move>();
            this.redos = new List<Move>();
            this.errorCombo = null;
            this.errorTarget = -1;
        }

        // Copy a Board into existing board
        public void CopyBoard(Board tempBoard)
        {
            // Copies into arrays already sized from this.size, so both boards are expected to have
            // the same size. New Cell, Target, Combo and Move objects are built, and later edits
            // to either board do not reach the other.
            for (int i = 0; i < size; i++)
            {
                for (int j = 0; j < size; j++)
                {
                    this.cells[i, j] = new Cell(tempBoard.cells[i, j].value);
                    this.cells[i, j].used = tempBoard.cells[i, j].used;
                }
            }

            for (int i = 0; i < tempBoard.targets.Length; i++)
            {
                this.targets[i] = new Target(tempBoard.targets[i].value);
                this.targets[i].used = tempBoard.targets[i].used;
            }

            this.combos = new List<Combo>();
            foreach (Combo combo in tempBoard.combos)
            {
                Combo _combo = new Combo(combo.i1, combo.j1, combo.i2, combo.j2);
                this.combos.Add(_combo);
            }

            this.blocks = new List<Block>();
            foreach (Block block in tempBoard.blocks)
            {
                Block _block = new Block(block.i, block.j, block.horizontal);
                this.blocks.Add(_block);
            }

            this.moves = new List<Move>();
            foreach (Move move in tempBoard.moves)
            {
                Move _move = new Move(move.type, move.i1, move.j1, move.i2, move.j2);
                this.moves.Add(_move);
            }

            this.redos = new List<Move>();
            foreach (Move redo in tempBoard.redos)
            {
                Move _redo = new Move(redo.type, redo.i1, redo.j1, redo.i2, redo.j2);
                this.redos.Add(_redo);
            }
        }

        // Create a new board randomly, size from 4 to 9, startTarget = 0 or 1
        public void GenerateBoard(int _size, int startTarget)
        {
            this.size = _size;
            this.cells = new Cell[size, size];
            this.targets = new Target[((int)(size * size * 0.5))];

            // Create numbers list to generate
            List<int> numbers = new List<int>();
            for (int i = 0; i < this.targets.Length; i++)
            {
                // Targets are consecutive values from startTarget up, so the array is sorted
                // ascending. GetTargetIndex relies on that order for its bounds check, and
                // numbers[k] - startTarget maps a value back to its row in combosArray.
                this.targets[i] = new Target(startTarget + i);
                numbers.Add(startTarget + i);
            }

            // Create combos
            Random r = new Random();
            int[,] combosArray = new int[this.targets.Length, 2];
            for (int i = 0; i < this.targets.Length; i++)
            {
                // Random.Next excludes its upper bound, so the left half is in [0, value - 1] and
                // the right half in [1, value]. For a value of 7, a left half of 3 gives a right
                // half of 4. A target of 0 makes Next(0, 0) return 0, and both halves become 0.
                int sumLeft = r.Next(0, this.targets[i].value);
                combosArray[i, 0] = sumLeft;
                combosArray[i, 1] = this.targets[i].value - sumLeft;
            }

            // Get combos format according to board size
            string boardFormat = "";
            int index;
            switch (size)
            {
                case 4:
                    // Next excludes its upper bound, so the index drawn is between 0 and Length -
                    // 1.
                    index = r.Next(0, ConstantCombosFormat.COMBOS_FORMAT_4.Length);
                    boardFormat = ConstantCombosFormat.COMBOS_FORMAT_4[index];
                    break;
                case 5:
                    index = r.Next(0, ConstantCombosFormat.COMBOS_FORMAT_5.Length);
                    boardFormat = ConstantCombosFormat.COMBOS_FORMAT_5[index];
                    break;
                case 6:
                    index = r.Next(0, ConstantCombosFormat.COMBOS_FORMAT_6.Length);
                    boardFormat = ConstantCombosFormat.COMBOS_FORMAT_6[index];
                    break;
                case 7:
                    index = r.Next(0, ConstantCombosFormat.COMBOS_FORMAT_7.Length);
                    boardFormat = ConstantCombosFormat.COMBOS_FORMAT_7[index];
                    break;
                case 8:
                    index = r.Next(0, ConstantCombosFormat.COMBOS_FORMAT_8.Length);
                    boardFormat = ConstantCombosFormat.COMBOS_FORMAT_8[index];
                    break;
                case 9:
                    index = r.Next(0, ConstantCombosFormat.COMBOS_FORMAT_9.Length);
                    boardFormat = ConstantCombosFormat.COMBOS_FORMAT_9[index];
                    break;
            }

            // Each comma-separated entry describes one cell in row-major order as
            // "pairNumber.side". The two cells that share a pair number become one combo, and side
            // "1" takes the left half of the sum.
            string[] combos = boardFormat.Split(',');

            // Set central blocked cell
            if (size == 5)
            {
                // On odd sizes the centre cell gets value -1, which leaves an even number of cells
                // to pair. AnyInvalidCentralCell checks these same coordinates.
                this.cells[2, 2] = new Cell(-1);
            }

            if (size == 7)
            {
                this.cells[3, 3] = new Cell(-1);
            }

            if (size == 9)
            {
                this.cells[4, 4] = new Cell(-1);
            }

            for (int i = 1; i <= targets.Length; i++)
            {
                // Each pair number from the format draws a random remaining target value. Removing
                // it at the end of the loop means every target is laid out exactly once.
                int combosIndexToSet = r.Next(0, numbers.Count);

                for (int j = 0; j < combos.Length; j++)
                {
                    string[] combo = combos[j].Split('.');

                    if (MyXamarinFunctions.Tools.StringToInt(combo[0], 0) == i)
                    {
                        // Converts the entry position to cell coordinates. On size 4, entry 6 maps
                        // to row 1, column 2.
                        int cellI = (int)Math.Floor((double)j / size);
                        int cellJ = j % size;

                        if (combo[1] == "1")
                        {
                            this.cells[cellI, cellJ] = new Cell(combosArray[numbers[combosIndexToSet] - startTarget, 0]);
                        }
                        else
                        {
                            this.cells[cellI, cellJ] = new Cell(combosArray[numbers[combosIndexToSet] - startTarget, 1]);
                        }
                    }
                }

                // Removal has to come after both cells of the pair are set, because both read
                // numbers[combosIndexToSet].
                numbers.RemoveAt(combosIndexToSet);
            }
        }

        // Check if board is valid
        public bool IsBoardValid()
        {
            // Check board size
            if (size != 2 && size != 4 && size != 5 && size != 6 && size != 7 && size != 8 && size != 9 && size != 10)
                return false;

            // Check total in cells
            if (cells.Length != size * size)
                return false;

            // Check total in targets
            if (targets.Length != (int)(size * size * 0.5))
                return false;

            // Check total cells vs total targets
            int cellsTotal = 0;
            foreach (Cell cell in cells)
            {
                // The blocked centre of odd sizes holds -1 and takes no part in any pair.
                if (cell.value != -1)
                    cellsTotal += cell.value;
            }

            int targetsTotal = 0;
            foreach (Target target in targets)
            {
                targetsTotal += target.value;
            }

            if (cellsTotal != targetsTotal)
                return false;

            return true;
        }

        // Reset all the board, after the board is generated we should come back to the "initial state"
        public void ResetBoard()
        {
            for (int i = 0; i < this.size; i++)
            {
                for (int j = 0; j < this.size; j++)
                {
                    this.cells[i, j].used = 0;
                }
            }

            for (int i = 0; i < this.targets.Length; i++)
            {
                this.targets[i].used = 0;
            }

            this.combos = new List<Combo>();
            this.blocks = new List<Block>();
            this.moves = new List<Move>();
            this.redos = new List<Move>();
        }

        // Add lock
        public void AddBlock(Block block)
        {
            this.blocks.Add(block);

            // This overload of Move is used for blocks. GetMovesIndex(Block) later finds the move
            // by type 1 for a horizontal block or type 2 for a vertical one, together with i1 and
            // j1.
            moves.Add(new Move(block.i, block.j, block.horizontal));
        }

        // Cancel lock by index
        public void CancelBlock(int blocksIndex)
        {
            if (blocksIndex >= 0 && blocksIndex < this.blocks.Count)
            {
                int movesIndex = this.GetMovesIndex(this.blocks[blocksIndex]);

                // An undone move is pushed onto redos before it leaves moves, so the history keeps
                // it.
                redos.Add(moves[movesIndex]);
                moves.RemoveAt(movesIndex);

                this.blocks.RemoveAt(blocksIndex);
            }
        }

        // Cancel lock
        public void CancelBlock(Block block)
        {
            int blockIndex = this.IsBlockAlreadySet(block);

            this.CancelBlock(blockIndex);
        }

        // Cancel last lock
        private void CancelLastBlock()
        {
            if (this.blocks != null && this.blocks.Count > 0)
            {
                this.CancelBlock(this.blocks.Count - 1);
            }
        }

        // Look if there is any lock (horizontal or vertical) that will generate an interesting combo
        public Block IsAnyInterestingBlock()
        {
            // Locks on cells side by side in a row
            for (int i = 0; i < size; i++)
            {
                for (int j = 0; j < size - 1; j++)
                {
                    Block horizontal = new Block(i, j, false);

                    if (IsBlockPossible(horizontal) && IsBlockAlreadySet(horizontal) == -1)
                    {
                        // A pair whose sum exceeds the largest target can never form a combo, so a
                        // block between these two cells is always correct.
                        if (this.cells[i, j].value + this.cells[i, j + 1].value > this.targets[this.targets.Length - 1].value)
                        {
                            return horizontal;
                        }
                    }
                }
            }

            // Locks on cells one above the other in a column
            for (int i = 0; i < size - 1; i++)
            {
                for (int j = 0; j < size; j++)
                {
                    Block vertical = new Block(i, j, true);

                    if (IsBlockPossible(vertical) && IsBlockAlreadySet(vertical) == -1)
                    {
                        if (this.cells[i, j].value + this.cells[i + 1, j].value > this.targets[this.targets.Length - 1].value)
                        {
                            return vertical;
                        }
                    }
                }
            }

            return null;
        }

        // Check if Lock already exists or not
        public int IsBlockAlreadySet(Block checkBlock)
        {
            int blockIndex = 0;

            // Compare checkBlock with every currently set locks.
            foreach (Block block in this.blocks)
            {
                if ((block.i == checkBlock.i) && (block.j == checkBlock.j) && (block.horizontal == checkBlock.horizontal))
                    return blockIndex;

                blockIndex++;
            }

            // Returns the position in blocks, or -1. CancelBlock ignores -1 because of its range
            // check.
            return -1; // No lock match
        }

        // Check if lock is placed on both unused cells (if the lock is horizontal, second cell is below on the column)
        public bool IsBlockPossible(Block checkBlock)
        {
            if (checkBlock.horizontal)
            {
                return !this.cells[checkBlock.i, checkBlock.j].IsUsed() && !this.cells[checkBlock.i + 1, checkBlock.j].IsUsed();
            }

            return !this.cells[checkBlock.i, checkBlock.j].IsUsed() && !this.cells[checkBlock.i, checkBlock.j + 1].IsUsed();
        }

        // Cancel a specific combo (use combos index)
        public void CancelCombo(Combo cancelCombo)
        {
            int comboIndex = this.GetCombosIndex(cancelCombo);
            if (comboIndex > -1)
            {
                int comboUsed = this.cells[cancelCombo.i1, cancelCombo.j1].used;
                this.cells[cancelCombo.i1, cancelCombo.j1].used = 0;
                this.cells[cancelCombo.i2, cancelCombo.j2].used = 0;

                // The target is found again from the cell values. Of the copies of that value, the
                // one that holds the combo's marker is cleared.
                int targetIndex = this.GetTargetIndex(this.GetComboSum(cancelCombo));
                if (targetIndex >= 0)
                {
                    while (this.targets[targetIndex].used != comboUsed && targetIndex + 1 < this.targets.Length && this.targets[targetIndex + 1].value == this.targets[targetIndex].value)
                    {
                        targetIndex++;
                    }
                    this.targets[targetIndex].used = 0;
                }

                this.combos.RemoveAt(comboIndex);
            }

            // The move lookup runs even when the combo is not in combos, so a matching move is
            // still moved to redos.
            int movesIndex = this.GetMovesIndex(cancelCombo);
            if (movesIndex > -1)
            {
                redos.Add(moves[movesIndex]);
                moves.RemoveAt(movesIndex);
            }
        }

        // Cancel last combo (use combos array)
        public void CancelLastCombo()
        {
            if (this.combos != null && this.combos.Count > 0)
            {
                this.CancelCombo(this.combos[this.combos.Count - 1]);
            }
        }

        // Check if the combo uses the blocked board center
        public bool AnyInvalidCentralCell(Combo combo)
        {
            if (this.size == 5)
            {
                if ((combo.i1 == 2 && combo.j1 == 2) || (combo.i2 == 2 && combo.j2 == 2))
                {
                    return true;
                }
            }

            if (this.size == 7)
            {
                if ((combo.i1 == 3 && combo.j1 == 3) || (combo.i2 == 3 && combo.j2 == 3))
                {
                    return true;
                }
            }

            if (this.size == 9)
            {
                if ((combo.i1 == 4 && combo.j1 == 4) || (combo.i2 == 4 && combo.j2 == 4))
                {
                    return true;
                }
            }

            return false;
        }

        // Find index in combos array
        public int GetCombosIndex(Combo findCombo)
        {
            int comboIndex = 0;

            foreach (Combo combo in this.combos)
            {
                if (combo.EqualCombo(findCombo))
                    return comboIndex;

                comboIndex++;
            }

            return -1;
        }
        
        // Get combo sum (take its cells' sum)
        public int GetComboSum(Combo combo)
        {
            // Cells in the blocked centre hold -1 and add that to the sum.
            return this.cells[combo.i1, combo.j1].value + this.cells[combo.i2, combo.j2].value;
        }

        // Get next number to use for combos (usedX)
        private int GetNextUsedNumber()
        {
            // Markers start at 1, so a board with no combos gives 1.
            int usedMax = 0;

            for (int i = 0; i < this.targets.Length; i++)
            {
                if (this.targets[i].used > usedMax)
                    usedMax = this.targets[i].used;
            }

            return usedMax + 1;
        }

        // Create combo if allowed
        public bool IsComboPossible(Combo combo)
        {
            return IsComboPossible(combo.i1, combo.j1, combo.i2, combo.j2);
        }

        public bool IsComboPossible(int i1, int j1, int i2, int j2)
        {
            // Check if i1 is in range
            if (i1 < 0 || i1 >= this.size)
                return false;

            // Check if j1 is in range
            if (j1 < 0 || j1 >= this.size)
                return false;

            // Check if i2 is in range
            if (i2 < 0 || i2 >= this.size)
                return false;

            // Check if j2 is in range
            if (j2 < 0 || j2 >= this.size)
                return false;

            // Check if cell1 is not in combo
            if (this.cells[i1, j1].IsUsed())
                return false;

            // Check if cell2 is not in combo
            if (this.cells[i2, j2].IsUsed())
                return false;

            // Check if the combos sum is part of targets
            return IsTargetPossible(this.cells[i1, j1].value + this.cells[i2, j2].value);
        }

        private bool IsComboImpossible(int i1, int j1, int i2, int j2)
        {
            return !IsComboPossible(i1, j1, i2, j2);
        }

        // Check if the two boxed cells are in the same combo or not
        public bool IsSameCombo(Combo combo)
        {
            return IsSameCombo(combo.i1, combo.j1, combo.i2, combo.j2);
        }

        public bool IsSameCombo(int i1, int j1, int i2, int j2)
        {
            // Check if i1 is in range
            if (i1 < 0 || i1 >= this.size)
                return false;

            // Check if j1 is in range
            if (j1 < 0 || j1 >= this.size)
                return false;

            // Check if i2 is in range
            if (i2 < 0 || i2 >= this.size)
                return false;

            // Check if j2 is in range
            if (j2 < 0 || j2 >= this.size)
                return false;

            if (this.cells[i1, j1].IsUnused() || this.cells[i1, j1].IsUnused())
                return false;

            return this.cells[i1, j1].used == this.cells[i2, j2].used;
        }

        // Create combo, update cells used and targets used, add combo to combos array
        public bool PlayCombo(Combo combo)
        {
            if (IsComboPossible(combo))
            {
                // The sum has already passed IsComboPossible, but the index is checked again
                // before any state changes. A failed lookup therefore leaves the cells, the
                // targets, combos and moves untouched.
                int targetIndex = this.GetFreeTargetIndex(this.GetComboSum(combo));
                if (targetIndex > -1)
                {
                    // Each combo gets a new marker, one above the highest marker in use. The two
                    // cells and the target share that marker, so a cell's used value tells which
                    // combo it belongs to and 0 means free. With target markers {0, 3, 1}, the
                    // next marker is 4.
                    int maxUsed = this.GetNextUsedNumber();
                    this.targets[targetIndex].used = maxUsed;

                    this.cells[combo.i1, combo.j1].used = maxUsed;
                    this.cells[combo.i2, combo.j2].used = maxUsed;

                    this.combos.Add(combo);

                    // Type 0 records a combo in the move history that CancelLastMove reads.
                    moves.Add(new Move(0, combo.i1, combo.j1, combo.i2, combo.j2));

                    return true;
                }
            }

            return false;
        }

        // Cancel last action, combo, block (horizontal or vertical)
        public void CancelLastMove()
        {
            if (this.moves != null && this.moves.Count > 0 && redos != null)
            {
                // The type of the latest move decides which list is undone. The last entry of
                // combos or blocks is then cancelled, not a move looked up by position.
                if (moves[moves.Count - 1].type == 0)
                    this.CancelLastCombo();
                else
                    this.CancelLastBlock();
            }
        }

        // Find index in moves array in case of blocks
        private int GetMovesIndex(Block findBlock)
        {
            int index = 0;
            foreach (Move move in this.moves)
            {
                if(findBlock.horizontal)
                {
                    if(move.type == 1 && move.i1 == findBlock.i && move.j1 == findBlock.j)
                    {
                        return index;
                    }
                }
                else
                {
                    if (move.type == 2 && move.i1 == findBlock.i && move.j1 == findBlock.j)
                    {
                        return index;
                    }
                }

                index++;
            }

            return -1;
        }

        // Find index in moves array in case of combos
        private int GetMovesIndex(Combo findCombo)
        {
            int index = 0;
            foreach (Move move in this.moves)
            {
                if (move.type == 0 && findCombo.EqualCombo(new Combo(move.i1, move.j1, move.i2, move.j2)))
                {
                    return index;
                }

                index++;
            }

            return -1;
        }

        // Explore all the board to find available combos (empty cells with cells to the left, right, bot or top), return true as soon as there is one available
        public bool AnyPossibleCombo()
        {
            for (int i = 0; i <= this.size; i++)
            {
                for (int j = 0; j <= this.size; j++)
                {
                    if (IsComboPossible(i, j, i - 1, j))
                        return true;

                    if (IsComboPossible(i, j, i + 1, j))
                        return true;

                    if (IsComboPossible(i, j, i, j - 1))
                        return true;

                    if (IsComboPossible(i, j, i, j + 1))
                        return true;
                }
            }

            return false;
        }

        // Get number of blocked cells around the area
        private int CountBlockedAroundArea(CellsArea cellsArea)
        {
            int blockedCounter = 0;

            int minI = cellsArea.GetMinI();
            int maxI = cellsArea.GetMaxI();
            int minJ = cellsArea.GetMinJ();
            int maxJ = cellsArea.GetMaxJ();

            for (int i = minI; i <= maxI; i++)
            {
                for (int j = minJ; j <= maxJ; j++)
                {
                    // Counts the sides of the area's perimeter that cannot be left: a board edge,
                    // or a neighbour it cannot pair with. A 2x2 area has 8 such sides and a 2x3 or
                    // 3x2 area has 10, so a count of 7 on a 2x2 leaves at most one way out.
                    if (i == minI && (i == 0 || ((i - 1) >= 0 && IsComboImpossible(i, j, i - 1, j))))
                    {
                        blockedCounter++;
                    }

                    if (i == maxI && ((i + 1) >= this.size || ((i + 1) < this.size && IsComboImpossible(i, j, i + 1, j))))
                    {
                        blockedCounter++;
                    }

                    if (j == minJ && (j == 0 || ((j - 1) >= 0 && IsComboImpossible(i, j, i, j - 1))))
                    {
                        blockedCounter++;
                    }

                    if (j == maxJ && ((j + 1) >= this.size || ((j + 1) < this.size && IsComboImpossible(i, j, i, j + 1))))
                    {
                        blockedCounter++;
                    }
                }
            }

            return blockedCounter;
        }

        // For a given cell, get all possible combo options
        private List<Combo> GetAllCellOptions(int i, int j)
        {
            List<Combo> cellOptions = new List<Combo>();

            if (i >= 0 && i < this.size && j >= 0 && j < this.size && this.cells[i, j].IsUnused())
            {
                int _i = i - 1;
                int _j = j;
                if (IsComboPossible(i, j, _i, _j))
                    cellOptions.Add(new Combo(i, j, _i, _j));

                _i = i + 1;
                _j = j;
                if (IsComboPossible(i, j, _i, _j))
                    cellOptions.Add(new Combo(i, j, _i, _j));

                _i = i;
                _j = j - 1;
                if (IsComboPossible(i, j, _i, _j))
                    cellOptions.Add(new Combo(i, j, _i, _j));

                _i = i;
                _j = j + 1;
                if (IsComboPossible(i, j, _i, _j))
                    cellOptions.Add(new Combo(i, j, _i, _j));
            }

            return cellOptions;
        }

        /// <summary>
        /// Manhattan distance, so 1 means orthogonally adjacent. Returns -1 when a coordinate is
        /// off the board.
        /// </summary>
        public int GetCellsDistance(int i1, int j1, int i2, int j2)
        {
            // Check if i1 is in range
            if (i1 < 0 || i1 >= this.size)
                return -1;

            // Check if j1 is in range
            if (j1 < 0 || j1 >= this.size)
                return -1;

            // Check if i2 is in range
            if (i2 < 0 || i2 >= this.size)
                return -1;

            // Check if j2 is in range
            if (j2 < 0 || j2 >= this.size)
                return -1;

            return Math.Abs(i1 - i2) + Math.Abs(j1 - j2);
        }

        // Get all options for each cell, return a 2 dimensions list
        private List<Combo>[,] GetAllOptionsPerCell()
        {
            List<Combo>[,] options = new List<Combo>[this.size, this.size];
            for (int i = 0; i < this.size; i++)
            {
                for (int j = 0; j < this.size; j++)
                {
                    options[i, j] = new List<Combo>();
                    options[i, j] = this.GetAllCellOptions(i, j);
                }
            }

            return options;
        }

        // For each target, get all possible combos, return a 1 dimensions list of combos, where the array index correspond to target index
        public List<Combo>[] GetAllOptionsPerTarget(int uniqueTarget)
        {
            List<Combo>[] targetOptions;

            // Pass -1 to get one list per target index. Pass a sum to get a single list holding
            // only the placements of that sum.
            if (uniqueTarget == -1)
            {
                // Unique options per target
                targetOptions = new List<Combo>[this.targets.Length];

                for (int i = 0; i < targetOptions.Length; i++)
                {
                    targetOptions[i] = new List<Combo>();
                }
            }
            else
            {
                // Unique option for requested target
                targetOptions = new List<Combo>[1];
                targetOptions[0] = new List<Combo>();
            }

            int sum;
            int targetIndex;

            for (int i = 0; i < this.size; i++)
            {
                for (int j = 0; j < this.size; j++)
                {
                    if (!this.cells[i, j].IsUsed())
                    {
                        // Right combo
                        if (j < this.size - 1 && !this.cells[i, j + 1].IsUsed())
                        {
                            sum = this.cells[i, j].value + this.cells[i, j + 1].value;
                            targetIndex = this.GetFreeTargetIndex(sum);
                            // targetIndex is the first free target with this value. Placements for
                            // duplicate target values are all gathered under that index.
                            if (targetIndex >= 0 && targetIndex < targets.Length && !this.targets[targetIndex].IsUsed())
                            {
                                if (uniqueTarget == -1)
                                {
                                    targetOptions[targetIndex].Add(new Combo(i, j, i, j + 1));
                                }
                                else
                                {
                                    if (sum == uniqueTarget)
                                    {
                                        targetOptions[0].Add(new Combo(i, j, i, j + 1));
                                    }
                                }
                            }
                        }

                        // Bottom combo
                        if (i < this.size - 1 && !this.cells[i + 1, j].IsUsed())
                        {
                            sum = this.cells[i, j].value + this.cells[i + 1, j].value;
                            targetIndex = this.GetFreeTargetIndex(sum);
                            if (targetIndex >= 0 && targetIndex < targets.Length && !this.targets[targetIndex].IsUsed())
                            {
                                if (uniqueTarget == -1)
                                {
                                    targetOptions[targetIndex].Add(new Combo(i, j, i + 1, j));
                                }
                                else
                                {
                                    if (sum == uniqueTarget)
                                    {
                                        targetOptions[0].Add(new Combo(i, j, i + 1, j));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return targetOptions;
        }

        // Get the combo from the cell which is not part of the area
        private Combo GetPossibleComboFromArea(CellsArea cellsArea)
        {
            int minI = cellsArea.GetMinI();
            int maxI = cellsArea.GetMaxI();
            int minJ = cellsArea.GetMinJ();
            int maxJ = cellsArea.GetMaxJ();

            for (int i = minI; i <= maxI; i++)
            {
                for (int j = minJ; j <= maxJ; j++)
                {
                    if (i == minI && IsComboPossible(i, j, i - 1, j))
                    {
                        return new Combo(i, j, i - 1, j);
                    }

                    if (i == maxI && IsComboPossible(i, j, i + 1, j))
                    {
                        return new Combo(i, j, i + 1, j);
                    }

                    if (j == minJ && IsComboPossible(i, j, i, j - 1))
                    {
                        return new Combo(i, j, i, j - 1);
                    }

                    if (j == maxJ && IsComboPossible(i, j, i, j + 1))
                    {
                        return new Combo(i, j, i, j + 1);
                    }
                }
            }

            return null;
        }

        // Get the next combo to do by exploring the board, return it or null if smth went wrong
        public Combo GetSolveNextCombo(bool scenario)
        {
            if (!this.IsBoardSolved())
            {
                // Check if any more options for a combo => Return it (666)
                Combo stepResult = SolveUniqueOptionPerCell();
                if (stepResult != null)
                {
                    return stepResult;
                }

                // There might remain more than 1 possible combos for a cell
                // For each targets, look for all combos
                // If there is only one option for a target => Do it (555)
                stepResult = SolveUniqueOptionPerTarget();
                if (stepResult != null)
                {
                    return stepResult;
                }

                // If in a 2x2 area with the same values in the same allowed order (cell1==cell4 && cell2==cell3), then the two other cells of the area must be in a combo
                // Until the second step, we have necessary marked all cells around the area with blocks
                // There are only two ways to put those two other cells together (8 cases) => Return this number and do the combo (333)

                stepResult = SolveSymmetrySurrounded2x2();
                if (stepResult != null)
                {
                    return stepResult;
                }

                // If in a 2x2 area, the two main diags are combo-able, there are three possible ways to place all cells (vertical combo, horizontal combo or each being in a horizontal combo)
                // The only way to do a combo without setting a wrong target is the horizontal one => Return this number and do the combo (444)
                stepResult = SolveSymmetryOpen2x2();
                if (stepResult != null)
                {
                    return stepResult;
                }

                // If in a 3x2 area, the two middle cells' tops and bots are equal and the cells leaving the area are  locked, then the two middle cells must be combo-able
                stepResult = SolveSymmetrySurrounded3x2();
                if (stepResult != null)
                {
                    return stepResult;
                }

                // If in a 2x3 area, the two middle cells' sides are equal and the cells leaving the area are locked, then the two middle cells must be combo-able
                stepResult = SolveSymmetrySurrounded2x3();
                if (stepResult != null)
                {
                    return stepResult;
                }

                stepResult = SolveSymmetrySurrounded2x3();
                if (stepResult != null)
                {
                    return stepResult;
                }

                // for each cell, get all options to combo (double options minimum)
                // if one cell has one target for all its combos while the other have two, the cell is included in a combo with the values of the unique target
                stepResult = SolveUniqueTargetMultiOptionsPerCell();
                if (stepResult != null)
                {
                    return stepResult;
                }

                // If in a 2x3 area with at least 8 blocked cells (3 of the 3 internal cells + 5 of the 7 left cells), get sum of left, low right and top right cells then get all combo options for this sum on these cells. If there are 2 options, find the one in the middle of these 2 dices and get it
                stepResult = SolveSurroundedAreaUniqueOutputOption2x2();
                if (stepResult != null)
                {
                    return stepResult;
                }

                return null;
            }

            return null;
        }

        // Check if an area is unused
        private bool IsAreaUnused(CellsArea cellsArea)
        {
            int minI = cellsArea.GetMinI();
            int maxI = cellsArea.GetMaxI();
            int minJ = cellsArea.GetMinJ();
            int maxJ = cellsArea.GetMaxJ();

            for (int i = minI; i <= maxI; i++)
            {
                for (int j = minJ; j <= maxJ; j++)
                {
                    if (this.cells[i, j].IsUsed())
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        // Check if the board is solved (each target is used)
        public bool IsBoardSolved()
        {
            foreach (Target target in this.targets)
            {
                if (target.used == 0)
                {
                    return false;
                }
            }

            return true;
        }

        // For a cell, if it has only one option to combo, then do it => Return it (666)
        public Combo SolveUniqueOptionPerCell()
        {
            // A cell whose only legal partner is one neighbour must pair with it.
            List<Combo>[,] allOptionsPerCell = GetAllOptionsPerCell();

            int uniqueAvailableOptionsNumber = 0;
            for (int i = 0; i < this.size; i++)
            {
                for (int j = 0; j < this.size; j++)
                {
                    if (allOptionsPerCell[i, j].Count == 1)
                    {
                        uniqueAvailableOptionsNumber++;
                    }
                }
            }

            // The count of cells with a single option is computed first so the label can report
            // it, for example "1 (3)".
            if (uniqueAvailableOptionsNumber > 0)
            {
                for (int i = 0; i < this.size; i++)
                {
                    for (int j = 0; j < this.size; j++)
                    {
                        if (allOptionsPerCell[i, j].Count == 1)
                        {
                            return new Combo(allOptionsPerCell[i, j][0].i1, allOptionsPerCell[i, j][0].j1, allOptionsPerCell[i, j][0].i2, allOptionsPerCell[i, j][0].j2, "1 (" + uniqueAvailableOptionsNumber.ToString() + ")");
                        }
                    }
                }
            }

            return null;
        }

        // For each target, get all the options to reach it and if this target has only one option, do the combo for this target
        public Combo SolveUniqueOptionPerTarget()
        {
            // A target that only one adjacent pair can still reach must take that pair.
            List<Combo>[] allOptionsPerTarget = GetAllOptionsPerTarget(-1);

            int uniqueAvailableOptionsNumber = 0;
            for (int i = 0; i < allOptionsPerTarget.Length; i++)
            {
                if (allOptionsPerTarget[i].Count == 1)
                {
                    uniqueAvailableOptionsNumber++;
                }
            }

            for (int i = 0; i < allOptionsPerTarget.Length; i++)
            {
                if (allOptionsPerTarget[i].Count == 1)
                {
                    return new Combo(allOptionsPerTarget[i][0].i1, allOptionsPerTarget[i][0].j1, allOptionsPerTarget[i][0].i2, allOptionsPerTarget[i][0].j2, "2 (" + uniqueAvailableOptionsNumber.ToString() + ")");
                }
            }

            return null;
        }

        // If a 2x2 block is surrounded by blocks and the two first cells tops and bots have the same value, do the combo which keep them together (333)
        public Combo SolveSymmetrySurrounded2x2()
        {
            for (int i = 0; i < size - 1; i++)
            {
                for (int j = 0; j < size - 1; j++)
                {
                    CellsArea cellsArrayFound = new CellsArea(i, j, i + 1, j + 1);
                    if (IsAreaUnused(cellsArrayFound))
                    {
                        // One diagonal of equal values is enough: both ways of splitting the square
                        // then give the same two sums, so the top row pairing is as good as any.
                        if ((cells[i, j].value == cells[i + 1, j + 1].value) || (cells[i + 1, j].value == cells[i, j + 1].value))
                        {
                            // With at least 7 of the 8 perimeter sides closed, the four cells have
                            // to pair among themselves.
                            if (CountBlockedAroundArea(cellsArrayFound) >= 7 && IsComboPossible(i, j, i, j + 1))
                            {
                                return new Combo(i, j, i, j + 1, "3 (2x2)");
                            }
                        }
                    }
                }
            }

            return null;
        }

        // If in a 2x2 square is surrounded by blocks, and that the two main diags are combo-able, then of the three possible ways to place all cells, only one times of combos will be playable (444)
        public Combo SolveSymmetryOpen2x2()
        {
            for (int i = 0; i < size - 1; i++)
            {
                for (int j = 0; j < size - 1; j++)
                {
                    CellsArea cellsArrayFound = new CellsArea(i, j, i + 1, j + 1);
                    if (IsAreaUnused(cellsArrayFound))
                    {
                        if ((cells[i, j].value == cells[i + 1, j + 1].value) || (cells[i + 1, j].value == cells[i, j + 1].value))
                        {
                            int sum1 = cells[i, j].value + cells[i, j + 1].value;
                            int sum2 = cells[i + 1, j].value + cells[i + 1, j + 1].value;
                            // Both row sums have to be free targets.
                            if (IsTargetPossible(sum1) && IsTargetPossible(sum2))
                            {
                                List<Combo>[] allOptionsPerTarget1 = GetAllOptionsPerTarget(sum1);
                                List<Combo>[] allOptionsPerTarget2 = GetAllOptionsPerTarget(sum2);
                                // Each row sum must be reachable in exactly two places, so the
                                // horizontal pairing is the one suggested.
                                if (allOptionsPerTarget1[0].Count == 2 && allOptionsPerTarget2[0].Count == 2)
                                {
                                    return new Combo(i, j, i, j + 1, "4");
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        // For each unused cell, explore it's four diags, add possible combos values to a list (doublon allowed), if all values of the list are the same then this target must be reached using this cell (666)
        public Combo SolveUniqueTargetMultiOptionsPerCell()
        {
            for (int i = 0; i < size; i++)
            {
                for (int j = 0; j < size; j++)
                {
                    if (!cells[i, j].IsUsed())
                    {
                        // Holds the sums of every legal combo this cell can still make, duplicates
                        // included. The values are taken from the four neighbours, despite the
                        // name.
                        List<int> diagsPossibleValues = new List<int>();

                        if (i - 1 >= 0 && !cells[i - 1, j].IsUsed() && IsComboPossible(i, j, i - 1, j))
                        {
                            diagsPossibleValues.Add(cells[i, j].value + cells[i - 1, j].value);
                        }

                        if (i + 1 < size && !cells[i + 1, j].IsUsed() && IsComboPossible(i, j, i + 1, j))
                        {
                            diagsPossibleValues.Add(cells[i, j].value + cells[i + 1, j].value);
                        }

                        if (j - 1 >= 0 && !cells[i, j - 1].IsUsed() && IsComboPossible(i, j, i, j - 1))
                        {
                            diagsPossibleValues.Add(cells[i, j].value + cells[i, j - 1].value);
                        }

                        if (j + 1 < size && !cells[i, j + 1].IsUsed() && IsComboPossible(i, j, i, j + 1))
                        {
                            diagsPossibleValues.Add(cells[i, j].value + cells[i, j + 1].value);
                        }

                        // Only cells with two or more options count. When all the sums are equal
                        // to S, the cell must end up in a combo of sum S.
                        if (diagsPossibleValues.Count > 1)
                        {
                            Boolean uniqueOption = true;
                            for (int k = 1; k < diagsPossibleValues.Count; k++)
                            {
                                if (diagsPossibleValues[k] != diagsPossibleValues[0])
                                {
                                    uniqueOption = false;
                                    break;
                                }
                            }

                            if (uniqueOption)
                            {
                                // Explore the combos already used around the cell
                                for (int iC = 0; iC < size; iC++)
                                {
                                    for (int jC = 0; jC < size; jC++)
                                    {
                                        if (iC != i || jC != j)
                                        {
                                            if (GetCellsDistance(iC, jC, i, j) == 1)
                                            {
                                                // A neighbour whose sum with the cell is not S
                                                // cannot pair with it, so the neighbour's own
                                                // options are examined.
                                                if ((cells[iC, jC].value + cells[i, j].value) != diagsPossibleValues[0])
                                                {
                                                    // Find the options left open around the neighbour cell
                                                    int topOption = 0;
                                                    int botOption = 0;
                                                    int leftOption = 0;
                                                    int rightOption = 0;

                                                    int iT;
                                                    int jT;

                                                    // Check for top combos
                                                    iT = iC - 1;
                                                    jT = jC;
                                                    if (IsComboPossible(iC, jC, iT, jT) && (cells[iC, jC].value + cells[iT, jT].value) != diagsPossibleValues[0])
                                                    {
                                                        // An option of the neighbour is discarded if it uses
                                                        // the cell itself, or a cell next to the cell whose
                                                        // pairing with it would give S. Such cells may be
                                                        // needed by the S combo.
                                                        if (!(iT == i && jT == j) && (GetCellsDistance(iT, jT, i, j) != 1 || cells[i, j].value + cells[iT, jT].value != diagsPossibleValues[0]))
                                                        {
                                                            topOption = 1;
                                                        }
                                                    }

                                                    // Check for bot combos
                                                    iT = iC + 1;
                                                    jT = jC;
                                                    if (IsComboPossible(iC, jC, iT, jT) && (cells[iC, jC].value + cells[iT, jT].value) != diagsPossibleValues[0])
                                                    {
                                                        if (!(iT == i && jT == j) && (GetCellsDistance(iT, jT, i, j) != 1 || cells[i, j].value + cells[iT, jT].value != diagsPossibleValues[0]))
                                                        {
                                                            botOption = 1;
                                                        }
                                                    }

                                                    // Check for left combos
                                                    iT = iC;
                                                    jT = jC - 1;
                                                    if (IsComboPossible(iC, jC, iT, jT) && (cells[iC, jC].value + cells[iT, jT].value) != diagsPossibleValues[0])
                                                    {
                                                        if (!(iT == i && jT == j) && (GetCellsDistance(iT, jT, i, j) != 1 || cells[i, j].value + cells[iT, jT].value != diagsPossibleValues[0]))
                                                        {
                                                            leftOption = 1;
                                                        }
                                                    }

                                                    // Check for right combos
                                                    iT = iC;
                                                    jT = jC + 1;
                                                    if (IsComboPossible(iC, jC, iT, jT) && (cells[iC, jC].value + cells[iT, jT].value) != diagsPossibleValues[0])
                                                    {
                                                        if (!(iT == i && jT == j) && (GetCellsDistance(iT, jT, i, j) != 1 || cells[i, j].value + cells[iT, jT].value != diagsPossibleValues[0]))
                                                        {
                                                            rightOption = 1;
                                                        }
                                                    }

                                                    // When exactly one option is left, the neighbour
                                                    // must take it.
                                                    if (topOption + botOption + leftOption + rightOption == 1)
                                                    {
                                                        if (topOption == 1)
                                                        {
                                                            iT = iC - 1;
                                                            jT = jC;
                                                        }

                                                        if (botOption == 1)
                                                        {
                                                            iT = iC + 1;
                                                            jT = jC;
                                                        }

                                                        if (leftOption == 1)
                                                        {
                                                            iT = iC;
                                                            jT = jC - 1;
                                                        }

                                                        if (rightOption == 1)
                                                        {
                                                            iT = iC;
                                                            jT = jC + 1;
                                                        }

                                                        return new Combo(iC, jC, iT, jT, "6");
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

            return null;
        }

        // If in a 2x3 area, the two middle cells' sides are equal and the cells leaving the area are  locked, then the two middle cells must be combo-able
        public Combo SolveSymmetrySurrounded2x3()
        {
            for (int i = 0; i < size - 1; i++)
            {
                for (int j = 0; j < size - 2; j++)
                {
                    CellsArea cellsArrayFound = new CellsArea(i, j, i + 1, j + 2);
                    if (IsAreaUnused(cellsArrayFound))
                    {
                        if ((cells[i, j].value == cells[i, j + 2].value && cells[i, j].value == cells[i + 1, j + 1].value) ||
                            (cells[i, j + 1].value == cells[i + 1, j].value && cells[i, j + 1].value == cells[i + 1, j + 2].value) ||
                            (cells[i, j].value == cells[i, j + 2].value && cells[i + 1, j].value == cells[i + 1, j + 2].value) ||
                            (cells[i, j + 1].value == cells[i + 1, j].value && cells[i, j + 2].value == cells[i + 1, j + 1].value) ||
                            (cells[i, j].value == cells[i + 1, j + 1].value && cells[i, j + 1].value == cells[i + 1, j + 2].value))
                        {
                            // At least 9 of the 10 perimeter sides must be closed.
                            if (CountBlockedAroundArea(cellsArrayFound) >= 9)
                            {
                                if (IsComboPossible(i, j, i, j + 1))
                                {
                                    return new Combo(i, j, i, j + 1, "3 (3x2)");
                                }
                                else if (IsComboPossible(i, j, i + 1, j))
                                {
                                    return new Combo(i, j, i + 1, j, "3 (3x2)");
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        // If in a 3x2 area, the two middle cells' tops and bots are equal and the cells leaving the area are  locked, then the two middle cells must be combo-able
        public Combo SolveSymmetrySurrounded3x2()
        {
            for (int i = 0; i < size - 2; i++)
            {
                for (int j = 0; j < size - 1; j++)
                {
                    CellsArea cellsArrayFound = new CellsArea(i, j, i + 2, j + 1);
                    if (IsAreaUnused(cellsArrayFound))
                    {
                        if ((cells[i, j].value == cells[i + 1, j + 1].value && cells[i, j].value == cells[i + 2, j].value) ||
                            (cells[i, j + 1].value == cells[i + 1, j].value && cells[i, j + 1].value == cells[i + 2, j + 1].value) ||
                            (cells[i, j].value == cells[i + 2, j].value && cells[i, j + 1].value == cells[i + 2, j + 1].value) ||
                            (cells[i, j].value == cells[i + 1, j + 1].value && cells[i + 1, j].value == cells[i + 2, j + 1].value) ||
                            (cells[i, j + 1].value == cells[i + 1, j].value && cells[i + 1, j + 1].value == cells[i + 2, j].value))
                        {
                            if (CountBlockedAroundArea(cellsArrayFound) >= 9)
                            {
                                if (IsComboPossible(i, j, i, j + 1))
                                {
                                    return new Combo(i, j, i, j + 1, "3 (3x2)");
                                }
                                else if (IsComboPossible(i, j, i + 1, j))
                                {
                                    return new Combo(i, j, i + 1, j, "3 (3x2)");
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        // If in a 2x3 area with at least 8 blocked cells (3 of the 3 internal cells + 5 of the 7 left cells), get sum of left, low right and top right cells then get all combo options for this sum on these cells. If there are 2 options, find the one in the middle of these 2 dices and get it
        public Combo SolveSurroundedAreaUniqueOutputOption2x2()
        {
            for (int i = 0; i < size - 1; i++)
            {
                for (int j = 0; j < size - 1; j++)
                {
                    CellsArea cellsArrayFound = new CellsArea(i, j, i + 1, j + 1);
                    // Exactly 7 closed sides means the 2x2 has exactly one exit.
                    // GetPossibleComboFromArea then finds a combo through it.
                    if (IsAreaUnused(cellsArrayFound) && CountBlockedAroundArea(cellsArrayFound) == 7)
                    {
                        List<Combo> cellOptions = new List<Combo>();

                        // Get combo which is not in area
                        Combo possibleCombo = GetPossibleComboFromArea(cellsArrayFound);
                        // Whichever end of the exit combo lies outside the area is the cell whose
                        // options are read.
                        if (!cellsArrayFound.IsCellInArea(possibleCombo.i1, possibleCombo.j1))
                        {
                            cellOptions = this.GetAllCellOptions(possibleCombo.i1, possibleCombo.j1);
                        }
                        else
                        {
                            cellOptions = this.GetAllCellOptions(possibleCombo.i2, possibleCombo.j2);
                        }

                        // When that outside cell has exactly two options, one of them goes into
                        // the area. The other one, lying wholly outside, is returned.
                        if (cellOptions.Count == 2)
                        {
                            if (!cellsArrayFound.IsCellInArea(cellOptions[0].i1, cellOptions[0].j1) && !cellsArrayFound.IsCellInArea(cellOptions[0].i2, cellOptions[0].j2))
                            {
                                return new Combo(cellOptions[0].i1, cellOptions[0].j1, cellOptions[0].i2, cellOptions[0].j2, "5");
                            }
                            else
                            {
                                // First option (before possibleCombo) is in the area, order may have changed
                                return new Combo(cellOptions[1].i1, cellOptions[1].j1, cellOptions[1].i2, cellOptions[1].j2, "5");
                            }
                        }
                    }
                }
            }

            return null;
        }

        // Return an array targets string 
        public override string ToString()
        {
            string theString;
            // Targets already used are shown as 0.
            if (this.targets[0].used > 0)
            {
                theString = "0";
            }
            else
            {
                theString = this.targets[0].value.ToString();
            }

            for (int i = 1; i < this.targets.Length; i++)
            {
                if (this.targets[i].used > 0)
                {
                    theString += ", 0";
                }
                else
                {
                    theString += ", " + this.targets[i].value.ToString();
                }
            }

            return theString;
        }

        // Combos to string
        public string CombosToString()
        {
            string theString = "";
            foreach (Combo combo in this.combos)
            {
                // Each entry ends with ", ", so the last one does too, and an empty list gives "".
                theString += combo.solve.ToString() + ", ";
            }

            return theString;
        }

        // Get a combo from its target sum
        public Combo GetComboFromTargetUsed(int sum)
        {
            // Returns the first combo whose cells add up to sum, or null.
            for (int i = 0; i < this.combos.Count; i++)
            {
                if ((this.cells[this.combos[i].i1, this.combos[i].j1].value + this.cells[this.combos[i].i2, this.combos[i].j2].value) == sum)
                {
                    return combos[i];
                }
            }
            return null;
        }

        // Get number of remaining targets to do
        public int GetRemainingTargetsToDo()
        {
            int remainingTargets = 0;
            for (int i = 0; i < this.targets.Length; i++)
            {
                if (this.targets[i].IsUnused())
                    remainingTargets++;
            }

            return remainingTargets;
        }

        // Find target index from its value (there might be duplicate)
        public int GetTargetIndex(int sum)
        {
            // Simple boundaries check as the array is sorted
            if (sum < this.targets[0].value || sum > this.targets[this.targets.Length - 1].value)
            {
                return -1;
            }

            for (int i = 0; i < this.targets.Length; i++)
            {
                if (this.targets[i].value == sum)
                {
                    return i;
                }
            }

            return -1;
        }

        // Find the first free copy of a target value, or its first copy when all are used (copies sit side by side)
        private int GetFreeTargetIndex(int sum)
        {
            int targetIndex = this.GetTargetIndex(sum);
            while (targetIndex >= 0 && targetIndex + 1 < this.targets.Length && this.targets[targetIndex].IsUsed() && this.targets[targetIndex + 1].value == sum)
            {
                targetIndex++;
            }

            return targetIndex;
        }

        // Check if value is part of targets
        private Boolean IsTargetPossible(int sum)
        {
            for (int i = 0; i < this.targets.Length; i++)
            {
                // A target counts only while it is unused. A duplicate value is still available if
                // any copy of it is free.
                if (this.targets[i].value == sum && !this.targets[i].IsUsed())
                {
                    return true;
                }
            }

            return false;
        }

        // Check if combo's sum is an already used target (help for solve)
        public bool IsTargetUsed(Combo combo)
        {
            int sum = this.cells[combo.i1, combo.j1].value + this.cells[combo.i2, combo.j2].value;

            for (int i = 0; i < this.targets.Length; i++)
            {
                if (this.targets[i].value == sum && this.targets[i].IsUsed())
                {
                    return true;
                }
            }

            return false;
        }

        // Export board's cells to classic array (after convert 2D to 1D)
        public int[] ExportCellsValue()
        {
            // Row-major layout, which the array and BoardJson constructors read back in the same
            // order.
            int[] cells = new int[this.cells.Length];

            int index = 0;
            for (int i = 0; i < this.size; i++)
            {
                for (int j = 0; j < this.size; j++)
                {
                    cells[index] = this.cells[i, j].value;
                    index++;
                }
            }

            return cells;
        }

        // Export board's targets value
        public int[] ExportTargetsValue()
        {
            int[] targets = new int[this.targets.Length];

            int index = 0;
            for (int i = 0; i < this.targets.Length; i++)
            {
                targets[index] = this.targets[i].value;
                index++;
            }

            return targets;
        }

        // Export board's solves value
        public string[] ExportSolvesValue()
        {
            string[] combos = new string[this.combos.Count];

            int index = 0;
            for (int i = 0; i < this.combos.Count; i++)
            {
                combos[index] = this.combos[i].solve;
                index++;
            }

            return combos;
        }

        // Export board to BoardJson
        public BoardJson ExportToBoardJson()
        {
            // Only values and solve labels are exported. Used markers, blocks and the move history
            // are not.
            return new BoardJson(this.size, this.ExportCellsValue(), this.ExportTargetsValue(), this.ExportSolvesValue());
        }
    }
}
