using System.Linq;
using Nortaren;
using SkiaSharp;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static Nortaren.Tests.Play;

namespace Nortaren.Tests
{
    public class JobTests
    {
        [Fact]
        public void FirstStartOpensTheTutorialWithTheGoalPopup()
        {
            var phone = Start();

            Assert.Contains("Goal of the game", phone.Texts());
            Assert.Contains("--:--", phone.Texts());
            SKImage board = BoardImage(phone);
            using (var bitmap = SKBitmap.FromImage(board))
            {
                Assert.True(bitmap.Pixels.Distinct().Count() > 2, "the board image is blank");
            }
            phone.Sleep();
        }

        [Fact]
        public void TutorialWalksItsStatesThenLeadsTo4x4Level1()
        {
            var phone = Start();
            Tap(phone, "OK");
            Assert.Contains("Swipe your finger on a pair of numbers whose sum equals to 1", phone.Texts());
            Tap(phone, "OK");
            Assert.True(Model(phone).ImageThumbVisible);
            Assert.Equal(2, Preferences.Get("tutorialState", 0));
            Swipe(phone, new Combo(0, 0, 1, 0));
            Assert.Contains("WELL DONE", phone.Texts());
            Tap(phone, "OK");
            Assert.Equal(4, Preferences.Get("tutorialState", 0));
            Assert.Contains(phone.Texts(), t => t.StartsWith("Find the 7 other hidden pairs equal to 2, 3, 4, 5, 6, 7, 8."));
            Tap(phone, "OK");

            Solve(phone);

            Tap(phone, "Next board 4x4");
            Assert.Contains("4x4 : N°1 / 100", phone.Texts());
            phone.Sleep();
        }
    
        [Fact]
        public void SwipeUsesAPairTheSameSwipeCancelsItAndAnInvalidOneCostsASecond()
        {
            var phone = StartAfterTutorial();
            Board board = Board(phone);
            SKImage before = BoardImage(phone);
            Combo pair = Solution(board)[0];

            Swipe(phone, pair);
            Assert.True(board.IsSameCombo(pair));
            Assert.Equal(7, board.GetRemainingTargetsToDo());
            Assert.False(SameImage(before, BoardImage(phone)));

            Swipe(phone, pair);
            Assert.Empty(board.combos);
            Assert.Equal(8, board.GetRemainingTargetsToDo());

            Combo impossible = ImpossiblePair(board);
            SKImage calm = BoardImage(phone);
            Point from = Cell(4, impossible.i1, impossible.j1), to = Cell(4, impossible.i2, impossible.j2);
            phone.Swipe(from.X, from.Y, to.X, to.Y, 600);
            Assert.NotNull(board.errorCombo);
            Assert.False(SameImage(calm, BoardImage(phone)));
            Assert.Contains(" (+1)", phone.Texts());
            phone.Settle();
            Assert.Null(board.errorCombo);
            Assert.Contains("Watch out, the sum of this pair is not in the list below.", phone.Texts());
            Assert.Equal(1, Preferences.Get("firstErrorImpossibleCombo", 0));
            phone.Sleep();
        }

        [Fact]
        public void ATapOnAGapSetsAWallAndAnotherRemovesIt()
        {
            var phone = StartAfterTutorial();
            Board board = Board(phone);
            Point gap = new Point(104, Cell(4, 0, 0).Y);

            Tap(phone, gap);
            Assert.Equal(0, board.IsBlockAlreadySet(new Block(0, 0, false)));
            Assert.Contains(phone.Texts(), t => t.StartsWith("Put blocks to track where you have impossible pairs."));
            Tap(phone, "OK");

            Tap(phone, gap);
            Assert.Empty(board.blocks);
            phone.Sleep();
        }

        [Fact]
        public void UndoAndRedoButtons()
        {
            var phone = StartAfterTutorial();
            Board board = Board(phone);
            Combo pair = Solution(board)[0];
            Swipe(phone, pair);

            Tap(phone, Undo);
            Assert.Empty(board.combos);
            Assert.True(Model(phone).ButtonRedoVisible);

            Tap(phone, Redo);
            Assert.True(board.IsSameCombo(pair));
            Assert.Empty(board.redos);
            phone.Sleep();
        }

        [Fact]
        public void HintPlaysTheNextPairAndAnAdPaysOneWhenNoneAreLeft()
        {
            var phone = StartAfterTutorial();
            Board board = Board(phone);
            Assert.Contains("2", phone.Texts());

            Tap(phone, Hint);
            Assert.Single(board.combos);
            Assert.Equal(1, Preferences.Get("remainingHints", 2));
            Assert.Contains(" (+20)", phone.Texts().Concat(new[] { Model(phone).TextTimerMalusSource }));

            Tap(phone, Hint);
            Assert.Equal(2, board.combos.Count);
            Assert.Equal(0, Preferences.Get("remainingHints", 2));
            Assert.Equal("►", Model(phone).TextRemainingHintsSource);

            Tap(phone, Hint);
            Assert.Equal(3, board.combos.Count);
            Assert.Equal(1, Preferences.Get("remainingHints", 2));

            Tap(phone, Undo);
            Tap(phone, Undo);
            Tap(phone, Undo);
            Swipe(phone, WrongPair(board));
            Tap(phone, Hint);
            Assert.Contains(phone.Texts(), t => t.StartsWith("Be careful, your sums are not all correct."));
            phone.Sleep();
        }
    
