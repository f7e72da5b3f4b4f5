/*
 * End-to-end tests that drive a simulated phone through the helpers in Play, much as a player
 * would. Each test starts the app on a fresh data folder, with preferences seeded through Start or
 * StartAfterTutorial. It taps, swipes and presses Back, then checks visible texts, Model flags,
 * the active Board, stored Preferences and what the phone wrote to the console. Because Start
 * points XDG_DATA_HOME at the new folder, a second Phone created in the same test reads what the
 * first one saved. Most tests end with phone.Sleep(), and one test runs the phone as a separate
 * process to check its language.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Nortaren;
using SkiaSharp;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static Nortaren.Tests.Play;

namespace Nortaren.Tests
{
    /// <summary>
    /// Each Fact builds its own phone, so no test depends on another's board or preferences.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void FirstStartOpensTheTutorialWithTheGoalPopup()
        {
            // No preferences are seeded, so this is a true first start and the tutorial opens.
            var phone = Start();

            Assert.Contains("Goal of the game", phone.Texts());
            // At this point the timer shows "--:--" instead of a time.
            Assert.Contains("--:--", phone.Texts());
            // NewFolder only builds a unique path. WritePngs must return the file paths it wrote,
            // and the board's image must be among them.
            string folder = NewFolder();
            Assert.Contains(Path.Combine(folder, "BoardView.png"), phone.WritePngs(folder));
            using (var bitmap = SKBitmap.Decode(Path.Combine(folder, "BoardView.png")))
            {
                // More than two distinct pixel colours are required, so an image holding only a
                // background and one other colour fails.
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
            // After two OK taps the stored tutorial state is 2. The default of 0 makes a missing
            // key fail too.
            Assert.Equal(2, Preferences.Get("tutorialState", 0));
            // Cells (0,0) and (1,0) form a vertical pair, which is the pair the tutorial board
            // expects for the sum 1.
            Swipe(phone, new Combo(0, 0, 1, 0));
            Assert.Contains("WELL DONE", phone.Texts());
            Tap(phone, "OK");
            // Dismissing WELL DONE moves the state from 2 straight to 4.
            Assert.Equal(4, Preferences.Get("tutorialState", 0));
            Assert.Contains(phone.Texts(), t => t.StartsWith("Find the 7 other hidden pairs equal to 2, 3, 4, 5, 6, 7, 8."));
            Tap(phone, "OK");

            // Solve asks the solver for the pairs still missing from the current board and swipes
            // each one, which ends the tutorial board.
            Solve(phone);

            Tap(phone, "Next board 4x4");
            // Finishing the tutorial lands on the first of 100 boards in 4x4.
            Assert.Contains("4x4 : N°1 / 100", phone.Texts());
            phone.Sleep();
        }
    
        [Fact]
        public void SwipeUsesAPairTheSameSwipeCancelsItAndAnInvalidOneCostsASecond()
        {
            var phone = StartAfterTutorial();
            Board board = Board(phone);
            SKImage before = BoardImage(phone);
            // The solver's first pair is valid by construction, so the swipe below is always
            // accepted.
            Combo pair = Solution(board)[0];

            Swipe(phone, pair);
            Assert.True(board.IsSameCombo(pair));
            Assert.Equal(7, board.GetRemainingTargetsToDo());
            Assert.False(SameImage(before, BoardImage(phone)));

            // Swiping the exact same pair again removes it instead of adding a duplicate.
            Swipe(phone, pair);
            Assert.Empty(board.combos);
            Assert.Equal(8, board.GetRemainingTargetsToDo());

            Combo impossible = ImpossiblePair(board);
            SKImage calm = BoardImage(phone);
            // The size 4 is fixed here, whereas Play.Swipe reads board.size.
            Point from = Cell(4, impossible.i1, impossible.j1), to = Cell(4, impossible.i2, impossible.j2);
            // The swipe is made directly with a 600 ms duration, not through Play.Swipe.
            phone.Swipe(from.X, from.Y, to.X, to.Y, 600);
            Assert.NotNull(board.errorCombo);
            Assert.False(SameImage(calm, BoardImage(phone)));
            // The one-second penalty label is visible only while the error pair is highlighted.
            Assert.Contains(" (+1)", phone.Texts());
            // Once the phone settles, the highlight is cleared and the one-time warning popup is
            // shown.
            phone.Settle();
            Assert.Null(board.errorCombo);
            Assert.Contains("Watch out, the sum of this pair is not in the list below.", phone.Texts());
            // This flag records that the first-error explanation has been seen.
            Assert.Equal(1, Preferences.Get("firstErrorImpossibleCombo", 0));
            phone.Sleep();
        }

        [Fact]
        public void ATapOnAGapSetsAWallAndAnotherRemovesIt()
        {
            var phone = StartAfterTutorial();
            Board board = Board(phone);
            // Column 0's centre is 8 + 96 × 0.5 = 56 and column 1's is 152, so x = 104 falls
            // exactly on the border between them in row 0 (y = 124 + 48 = 172).
            Point gap = new Point(104, Cell(4, 0, 0).Y);

            Tap(phone, gap);
            // The result for the block between cells (0,0) and (0,1), with false, must be 0.
            Assert.Equal(0, board.IsBlockAlreadySet(new Block(0, 0, false)));
            // The first wall brings a one-time popup, which has to be closed before the second tap
            // can reach the board.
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

            // Undo removes the only pair and makes the redo button appear.
            Tap(phone, Undo);
            Assert.Empty(board.combos);
            Assert.True(Model(phone).ButtonRedoVisible);

            Tap(phone, Redo);
            Assert.True(board.IsSameCombo(pair));
            // Redoing consumes the stored entry, so nothing is left to redo.
            Assert.Empty(board.redos);
            phone.Sleep();
        }

        [Fact]
        public void HintPlaysTheNextPairAndAnAdPaysOneWhenNoneAreLeft()
        {
            var phone = StartAfterTutorial();
            Board board = Board(phone);
            // The hint button shows the starting count of 2.
            Assert.Contains("2", phone.Texts());

            Tap(phone, Hint);
            Assert.Single(board.combos);
            Assert.Equal(1, Preferences.Get("remainingHints", 2));
            // The hint adds time, so right after the start the timer already reads at least 00:20.
            // Ordinal comparison works because the mm:ss text has a fixed width: "00:21" compares
            // above "00:20".
            Assert.True(string.CompareOrdinal(Model(phone).TextTimerSource, "00:20") >= 0);

            Tap(phone, Hint);
            Assert.Equal(2, board.combos.Count);
            Assert.Equal(0, Preferences.Get("remainingHints", 2));
            // With no hints left, the count is replaced by the ► symbol.
            Assert.Equal("►", Model(phone).TextRemainingHintsSource);

            // A third hint with none left still plays a pair, and the stored count ends at 1
            // instead of going below zero.
            Tap(phone, Hint);
            Assert.Equal(3, board.combos.Count);
            Assert.Equal(1, Preferences.Get("remainingHints", 2));

            // Undoing the three hint pairs returns to an empty board. WrongPair then plays a pair
            // the solver cannot finish from, so the next hint warns instead of playing.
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
            // Seeding 3 wins and 3 wins since the last rating panel makes this win the fourth,
            // which triggers the rating panel.
            var phone = StartAfterTutorial(("gamesWon", 3), ("gamesWonSincePanelRate", 3));
            Solve(phone);

            Assert.Contains("VICTORY!", phone.Texts());
            Model model = Model(phone);
            Assert.Equal("star_gold", model.ImageStar3Source);
            string time = model.TextTimerSource;
            // Waiting 1.2 s, more than one timer tick, with the text unchanged shows that the
            // timer stopped on the win.
            phone.Wait(1200);
            Assert.Equal(time, model.TextTimerSource);
            // One board won out of 100 shows as 1%.
            Assert.Contains("Progress\n1%", phone.Texts());
            Assert.Contains("Best\n" + time, phone.Texts());
            Assert.Contains("Average\n" + time, phone.Texts());
            // The games preference holds JSON text and is checked by substring: one play, and a
            // record time other than zero.
            Assert.Contains("\"plays\":1", Preferences.Get("games", ""));
            Assert.DoesNotContain("\"recordTime\":0", Preferences.Get("games", ""));
            Assert.Equal(4, Preferences.Get("gamesWon", 0));
            Assert.True(model.PanelRateVisible);
            // Back closes the rating panel so that the Share button underneath can be tapped.
            phone.Back();
            // Output captures the console while the tap runs, and sharing prints a "[share]" line.
            Assert.Contains("[share] Share: *Nortaren* is a great puzzle game!", Output(() => Tap(phone, "Share")));
            phone.Sleep();
        }

        [Fact]
        public void NextBoardPauseResumeAndRestart()
        {
            var phone = StartAfterTutorial();
            Solve(phone);
            Tap(phone, "Next board 4x4");
            Assert.Contains("4x4 : N°2 / 100", phone.Texts());
            // A popup may appear on board 2 and is closed only if it is visible.
            if (Model(phone).PanelPopupVisible)
            {
                Tap(phone, "OK");
            }
            Model model = Model(phone);

            Board board = Board(phone);
            // While paused, Solve's swipes are ignored, so the board keeps no pairs and all 8 sums
            // stay to find.
            Tap(phone, Pause);
            Assert.True(model.PanelPauseVisible);
            Solve(phone);
            Assert.Empty(board.combos);
            Assert.Equal(8, board.GetRemainingTargetsToDo());
            string time = model.TextTimerSource;
            // 1.5 s is longer than one tick, so a running timer would have changed.
            phone.Wait(1500);
            Assert.Equal(time, model.TextTimerSource);
            Tap(phone, "Resume");
            phone.Wait(1500);
            Assert.NotEqual(time, model.TextTimerSource);

            Swipe(phone, Solution(board)[0]);
            Tap(phone, Pause);
            // Retry closes the pause panel and clears the board back to 8 sums to find.
            Tap(phone, "Retry");
            Assert.False(model.PanelPauseVisible);
            Assert.Empty(board.combos);
            Assert.Equal(8, board.GetRemainingTargetsToDo());

            Tap(phone, Pause);
            // From the pause panel, a size opens the levels panel. The two Backs close it and then
            // the pause, which returns to the board.
            Tap(phone, "5x5");
            Assert.True(model.PanelLevelsVisible);
            phone.Back();
            phone.Back();
            Solve(phone);
            Tap(phone, "Change game difficulty");
            // Entry 1 of LevelsData is board 2, which has just been won.
            Assert.Equal("done", model.LevelsData[1].ImageSource);
            phone.Back();
            Tap(phone, "Next board 4x4");
            Assert.Contains("4x4 : N°3 / 100", phone.Texts());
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

            // The targets sit in rows of 4, each 100 px wide and 40 px high, starting at x = 50
            // and y = 732. Index 5, for example, is tapped at (150, 772).
            phone.Tap(50 + 100 * (unused % 4), 732 + 40 * (unused / 4), 300);
            // An unused target does not flash, so errorTarget stays at -1.
            Assert.Equal(-1, board.errorTarget);

            phone.Tap(50 + 100 * (used % 4), 732 + 40 * (used / 4), 300);
            Assert.Equal(used, board.errorTarget);
            // Tapping a used target also highlights the pair that used it, and both clear once the
            // phone settles.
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
            // After winning board 1, the panel lists board 1 as done and board 2 as playable.
            // Boards 3 to 100 are locked, 101 to 1000 are for sale, and the other grid sizes are
            // listed.
            foreach (string text in new[] { "4x4 : Beginner", "1", "2", "Play", "3-100", "Locked", "101-1000", "Shop", "5x5", "9x9" })
            {
                Assert.Contains(text, phone.Texts());
            }
            Assert.True(model.LevelsData[0].Star3Visible);
            Assert.False(model.LevelsData[0].ReplayVisible);
            Assert.Equal("done", model.LevelsData[0].ImageSource);
            Assert.Equal("play", model.LevelsData[1].ImageSource);
            Assert.False(model.LevelsData[1].ReplayVisible);

            // Only the range that is for sale opens the shop; the locked range does not.
            Tap(phone, "3-100");
            Assert.False(model.PanelShopVisible);
            Tap(phone, "101-1000");
            Assert.True(model.PanelShopVisible);
            phone.Back();
            Assert.False(model.PanelShopVisible);

            // The 7x7 size offers a single range, 1-1000, and goes straight to the shop.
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
    
        [Fact]
        public void SettingsTogglesThemesTutorialRateAndSumba()
        {
            var phone = StartAfterTutorial();
            Model model = Model(phone);
            Tap(phone, Settings);
            Assert.Contains("SETTINGS", phone.Texts());

            // Sound defaults to 1, and one tap turns it off.
            Tap(phone, "Sound effects");
            Assert.Equal(0, Preferences.Get("sound", 1));
            Assert.Equal("switch_off", model.ImageSwitchSoundSource);
            // With sound off, toggling vibrations plays no sound.
            Assert.DoesNotContain("[sound]", Output(() => Tap(phone, "Vibrations")));
            Assert.Equal("switch_off", model.ImageSwitchVibrationsSource);
            // Turning sound back on plays the button sound at once.
            Assert.Contains("[sound] button", Output(() => Tap(phone, "Sound effects")));
            Assert.Equal("switch_on", model.ImageSwitchSoundSource);

            // Enabling screen sleep stops keeping the screen on and stores 1.
            Assert.Contains("[screen] keep on: False", Output(() => Tap(phone, "Screen sleep mode")));
            Assert.Equal(1, Preferences.Get("sleeping_mode", 0));
            Tap(phone, "Notifications");
            Assert.Equal(0, Preferences.Get("notifications", 1));
            Assert.Equal("switch_off", model.ImageSwitchNotificationsSource);

            // Starting from theme 1, five taps give themes 2 to 6 and the sixth wraps to 1, so six
            // themes exist.
            for (int theme = 2; theme <= 7; theme++)
            {
                Tap(phone, "Change colors");
                Assert.Equal(theme == 7 ? 1 : theme, Preferences.Get("themeColors", 1));
            }
            // Back on theme 1, the third colour is blue.
            Assert.Equal(Constants.COLOR_BLUE, model.ColorSource3);

            Assert.Contains("[open] market://details?id=sumba_package_name", Output(() => Tap(phone, "Install Sumba")));
            Tap(phone, "Rate");
            // Index 1 picks the second visible text that starts with "RATE" (ordinal,
            // case-sensitive), counted from the top.
            Assert.Contains("[open] market://details?id=package_name", Output(() => Tap(phone, "RATE", 1)));
            Assert.Equal(1, Preferences.Get("rateYes", 0));

            // Reopening the tutorial closes the settings, sets the difficulty to 0 and shows the
            // goal popup.
            Tap(phone, "How to play?");
            Assert.False(model.PanelParametersVisible);
            Assert.Equal(0, Preferences.Get("currentDifficulty", 1));
            Assert.Contains("Goal of the game", phone.Texts());
            phone.Sleep();
        }

        [Fact]
        public void ShopShowsThePriceAndTheUnpaidStoreGivesNoPremium()
        {
            var phone = StartAfterTutorial();
            Model model = Model(phone);
            Tap(phone, Settings);
            Tap(phone, "Full version");
            Assert.True(model.PanelShopVisible);
            Assert.Contains("Buy 2,99 €", phone.Texts());

            // The store does not complete the purchase here, so premium stays 0 and the shop stays
            // open.
            Tap(phone, "Buy 2,99 €");
            Assert.Equal(0, Preferences.Get("premium", 0));
            Assert.True(model.PanelShopVisible);
            phone.Back();

            Tap(phone, "Restore purchase");
            Assert.Equal(0, Preferences.Get("premium", 0));
            // A restore with nothing owned leaves the hint count at its default of 2.
            Assert.Equal(2, Preferences.Get("remainingHints", 2));
            phone.Back();

            Tap(phone, Pause);
            Tap(phone, "7x7");
            Assert.True(model.PanelShopVisible);
            phone.Back();
            // The shop opened from the levels panel still leaves board 1 under it.
            Tap(phone, "1-1000");
            Assert.True(model.PanelShopVisible);
            Assert.Contains("4x4 : N°1 / 100", phone.Texts());

            // Ownership is faked in the billing plugin and removed in finally. Tests share one
            // process and run one at a time, so a leftover would affect later tests.
            Plugin.InAppBilling.InAppBilling.OwnForTest("premium");
            try
            {
                // The three Backs close the shop, the levels panel and the pause panel.
                phone.Back();
                phone.Back();
                phone.Back();
                Tap(phone, Settings);
                Tap(phone, "Restore purchase");
                Assert.Equal(1, Preferences.Get("premium", 0));
                // Restoring premium adds 20 hints to the 2, for 22.
                Assert.Equal(22, Preferences.Get("remainingHints", 2));
                phone.Sleep();
            }
            finally
            {
                Plugin.InAppBilling.InAppBilling.ForgetForTest("premium");
            }
        }

        [Fact]
        public void LeavingSavesTheBoardAndTheNextStartResumesItPaused()
        {
            var phone = StartAfterTutorial();
            Combo pair = Solution(Board(phone))[0];
            Swipe(phone, pair);
            // Waiting 2.1 s puts at least two seconds on the clock before Sleep saves the board.
            phone.Wait(2100);
            phone.Sleep();

            // XDG_DATA_HOME still points at this test's folder, so the new phone loads the saved
            // game.
            var again = new Phone.Phone();
            Model model = Model(again);
            Assert.True(model.PanelPauseVisible);
            Assert.True(Board(again).IsSameCombo(pair));
            Assert.Contains("4x4 : N°1 / 100", again.Texts());
            Tap(again, "Resume");
            again.Wait(600);
            // The restored 2+ seconds plus 0.6 s after Resume must give a time from 00:02 to
            // 00:09.
            Assert.StartsWith("00:0", model.TextTimerSource);
            Assert.NotEqual("00:00", model.TextTimerSource);
            Assert.NotEqual("00:01", model.TextTimerSource);
            // Resuming a saved board does not count as another play.
            Assert.Contains("\"plays\":1", Preferences.Get("games", ""));
            again.Sleep();
        }

        [Fact]
        public void BackClosesTheTopPanelResumesAPauseAndGoesOnFromAWin()
        {
            var phone = StartAfterTutorial();
            Model model = Model(phone);
            Tap(phone, Settings);
            phone.Back();
            Assert.False(model.PanelParametersVisible);

            Tap(phone, Pause);
            phone.Back();
            Assert.False(model.PanelPauseVisible);

            Solve(phone);
            Assert.True(model.PanelWonVisible);
            // Back from the win panel moves on to the next board.
            phone.Back();
            Assert.False(model.PanelWonVisible);
            Assert.Contains("4x4 : N°2 / 100", phone.Texts());
            phone.Sleep();
        }

        [Fact]
        public void TextSizesFollowTheScreenSize()
        {
            var large = StartAfterTutorial();
            // The default 400 x 800 phone gives a medium size of 20 and a title of 24. The 300 x
            // 500 phone gives 15 and 18, three quarters of each.
            Assert.Equal(20, Model(large).TextSizeMedium);
            Assert.Contains(large.Find<Xamarin.Forms.Label>(), label => label.Text == "4x4 : N°1 / 100" && label.FontSize == 24);
            large.Sleep();

            var small = new Phone.Phone(300, 500);
            Assert.Equal(15, Model(small).TextSizeMedium);
            Assert.Contains(small.Find<Xamarin.Forms.Label>(), label => label.Text == "4x4 : N°1 / 100" && label.FontSize == 18);
            small.Sleep();
        }

        [Fact]
        public void TextsAreInTheDeviceLanguage()
        {
            // A French locale gives French texts, while German falls back to English.
            Assert.Contains("But du jeu", RunPhone("fr_FR.UTF-8"));
            Assert.Contains("Goal of the game", RunPhone("de_DE.UTF-8"));
        }

        /// <summary>
        /// Starts the phone program on an empty data folder in the given locale and quits it.
        /// </summary>
        static string RunPhone(string locale)
        {
            // Running the app as its own process lets the locale variables take effect when it
            // starts.
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Phone.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            // LANG and LC_ALL are both set, so neither one overrides the chosen locale.
            start.Environment["LANG"] = locale;
            start.Environment["LC_ALL"] = locale;
            // An empty data folder makes the app start as a first start, showing the goal popup.
            start.Environment["XDG_DATA_HOME"] = NewFolder();
            using (Process phone = Process.Start(start))
            {
                // "quit" on standard input ends the app. Reading all output before WaitForExit
                // keeps a full output pipe from blocking the child process.
                phone.StandardInput.WriteLine("quit");
                string output = phone.StandardOutput.ReadToEnd();
                phone.WaitForExit();
                return output;
            }
        }
    }
}
