/*
 * Checks the game board through what it reports. Boards are built from the shipped JSON levels or
 * directly from a size, cell values and target values. Pairs of cells (combos) and blocks are
 * played, cancelled and undone, and the tests read the cells, targets, moves and redos to see that
 * each step took and freed the right things. Two tests run Play.Solution over every shipped level
 * and check generated boards of sizes 4 to 9 against the tilings in ConstantCombosFormat.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Xunit;

namespace Nortaren.Tests
{
    public class BoardTests
    {
        /// <summary>
        /// 4x4 level 1: pairs (0,0)+(1,0) = 2, and (2,0)+(3,0) = 9 is no target.
        /// </summary>
        static Board Level1()
        {
            // Each call parses a fresh Board, so tests that use it share no state.
            return new Board(JsonConvert.DeserializeObject<BoardJson>(ConstantsBoards.BOARDS_DIFFICULTY_1[0]));
        }

        [Fact]
        public void PlayingAPairUsesItsCellsAndTargetAndCancellingFreesThem()
        {
            Board board = Level1();
            var pair = new Combo(0, 0, 1, 0);

            Assert.True(board.PlayCombo(pair));
            Assert.True(board.cells[0, 0].IsUsed() && board.cells[1, 0].IsUsed());
            Assert.True(board.targets[board.GetTargetIndex(2)].IsUsed());
            // IsSameCombo matches the played pair with its ends swapped, but not (0,0)+(0,1),
            // which shares only one cell.
            Assert.True(board.IsSameCombo(new Combo(1, 0, 0, 0)));
            Assert.False(board.IsSameCombo(new Combo(0, 0, 0, 1)));
            // Both are refused: the first reuses cell (0,0), already taken by the played pair, and
            // the second sums to 9, which the summary calls no target.
            Assert.False(board.PlayCombo(new Combo(0, 0, 0, 1)));
            Assert.False(board.PlayCombo(new Combo(2, 0, 3, 0)));

            // Cancelling by the combo itself frees its cells and target, and the assertions expect
            // moves to be empty and one entry in redos.
            board.CancelCombo(pair);
            Assert.True(board.cells[0, 0].IsUnused() && board.cells[1, 0].IsUnused());
            Assert.True(board.targets[board.GetTargetIndex(2)].IsUnused());
            Assert.Empty(board.moves);
            Assert.Single(board.redos);

            // Two targets of one value: each pair takes its own copy, and undo frees the copy its
            // pair took.
            var twins = new Board(2, new[] { 0, 1, 1, 0 }, new[] { 1, 1 });
            // The first pair takes one of the two value-1 targets, so a single entry is expected
            // under key 1 of GetAllOptionsPerTarget(-1).
            Assert.True(twins.PlayCombo(new Combo(0, 0, 0, 1)));
            Assert.Single(twins.GetAllOptionsPerTarget(-1)[1]);
            Assert.True(twins.PlayCombo(new Combo(1, 0, 1, 1)));
            Assert.True(twins.IsBoardSolved());
            twins.CancelLastMove();
            // Undo frees the second pair's target, the copy at index 1, so the used flags read 1,
            // 0: each pair releases the copy it took.
            Assert.Equal(new[] { 1, 0 }, twins.targets.Select(target => target.used));
        }

        [Fact]
        public void WallsAndUndoFollowTheOrderOfTheMoves()
        {
            Board board = Level1();
            var wall = new Block(2, 1, false);
            board.PlayCombo(new Combo(0, 0, 1, 0));
            board.AddBlock(wall);
            // IsBlockAlreadySet gives the block's index in the list, 0 here, and -1 for a block at
            // the same place with the other flag, so the flag counts in the match.
            Assert.Equal(0, board.IsBlockAlreadySet(wall));
            Assert.Equal(-1, board.IsBlockAlreadySet(new Block(2, 1, true)));

            // Undo runs in reverse order: the block added last goes first, then the pair, so redos
            // ends up with move types 2 then 0.
            board.CancelLastMove();
            Assert.Empty(board.blocks);
            Assert.Single(board.combos);
            board.CancelLastMove();
            Assert.Empty(board.combos);
            Assert.Equal(new[] { 2, 0 }, board.redos.Select(move => move.type));

            // Cancelling a block directly also removes its move, leaving moves empty.
            board.AddBlock(wall);
            board.CancelBlock(wall);
            Assert.Empty(board.blocks);
            Assert.Empty(board.moves);
        }

        [Fact]
        public void TheBoardIsSolvedOnceEveryTargetIsUsed()
        {
            Board board = Level1();
            // The solver's pairs are played in its order, and the board must not report solved
            // until the last one is in.
            List<Combo> solution = Play.Solution(board);
            foreach (Combo combo in solution.Take(solution.Count - 1))
            {
                Assert.True(board.PlayCombo(combo));
            }
            Assert.False(board.IsBoardSolved());
            Assert.True(board.PlayCombo(solution.Last()));
            Assert.True(board.IsBoardSolved());
        }

        [Fact]
        public void EveryShippedBoardLoadsAndTheSolverSolvesIt()
        {
            string[][] difficulties =
            {
                ConstantsBoards.BOARDS_DIFFICULTY_0, ConstantsBoards.BOARDS_DIFFICULTY_1, ConstantsBoards.BOARDS_DIFFICULTY_2,
                ConstantsBoards.BOARDS_DIFFICULTY_3, ConstantsBoards.BOARDS_DIFFICULTY_4, ConstantsBoards.BOARDS_DIFFICULTY_5,
                ConstantsBoards.BOARDS_DIFFICULTY_6,
            };
            for (int difficulty = 0; difficulty < difficulties.Length; difficulty++)
            {
                // Difficulty 0 ships one board and each other difficulty 100; sizes are 4 for
                // difficulty 0 and difficulty + 3 above, so difficulty 6 is 9x9.
                Assert.Equal(difficulty == 0 ? 1 : 100, difficulties[difficulty].Length);
                foreach (string json in difficulties[difficulty])
                {
                    var board = new Board(JsonConvert.DeserializeObject<BoardJson>(json));
                    Assert.Equal(difficulty == 0 ? 4 : difficulty + 3, board.size);
                    foreach (Combo combo in Play.Solution(board))
                    {
                        // The result of PlayCombo is not checked; only the final solved state is,
                        // with the board's JSON as the failure message.
                        board.PlayCombo(combo);
                    }
                    Assert.True(board.IsBoardSolved(), json);
                }
            }
        }

        [Fact]
        public void AGeneratedBoardPairsUpIntoEveryTargetOnce()
        {
            var formats = new Dictionary<int, string[]>
            {
                { 4, ConstantCombosFormat.COMBOS_FORMAT_4 }, { 5, ConstantCombosFormat.COMBOS_FORMAT_5 }, { 6, ConstantCombosFormat.COMBOS_FORMAT_6 },
                { 7, ConstantCombosFormat.COMBOS_FORMAT_7 }, { 8, ConstantCombosFormat.COMBOS_FORMAT_8 }, { 9, ConstantCombosFormat.COMBOS_FORMAT_9 },
            };
            for (int size = 4; size <= 9; size++)
            {
                var board = new Board();
                // The targets must then run from 1 to size*size/2 in order, e.g. 1 to 8 on 4x4 and
                // 1 to 40 on 9x9, where 81/2 truncates.
                board.GenerateBoard(size, 1);
                Assert.True(board.IsBoardValid());
                Assert.Equal(Enumerable.Range(1, size * size / 2), board.targets.Select(target => target.value));
                // At least one tiling of this size must pair the cells so that the sorted sums are
                // exactly 1, 2, up to size*size/2, one for each target.
                Assert.Contains(formats[size], format => PairSums(board, format).SequenceEqual(Enumerable.Range(1, size * size / 2)));
            }
        }

        /// <summary>
        /// The sums of the board's cells taken two by two as the tiling pairs them, in order.
        /// </summary>
        static IEnumerable<int> PairSums(Board board, string format)
        {
            // Each comma item is a cell in reading order; the part before its first dot names its
            // pair, and pair 0 marks an unpaired cell. Cells with the same name are summed from
            // cells[index / size, index % size], e.g. index 6 on a 4x4 board is cells[1, 2].
            string[] items = format.Split(',');
            return items.Select((item, index) => (pair: item.Split('.')[0], index))
                .Where(cell => cell.pair != "0")
                .GroupBy(cell => cell.pair)
                .Select(pair => pair.Sum(cell => board.cells[cell.index / board.size, cell.index % board.size].value))
                .OrderBy(sum => sum);
        }
    }
}