        [Fact]
        public void WinningStopsTheTimerGivesStarsKeepsTheRecordAndAsksForARatingAfterFourWins()
        {
            var phone = StartAfterTutorial(("gamesWon", 3), ("gamesWonSincePanelRate", 3));
            Solve(phone);

            Assert.Contains("VICTORY!", phone.Texts());
            Model model = Model(phone);
            Assert.Equal("star_gold", model.ImageStar3Source);
            string time = model.TextTimerSource;
            phone.Wait(1200);
            Assert.Equal(time, model.TextTimerSource);
            Assert.Contains("Progress\n1%", phone.Texts());
            Assert.Contains("Best\n" + time, phone.Texts());
            Assert.Contains("Average\n" + time, phone.Texts());
            Assert.Contains("\"plays\":1", Preferences.Get("games", ""));
            Assert.DoesNotContain("\"recordTime\":0", Preferences.Get("games", ""));
            Assert.Equal(4, Preferences.Get("gamesWon", 0));
            Assert.True(model.PanelRateVisible);
            phone.Sleep();
        }

        [Fact]
        public void NextBoardPauseResumeAndRestart()
        {
            var phone = StartAfterTutorial();
            Solve(phone);
            Tap(phone, "Next board 4x4");
            Assert.Contains("4x4 : N°2 / 100", phone.Texts());
            if (Model(phone).PanelPopupVisible)
            {
                Tap(phone, "OK");
            }
            Model model = Model(phone);

            Tap(phone, Pause);
            Assert.True(model.PanelPauseVisible);
            string time = model.TextTimerSource;
            phone.Wait(1500);
            Assert.Equal(time, model.TextTimerSource);
            Tap(phone, "Resume");
            phone.Wait(1500);
            Assert.NotEqual(time, model.TextTimerSource);

            Board board = Board(phone);
            Swipe(phone, Solution(board)[0]);
            Tap(phone, Pause);
            Tap(phone, "Retry");
            Assert.False(model.PanelPauseVisible);
            Assert.Empty(board.combos);
            Assert.Equal(8, board.GetRemainingTargetsToDo());
            phone.Sleep();
        }

        [Fact]
        public void ATapOnAUsedTargetFlashesItAndItsPair()
        {
            var phone = StartAfterTutorial();
            Board board = Board(phone);
            Combo pair = Solution(board)[0];
            Swipe(phone, pair);
            int used = board.GetTargetIndex(board.GetComboSum(pair));
            int unused = used == 0 ? 1 : 0;

            phone.Tap(50 + 100 * (unused % 4), 732 + 40 * (unused / 4), 300);
            Assert.Equal(-1, board.errorTarget);

            phone.Tap(50 + 100 * (used % 4), 732 + 40 * (used / 4), 300);
            Assert.Equal(used, board.errorTarget);
            Assert.True(pair.EqualCombo(board.errorCombo));
            phone.Settle();
            Assert.Equal(-1, board.errorTarget);
            phone.Sleep();
        }

        [Fact]
        public void LevelsPanelListsDoneLevelsTheNextOneTheLockedAndTheShopRanges()
        {
            var phone = StartAfterTutorial();
            Solve(phone);
            Tap(phone, "Change game difficulty");
            Model model = Model(phone);

            Assert.True(model.PanelLevelsVisible);
            foreach (string text in new[] { "4x4 : Beginner", "1", "2", "Play", "3-100", "Locked", "101-1000", "Shop", "5x5", "9x9" })
            {
                Assert.Contains(text, phone.Texts());
            }
            Assert.True(model.LevelsData[0].Star3Visible);
            Assert.False(model.LevelsData[0].ReplayVisible);
            Assert.Equal("done", model.LevelsData[0].ImageSource);

            Tap(phone, "3-100");
            Assert.False(model.PanelShopVisible);
            Tap(phone, "101-1000");
            Assert.True(model.PanelShopVisible);
            phone.Back();
            Assert.False(model.PanelShopVisible);

            Tap(phone, "7x7");
            Assert.Contains("1-1000", phone.Texts());
            Assert.True(model.PanelShopVisible);
            phone.Back();

            Tap(phone, "5x5");
            Tap(phone, "Play");
            Assert.False(model.PanelLevelsVisible);
            Assert.Contains("5x5 : N°1 / 100", phone.Texts());
            phone.Sleep();
        }
    }
}
