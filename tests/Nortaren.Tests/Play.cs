using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Nortaren;
using SkiaSharp;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Nortaren.Tests
{
    /// <summary>
    /// Drives the phone as a person does, each game on its own empty data folder.
    /// </summary>
    static class Play
    {
        public static readonly Point Pause = new Point(40, 44);
        public static readonly Point Settings = new Point(360, 44);
        public static readonly Point Undo = new Point(56, 584);
        public static readonly Point Redo = new Point(152, 584);
        public static readonly Point Hint = new Point(344, 584);

        /// <summary>
        /// A first start on an empty data folder, with the given preferences already kept.
        /// </summary>
        public static Phone.Phone Start(params (string key, int value)[] kept)
        {
            string folder = NewFolder();
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            foreach (var (key, value) in kept)
            {
                Preferences.Set(key, value);
            }
            return new Phone.Phone();
        }

        /// <summary>
        /// A new folder's path under the temporary folder.
        /// </summary>
        public static string NewFolder()
        {
            return Path.Combine(Path.GetTempPath(), "nortaren-tests", Guid.NewGuid().ToString("N"));
        }

        /// <summary>
        /// A player who finished the tutorial, before 4x4 level 1.
        /// </summary>
        public static Phone.Phone StartAfterTutorial(params (string key, int value)[] kept)
        {
            return Start(kept.Concat(new[] { ("currentDifficulty", 1), ("currentLevel", 0), ("tutorialState", 4) }).ToArray());
        }

        public static Model Model(Phone.Phone phone)
        {
            return ((App)phone.App).model;
        }

        public static Board Board(Phone.Phone phone)
        {
            return Model(phone).GetActiveBoard();
        }

        public static void Tap(Phone.Phone phone, Point point)
        {
            phone.Tap(point.X, point.Y);
        }

        /// <summary>
        /// Taps the middle of the visible text that starts with the given words, the first from
        /// the top or the one at the index given.
        /// </summary>
        public static void Tap(Phone.Phone phone, string text, int index = 0)
        {
            var placed = phone.PlacedTexts().Where(t => t.Value.StartsWith(text, StringComparison.Ordinal)).ElementAt(index);
            phone.Tap(placed.Key.X, placed.Key.Y);
        }

        /// <summary>
        /// The middle of a cell of the board on the 400 x 800 screen.
        /// </summary>
        public static Point Cell(int size, int i, int j)
        {
            return new Point(8 + 384 * (j + 0.5) / size, 124 + 384 * (i + 0.5) / size);
        }

        public static void Swipe(Phone.Phone phone, Combo combo)
        {
            int size = Board(phone).size;
            Point from = Cell(size, combo.i1, combo.j1);
            Point to = Cell(size, combo.i2, combo.j2);
            phone.Swipe(from.X, from.Y, to.X, to.Y);
        }

        /// <summary>
        /// The pairs of the board's solution, found by the project's own solver on a copy.
        /// </summary>
        public static List<Combo> Solution(Board board)
        {
            var copy = new Board(board);
            var combos = new List<Combo>();
            Combo combo;
            while (!copy.IsBoardSolved() && (combo = copy.GetSolveNextCombo(true)) != null)
            {
                copy.PlayCombo(combo);
                combos.Add(combo);
            }
            return combos;
        }

        /// <summary>
        /// Swipes every pair still to find.
        /// </summary>
        public static void Solve(Phone.Phone phone)
        {
            foreach (Combo combo in Solution(Board(phone)))
            {
                Swipe(phone, combo);
            }
        }

        /// <summary>
        /// The first pair of neighbouring cells whose sum is no target at all.
        /// </summary>
        public static Combo ImpossiblePair(Board board)
        {
            for (int i = 0; i < board.size; i++)
            {
                for (int j = 0; j + 1 < board.size; j++)
                {
                    var combo = new Combo(i, j, i, j + 1);
                    if (board.GetTargetIndex(board.GetComboSum(combo)) < 0)
                    {
                        return combo;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// A pair that can be played but after which the solver can no longer finish the board.
        /// </summary>
        public static Combo WrongPair(Board board)
        {
            List<Combo> solution = Solution(board);
            for (int i = 0; i < board.size; i++)
            {
                for (int j = 0; j < board.size; j++)
                {
                    foreach (var combo in new[] { new Combo(i, j, i, j + 1), new Combo(i, j, i + 1, j) })
                    {
                        if (!board.IsComboPossible(combo) || solution.Any(c => c.EqualCombo(combo)))
                        {
                            continue;
                        }
                        var copy = new Board(board);
                        copy.PlayCombo(combo);
                        foreach (Combo next in Solution(copy))
                        {
                            copy.PlayCombo(next);
                        }
                        if (!copy.IsBoardSolved())
                        {
                            return combo;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// What the device printed while the action ran: sounds, links, shares.
        /// </summary>
        public static string Output(Action action)
        {
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(TextWriter.Synchronized(output));
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        public static SKImage BoardImage(Phone.Phone phone)
        {
            return phone.Canvases()["BoardView"];
        }

        public static bool SameImage(SKImage a, SKImage b)
        {
            using (SKData pa = a.Encode(SKEncodedImageFormat.Png, 100))
            using (SKData pb = b.Encode(SKEncodedImageFormat.Png, 100))
            {
                return pa.ToArray().SequenceEqual(pb.ToArray());
            }
        }
    }
}
