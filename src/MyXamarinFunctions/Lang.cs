/*
 * Supplies the app's user-facing text in English or French. An abstract base declares one get-only
 * string per message, and two nested subclasses return a fixed literal for each. Callers read text
 * through the static Get property. On first use it asks the platform service registered for
 * IUserLanguage for a language code, builds the matching subclass and caches it in a static field
 * for every later call. Any code other than an exact "fr" gives the English set. Because each
 * message is abstract, a new one compiles only once both nested classes override it.
 */
using System;
namespace MyXamarinFunctions
{
    /// <summary>
    /// Lang.
    /// </summary>
    public abstract class Lang
    {
        /// <summary>
        /// Difficulty1.
        /// </summary>
        public abstract string Difficulty1
        {
            // Each abstract member here is a get-only string with no body. The instance returned
            // by Get decides which literal a caller sees, so Lang.Get.Difficulty1 yields a
            // different word per language with no branching at the call site.
            get;
        }
        /// <summary>
        /// Difficulty2.
        /// </summary>
        public abstract string Difficulty2
        {
            // The difficulty labels are six separate members rather than an indexed list, so code
            // that turns a level number into a label has to pick the member itself.
            get;
        }
        /// <summary>
        /// Difficulty3.
        /// </summary>
        public abstract string Difficulty3
        {
            // Third difficulty label in the ordered series Difficulty1 to Difficulty6.
            get;
        }
        /// <summary>
        /// Difficulty4.
        /// </summary>
        public abstract string Difficulty4
        {
            // Fourth difficulty label; the two subclasses return different words for it.
            get;
        }
        /// <summary>
        /// Difficulty5.
        /// </summary>
        public abstract string Difficulty5
        {
            // Fifth difficulty label; both subclasses return the same spelling for it.
            get;
        }
        /// <summary>
        /// Difficulty6.
        /// </summary>
        public abstract string Difficulty6
        {
            // Last of the six difficulty labels. A seventh level needs a new abstract member here
            // and an override in both LangEN and LangFR, or the build fails.
            get;
        }
        /// <summary>
        /// NoMoreOptions.
        /// </summary>
        public abstract string NoMoreOptions
        {
            // Text for a board that is not complete while no further sum can be made. It is the
            // full sentence behind the short YouLost heading.
            get;
        }
        /// <summary>
        /// Retry.
        /// </summary>
        public abstract string Retry
        {
            // Label for starting the same board again.
            get;
        }
        /// <summary>
        /// YouLost.
        /// </summary>
        public abstract string YouLost
        {
            // Short loss heading; the longer explanation of the losing state is NoMoreOptions.
            get;
        }
        /// <summary>
        /// CurrentBoard.
        /// </summary>
        public abstract string CurrentBoard
        {
            // Label for the board already in progress, paired with NewBoard for starting a fresh
            // one.
            get;
        }
        /// <summary>
        /// NewBoard.
        /// </summary>
        public abstract string NewBoard
        {
            // Label for starting a new board, as opposed to CurrentBoard.
            get;
        }
        /// <summary>
        /// Pause.
        /// </summary>
        public abstract string Pause
        {
            // Pause label; both subclasses return the same word.
            get;
        }
        /// <summary>
        /// Resume.
        /// </summary>
        public abstract string Resume
        {
            // Label for leaving the paused state.
            get;
        }
        /// <summary>
        /// Tutorial.
        /// </summary>
        public abstract string Tutorial
        {
            // Question-style entry text for the tutorial, kept separate from TutorialTitle, which
            // returns a plain heading.
            get;
        }
        /// <summary>
        /// TutorialGoalTitle.
        /// </summary>
        public abstract string TutorialGoalTitle
        {
            // Heading for the goal section, paired with the sentence in TutorialGoal.
            get;
        }
        /// <summary>
        /// TutorialGoal.
        /// </summary>
        public abstract string TutorialGoal
        {
            // One-sentence goal statement that goes with the TutorialGoalTitle heading.
            get;
        }
        /// <summary>
        /// TutorialSwipeFirstSumInstruction.
        /// </summary>
        public abstract string TutorialSwipeFirstSumInstruction
        {
            // First tutorial instruction. Both overrides write the target sum 1 into the literal,
            // so that number does not come from any value in this class.
            get;
        }
        /// <summary>
        /// TutorialSwipeFirstSumSuccess.
        /// </summary>
        public abstract string TutorialSwipeFirstSumSuccess
        {
            // Success text for the same first step, again with the sum 1 written into the literal.
            get;
        }
        /// <summary>
        /// TutorialCancel.
        /// </summary>
        public abstract string TutorialCancel
        {
            // Single-sentence cancel instruction naming both ways to undo a pair. TutorialCancel0
            // to TutorialCancel2 carry the same content split into a lead-in and two options.
            get;
        }
		/// <summary>
        /// TutorialCancel0.
        /// </summary>
        public abstract string TutorialCancel0
        {
            // Lead-in that ends with a colon in both languages, so it reads correctly only when
            // followed by TutorialCancel1 and TutorialCancel2.
            get;
        }
		/// <summary>
        /// TutorialCancel1.
        /// </summary>
        public abstract string TutorialCancel1
        {
            // First cancel option, worded as a continuation of TutorialCancel0.
            get;
        }
		/// <summary>
        /// TutorialCancel2.
        /// </summary>
        public abstract string TutorialCancel2
        {
            // Second cancel option, completing the either/or pair started in TutorialCancel1.
            get;
        }
        /// <summary>
        /// TutorialFull.
        /// </summary>
        public abstract string TutorialFull
        {
            // Rule that every number on the grid has to be used to win.
            get;
        }
        /// <summary>
        /// TutorialRemainingPairs.
        /// </summary>
        public abstract string TutorialRemainingPairs
        {
            // The returned text keeps the literal token XXX and ends right after "equal to". It
            // reads as a full sentence only once XXX is replaced and a value is placed after it;
            // the getter itself substitutes nothing.
            get;
        }
		/// <summary>
		/// AllRemainingPairs.
		/// </summary>
		public abstract string AllRemainingPairs
		{
			// Also carries the literal XXX token but, unlike TutorialRemainingPairs, it is a
			// complete sentence that points to a list of sums.
			get;
		}
        /// <summary>
        /// TutorialErrorCellUsed1.
        /// </summary>
        public abstract string TutorialErrorCellUsed1
        {
            // First of three lines about reusing a number already in a pair. This one states the
            // rule, the second gives the goal and the third the remedy.
            get;
        }
        /// <summary>
        /// TutorialErrorCellUsed2.
        /// </summary>
        public abstract string TutorialErrorCellUsed2
        {
            // Second line of the reused-number message: use each number once to finish.
            get;
        }
		/// <summary>
		/// TutorialErrorCellUsed3.
		/// </summary>
		public abstract string TutorialErrorCellUsed3
		{
			// Third line of the reused-number message: cancel earlier pairs when stuck.
			get;
		}
        /// <summary>
        /// TutorialErrorImpossibleCombo.
        /// </summary>
        public abstract string TutorialErrorImpossibleCombo
        {
            // Text for a pair whose sum is not among the listed target sums.
            get;
        }
        /// <summary>
        /// TutorialErrorTargetUsed1.
        /// </summary>
        public abstract string TutorialErrorTargetUsed1
        {
            // First of three lines about making a sum that was already made. It mirrors the
            // CellUsed series but applies to sums instead of numbers.
            get;
        }
        /// <summary>
        /// TutorialErrorTargetUsed2.
        /// </summary>
        public abstract string TutorialErrorTargetUsed2
        {
            // Second line of the repeated-sum message: each sum has to be made once to finish.
            get;
        }
		/// <summary>
		/// TutorialErrorTargetUsed3.
		/// </summary>
		public abstract string TutorialErrorTargetUsed3
		{
			// Third line of the repeated-sum message: cancel earlier pairs if needed.
			get;
		}
        /// <summary>
        /// TutorialBlock1.
        /// </summary>
        public abstract string TutorialBlock1
        {
            // First of two block lines, giving the purpose of blocks.
            get;
        }
        /// <summary>
        /// TutorialBlock2.
        /// </summary>
        public abstract string TutorialBlock2
        {
            // Second block line, giving the gesture: a tap between two numbers.
            get;
        }
        /// <summary>
        /// TutorialLogic.
        /// </summary>
        public abstract string TutorialLogic
        {
            // Closing tutorial statement that every grid can be solved by logic alone.
            get;
        }
        /// <summary>
        /// TutorialTitle.
        /// </summary>
        public abstract string TutorialTitle
        {
            // Plain tutorial heading; compare Tutorial, which is phrased as a question.
            get;
        }
        /// <summary>
        /// ChangeLevel.
        /// </summary>
        public abstract string ChangeLevel
        {
            // Label for changing the game difficulty.
            get;
        }
        /// <summary>
        /// NextGame.
        /// </summary>
        public abstract string NextGame
        {
            // Label for moving on after a game; the English text says "board", not "game".
            get;
        }
        /// <summary>
        /// YouWon.
        /// </summary>
        public abstract string YouWon
        {
            // Win heading; the English override returns a single word.
            get;
        }
        /// <summary>
        /// Parameters.
        /// </summary>
        public abstract string Parameters
        {
            // Despite the member name, both overrides return a settings label.
            get;
        }
        /// <summary>
        /// RestorePurchase.
        /// </summary>
        public abstract string RestorePurchase
        {
            // Label for restoring an earlier purchase.
            get;
        }
        /// <summary>
        /// Rate.
        /// </summary>
        public abstract string Rate
        {
            // Short rating label; the longer rating request is split across Rate1 and Rate2.
            get;
        }
        /// <summary>
        /// Theme.
        /// </summary>
        public abstract string Theme
        {
            // Both overrides return a "change colors" label for this member.
            get;
        }
        /// <summary>
        /// Sound.
        /// </summary>
        public abstract string Sound
        {
            // Label for the sound effects setting.
            get;
        }
        /// <summary>
        /// Vibration.
        /// </summary>
        public abstract string Vibration
        {
            // Vibration label; both subclasses return the same word.
            get;
        }
        /// <summary>
        /// SleepingMode.
        /// </summary>
        public abstract string SleepingMode
        {
            // Label for the screen sleep setting.
            get;
        }
        /// <summary>
        /// Notifications.
        /// </summary>
        public abstract string Notifications
        {
            // Notifications label, identical in both subclasses.
            get;
        }
        /// <summary>
        /// Sumba.
        /// </summary>
        public abstract string Sumba
        {
            // Both overrides return an install prompt naming another app.
            get;
        }
        /// <summary>
        /// Ok.
        /// </summary>
        public abstract string Ok
        {
            // Confirmation label; both subclasses return "OK".
            get;
        }
        /// <summary>
        /// HintImpossible1.
        /// </summary>
        public abstract string HintImpossible1
        {
            // First line of a two-line hint message saying the current sums are not all correct.
            get;
        }
        /// <summary>
        /// HintImpossible2.
        /// </summary>
        public abstract string HintImpossible2
        {
            // Second line of that hint message, telling the player to go back.
            get;
        }
        /// <summary>
        /// Hint.
        /// </summary>
        public abstract string Hint
        {
            // Label for asking for a hint.
            get;
        }
        /// <summary>
        /// TryAgain1.
        /// </summary>
        public abstract string TryAgain1
        {
            // First line of a generic error message; TryAgain2 adds the request to try later.
            get;
        }
        /// <summary>
        /// TryAgain2.
        /// </summary>
        public abstract string TryAgain2
        {
            // Second line of the generic error message.
            get;
        }
        /// <summary>
        /// Error.
        /// </summary>
        public abstract string Error
        {
            // One-word error heading, separate from the two TryAgain lines.
            get;
        }
        /// <summary>
        /// Shop.
        /// </summary>
        public abstract string Shop
        {
            // Shop label; the French override uses a purchase word rather than a shop noun.
            get;
        }
        /// <summary>
        /// GreatGame.
        /// </summary>
        public abstract string GreatGame
        {
            // Sharing text praising the game. The name inside it is wrapped in asterisks as part
            // of the literal.
            get;
        }
        /// <summary>
        /// Available.
        /// </summary>
        public abstract string Available
        {
            // Sharing text about where the app can be downloaded.
            get;
        }
        /// <summary>
        /// HaveFun.
        /// </summary>
        public abstract string HaveFun
        {
            // Short friendly sign-off.
            get;
        }
        /// <summary>
        /// Share.
        /// </summary>
        public abstract string Share
        {
            // Share label.
            get;
        }
        /// <summary>
        /// Record.
        /// </summary>
        public abstract string Record
        {
            // Returned in lowercase in both subclasses, unlike the uppercase NewRecord.
            get;
        }
        /// <summary>
        /// NewRecord.
        /// </summary>
        public abstract string NewRecord
        {
            // Uppercase new-record banner text.
            get;
        }
        /// <summary>
        /// Locked.
        /// </summary>
        public abstract string Locked
        {
            // Label for locked content.
            get;
        }
        /// <summary>
        /// Rate1.
        /// </summary>
        public abstract string Rate1
        {
            // First line of the rating request, asking the player to rate the game.
            get;
        }
        /// <summary>
        /// Rate2.
        /// </summary>
        public abstract string Rate2
        {
            // Second line of the rating request, saying the support would help.
            get;
        }
        /// <summary>
        /// Premium.
        /// </summary>
        public abstract string Premium
        {
            // Label for the full version of the game.
            get;
        }
        /// <summary>
        /// Buy.
        /// </summary>
        public abstract string Buy
        {
            // Buy label.
            get;
        }
        /// <summary>
        /// RemoveAds.
        /// </summary>
        public abstract string RemoveAds
        {
            // Label for removing ads.
            get;
        }
        /// <summary>
        /// UnlockDifficulties.
        /// </summary>
        public abstract string UnlockDifficulties
        {
            // Text naming the unlocked grid sizes 7x7, 8x8 and 9x9. The sizes are part of the
            // literal and are not read from any setting.
            get;
        }
        /// <summary>
        /// UnlockGrids.
        /// </summary>
        public abstract string UnlockGrids
        {
            // Grid count written into the literal, so changing the offer means editing both
            // overrides.
            get;
        }
        /// <summary>
        /// Play.
        /// </summary>
        public abstract string Play
        {
            // Play label.
            get;
        }
        /// <summary>
        /// UnlockHints.
        /// </summary>
        public abstract string UnlockHints
        {
            // Hint-pack label whose count is written into the literal in both languages.
            get;
        }
		/// <summary>
        /// Average.
        /// </summary>
        public abstract string Average
        {
            // Label for an average value.
            get;
        }
		/// <summary>
        /// Best.
        /// </summary>
        public abstract string Best
        {
            // Label for a best value.
            get;
        }
		/// <summary>
        /// Achievement.
        /// </summary>
        public abstract string Achievement
        {
            // Despite the member name, both overrides return a progress label.
            get;
        }
		/// <summary>
        /// Congrats.
        /// </summary>
        public abstract string Congrats
        {
            // Short congratulation text.
            get;
        }

        /// <summary>
        /// Cache for the language chosen by Get. It stays null until the first read, and nothing in
        /// this class sets it back to null, so that first choice lasts for the rest of the process.
        /// </summary>
        private static Lang currentLang;

        /// <summary>
        /// Gets the current lang.
        /// </summary>
        /// <value>The get.</value>
        public static Lang Get
        {
            get
            {
                // The dependency lookup runs only while the cache is empty, so the device language
                // is read once. A change made while the app runs is not picked up by later calls.
                if (currentLang == null)
                {
                    // A switch on a string matches exactly and case-sensitively, and a null code
                    // falls to default. For example, "fr" picks LangFR, while "FR" or "fr-FR"
                    // match no case and give English.
                    switch (Xamarin.Forms.DependencyService.Get<IUserLanguage>().GetUserLanguage())
                    {
                        case "en":
                            // Same result as the default branch, so removing this case would not
                            // change behavior.
                            currentLang = new LangEN();
                            break;
                        case "fr":
                            // Only the exact code "fr" reaches the French set.
                            currentLang = new LangFR();
                            break;
                        default:
                            // Any other code, including null or empty, yields English. Supporting
                            // another language needs a new case here and a new nested subclass.
                            currentLang = new LangEN();
                            break;
                    }
                }
                // After the first call this returns the same instance every time, so callers may
                // keep the reference or read Get again with identical results.
                return currentLang;
            }
        }

        /// <summary>
        /// LangEN.
        /// </summary>
        public class LangEN : Lang
        {
            /// <summary>
            /// Difficulty1.
            /// </summary>
            public override string Difficulty1
            {
                get
                {
                    // LangEN is public, so code can also construct it directly and bypass the
                    // cache in Get. Every getter here returns a fixed English literal.
                    return ("Beginner");
                }
            }
            /// <summary>
            /// Difficulty2.
            /// </summary>
            public override string Difficulty2
            {
                get
                {
                    // Same literal as the French override for this level.
                    return ("Amateur");
                }
            }
            /// <summary>
            /// Difficulty3.
            /// </summary>
            public override string Difficulty3
            {
                get
                {
                    return ("Intermediate");
                }
            }
            /// <summary>
            /// Difficulty4.
            /// </summary>
            public override string Difficulty4
            {
                get
                {
                    return ("Advanced");
                }
            }
            /// <summary>
            /// Difficulty5.
            /// </summary>
            public override string Difficulty5
            {
                get
                {
                    // Same literal as the French override for this level.
                    return ("Expert");
                }
            }
            /// <summary>
            /// Difficulty6.
            /// </summary>
            public override string Difficulty6
            {
                get
                {
                    return ("Diabolic");
                }
            }
            /// <summary>
            /// NoMoreOptions.
            /// </summary>
            public override string NoMoreOptions
            {
                get
                {
                    // A full sentence ending with a period, unlike the short button labels.
                    return ("The grid is not complete and there is no more possible sum.");
                }
            }
            /// <summary>
            /// Retry.
            /// </summary>
            public override string Retry
            {
                get
                {
                    return ("Retry");
                }
            }
            /// <summary>
            /// YouLost.
            /// </summary>
            public override string YouLost
            {
                get
                {
                    // Two words here, while the French override uses a single word.
                    return ("You lost");
                }
            }
            /// <summary>
            /// CurrentBoard.
            /// </summary>
            public override string CurrentBoard
            {
                get
                {
                    return ("Current board");
                }
            }
            /// <summary>
            /// NewBoard.
            /// </summary>
            public override string NewBoard
            {
                get
                {
                    return ("New board");
                }
            }
            /// <summary>
            /// Pause.
            /// </summary>
            public override string Pause
            {
                get
                {
                    return ("Pause");
                }
            }
            /// <summary>
            /// Resume.
            /// </summary>
            public override string Resume
            {
                get
                {
                    return ("Resume");
                }
            }
            /// <summary>
            /// Tutorial.
            /// </summary>
            public override string Tutorial
            {
                get
                {
                    // Ends with a question mark, making it a prompt rather than a heading like
                    // TutorialTitle.
                    return ("How to play?");
                }
            }
            /// <summary>
            /// TutorialGoalTitle.
            /// </summary>
            public override string TutorialGoalTitle
            {
                get
                {
                    return ("Goal of the game");
                }
            }
            /// <summary>
            /// TutorialGoal.
            /// </summary>
            public override string TutorialGoal
            {
                get
                {
                    return ("Find all the hidden pairs in the grids.");
                }
            }
            /// <summary>
            /// TutorialSwipeFirstSumInstruction.
            /// </summary>
            public override string TutorialSwipeFirstSumInstruction
            {
                get
                {
                    // No trailing period, and the target sum 1 is fixed in the text.
                    return ("Swipe your finger on a pair of numbers whose sum equals to 1");
                }
            }
            /// <summary>
            /// TutorialSwipeFirstSumSuccess.
            /// </summary>
            public override string TutorialSwipeFirstSumSuccess
            {
                get
                {
                    // The space before the exclamation mark is part of the literal, as in the
                    // French override.
                    return ("You have found a first hidden pair equal to 1 !");
                }
            }
            /// <summary>
            /// TutorialCancel.
            /// </summary>
            public override string TutorialCancel
            {
                get
                {
                    // Combines both cancel methods in one sentence; the split version is
                    // TutorialCancel0 to TutorialCancel2.
                    return ("Cancel your previous pair by swiping again or clicking on the arrow");
                }
            }
            /// <summary>
            /// TutorialCancel0.
            /// </summary>
            public override string TutorialCancel0
            {
                get
                {
                    // The trailing " :" leads into the option lines in TutorialCancel1 and
                    // TutorialCancel2.
                    return ("Cancel your previous pairs :");
                }
            }
			/// <summary>
			/// TutorialCancel1.
			/// </summary>
			public override string TutorialCancel1
			{
				get
				{
					// Starts with "Either", so it reads correctly only when TutorialCancel2's "Or"
					// line follows.
					return ("Either by swiping your finger again on both numbers");
				}
			}
			/// <summary>
			/// TutorialCancel2.
			/// </summary>
			public override string TutorialCancel2
			{
				get
				{
					// Starts with "Or", completing TutorialCancel1.
					return ("Or by clicking on the cancel arrow");
				}
			}
            /// <summary>
            /// TutorialFull.
            /// </summary>
            public override string TutorialFull
            {
                get
                {
                    return ("All the grid numbers need to be used to win.");
                }
            }
            /// <summary>
            /// TutorialRemainingPairs.
            /// </summary>
            public override string TutorialRemainingPairs
            {
                get
                {
                    // XXX stays in the returned literal. If a caller put 3 in its place and
                    // appended 7, it would read "Find the 3 other hidden pairs equal to 7".
                    return ("Find the XXX other hidden pairs equal to");
                }
            }
			/// <summary>
			/// AllRemainingPairs.
			/// </summary>
			public override string AllRemainingPairs
			{
				get
				{
					// XXX is the only gap here. With 4 in its place the sentence is complete:
					// "Find the 4 pairs whose sums equal to the numbers below."
					return ("Find the XXX pairs whose sums equal to the numbers below.");
				}
			}
            /// <summary>
            /// TutorialErrorCellUsed1.
            /// </summary>
            public override string TutorialErrorCellUsed1
            {
                get
                {
                    // First of the three reused-number lines, stating the rule.
                    return ("A number can be used only once.");
                }
            }
            /// <summary>
            /// TutorialErrorCellUsed2.
            /// </summary>
            public override string TutorialErrorCellUsed2
            {
                get
                {
                    return ("Use all the numbers once to complete the grid.");
                }
            }
			/// <summary>
			/// TutorialErrorCellUsed3.
			/// </summary>
			public override string TutorialErrorCellUsed3
			{
				get
				{
					// Third reused-number line, giving the remedy.
					return ("Cancel some previous pairs if are stucked.");
				}
			}
            /// <summary>
            /// TutorialErrorImpossibleCombo.
            /// </summary>
            public override string TutorialErrorImpossibleCombo
            {
                get
                {
                    // Refers to a list below the message, the same list AllRemainingPairs points
                    // to.
                    return ("Watch out, the sum of this pair is not in the list below.");
                }
            }
            /// <summary>
            /// TutorialErrorTargetUsed1.
            /// </summary>
            public override string TutorialErrorTargetUsed1
            {
                get
                {
                    // First of the three repeated-sum lines, stating the rule.
                    return ("A given sum can be done only once.");
                }
            }
            /// <summary>
            /// TutorialErrorTargetUsed2.
            /// </summary>
            public override string TutorialErrorTargetUsed2
            {
                get
                {
                    return ("To complete the grid, you have to do once each sum.");
                }
            }
			/// <summary>
			/// TutorialErrorTargetUsed3.
			/// </summary>
			public override string TutorialErrorTargetUsed3
			{
				get
				{
					// Third repeated-sum line, offering cancellation as the remedy.
					return ("Cancel your previous pairs if needed.");
				}
			}
            /// <summary>
            /// TutorialBlock1.
            /// </summary>
            public override string TutorialBlock1
            {
                get
                {
                    return ("Put blocks to track where you have impossible pairs.");
                }
            }
            /// <summary>
            /// TutorialBlock2.
            /// </summary>
            public override string TutorialBlock2
            {
                get
                {
                    // The digit 2 here is text, not a value read from code.
                    return ("Click between 2 numbers to put a block.");
                }
            }
            /// <summary>
            /// TutorialLogic.
            /// </summary>
            public override string TutorialLogic
            {
                get
                {
                    return ("All the grids can be solved with pure logic.");
                }
            }
            /// <summary>
            /// TutorialTitle.
            /// </summary>
            public override string TutorialTitle
            {
                get
                {
                    // Plain heading, unlike the question returned by Tutorial.
                    return ("Tutorial");
                }
            }
            /// <summary>
            /// ChangeLevel.
            /// </summary>
            public override string ChangeLevel
            {
                get
                {
                    return ("Change game difficulty");
                }
            }
            /// <summary>
            /// NextGame.
            /// </summary>
            public override string NextGame
            {
                get
                {
                    // Says "board" even though the member is named NextGame.
                    return ("Next board");
                }
            }
            /// <summary>
            /// YouWon.
            /// </summary>
            public override string YouWon
            {
                get
                {
                    // A single word rather than a "you won" phrase.
                    return ("Victory");
                }
            }
            /// <summary>
            /// Parameters.
            /// </summary>
            public override string Parameters
            {
                get
                {
                    // The member named Parameters returns "Settings".
                    return ("Settings");
                }
            }
            /// <summary>
            /// RestorePurchase.
            /// </summary>
            public override string RestorePurchase
            {
                get
                {
                    return ("Restore purchase");
                }
            }
            /// <summary>
            /// Rate.
            /// </summary>
            public override string Rate
            {
                get
                {
                    return ("Rate");
                }
            }
            /// <summary>
            /// Theme.
            /// </summary>
            public override string Theme
            {
                get
                {
                    // The member named Theme returns "Change colors".
                    return ("Change colors");
                }
            }
			/// <summary>
			/// Sound.
			/// </summary>
			public override string Sound
            {
                get
                {
                    return ("Sound effects");
                }
            }
            /// <summary>
            /// Vibration.
            /// </summary>
            public override string Vibration
            {
                get
                {
                    return ("Vibrations");
                }
            }
            /// <summary>
            /// SleepingMode.
            /// </summary>
            public override string SleepingMode
            {
                get
                {
                    return ("Screen sleep mode");
                }
            }
            /// <summary>
            /// Notifications.
            /// </summary>
            public override string Notifications
            {
                get
                {
                    return ("Notifications");
                }
            }
            /// <summary>
            /// Sumba.
            /// </summary>
            public override string Sumba
            {
                get
                {
                    // The only getter in this class that prompts to install another app.
                    return ("Install Sumba");
                }
            }
            /// <summary>
            /// Ok.
            /// </summary>
            public override string Ok
            {
                get
                {
                    // Identical to the French override.
                    return ("OK");
                }
            }
            /// <summary>
            /// HintImpossible1.
            /// </summary>
            public override string HintImpossible1
            {
                get
                {
                    // First hint line; HintImpossible2 supplies the follow-up.
                    return ("Be careful, your sums are not all correct.");
                }
            }
            /// <summary>
            /// HintImpossible2.
            /// </summary>
            public override string HintImpossible2
            {
                get
                {
                    return ("Go back to be able to complete this grid.");
                }
            }
            /// <summary>
            /// Hint.
            /// </summary>
            public override string Hint
            {
                get
                {
                    return ("Hint");
                }
            }
            /// <summary>
            /// TryAgain1.
            /// </summary>
            public override string TryAgain1
            {
                get
                {
                    // First line of the generic error message; the TryAgain2 line has no final
                    // period.
                    return ("An error occured.");
                }
            }
            /// <summary>
            /// TryAgain2.
            /// </summary>
            public override string TryAgain2
            {
                get
                {
                    return ("Please try again later");
                }
            }
            /// <summary>
            /// Error.
            /// </summary>
            public override string Error
            {
                get
                {
                    return ("Error");
                }
            }
            /// <summary>
            /// Shop.
            /// </summary>
            public override string Shop
            {
                get
                {
                    return ("Shop");
                }
            }
            /// <summary>
            /// GreatGame.
            /// </summary>
            public override string GreatGame
            {
                get
                {
                    // The asterisks are literal characters and reach the caller unchanged.
                    return ("*Nortaren* is a great puzzle game! You should try it.");
                }
            }
            /// <summary>
            /// Available.
            /// </summary>
            public override string Available
            {
                get
                {
                    return ("You can download the app on both Android and Iphone.");
                }
            }
            /// <summary>
            /// HaveFun.
            /// </summary>
            public override string HaveFun
            {
                get
                {
                    return ("Have fun!");
                }
            }
            /// <summary>
            /// Share.
            /// </summary>
            public override string Share
            {
                get
                {
                    return ("Share");
                }
            }
            /// <summary>
            /// Record.
            /// </summary>
            public override string Record
            {
                get
                {
                    // Lowercase, unlike NewRecord.
                    return ("record");
                }
            }
            /// <summary>
            /// NewRecord.
            /// </summary>
            public override string NewRecord
            {
                get
                {
                    // Uppercase banner text.
                    return ("NEW RECORD");
                }
            }
            /// <summary>
            /// Locked.
            /// </summary>
            public override string Locked
            {
                get
                {
                    return ("Locked");
                }
            }
            /// <summary>
            /// Rate1.
            /// </summary>
            public override string Rate1
            {
                get
                {
                    return ("If you love this game, could you please rate it?");
                }
            }
            /// <summary>
            /// Rate2.
            /// </summary>
            public override string Rate2
            {
                get
                {
                    return ("Your support would really help us");
                }
            }
            /// <summary>
            /// Premium.
            /// </summary>
            public override string Premium
            {
                get
                {
                    return ("Full version");
                }
            }
            /// <summary>
            /// Buy.
            /// </summary>
            public override string Buy
            {
                get
                {
                    return ("Buy");
                }
            }
            /// <summary>
            /// RemoveAds.
            /// </summary>
            public override string RemoveAds
            {
                get
                {
                    return ("Remove ads");
                }
            }
            /// <summary>
            /// UnlockDifficulties.
            /// </summary>
            public override string UnlockDifficulties
            {
                get
                {
                    // The grid sizes are literal text and are not derived from any difficulty
                    // member.
                    return ("Unlock 7x7, 8x8 and 9x9 grids");
                }
            }
            /// <summary>
            /// UnlockGrids.
            /// </summary>
            public override string UnlockGrids
            {
                get
                {
                    // 6000 is literal text and does not track any count in this class.
                    return ("Unlock 6000 grids");
                }
            }
            /// <summary>
            /// Play.
            /// </summary>
            public override string Play
            {
                get
                {
                    return ("Play");
                }
            }
            /// <summary>
            /// UnlockHints.
            /// </summary>
            public override string UnlockHints
            {
                get
                {
                    // 20 is literal text, so a different hint pack needs both language overrides
                    // changed.
                    return ("Add 20 hints");
                }
            }
			/// <summary>
			/// Average.
			/// </summary>
			public override string Average
            {
                get
                {
                    return ("Average");
                }
            }
			/// <summary>
			/// Best.
			/// </summary>
			public override string Best
			{
				get
				{
					return ("Best");
				}
			}
			/// <summary>
			/// Achievement.
			/// </summary>
			public override string Achievement
			{
				get
				{
					// The member named Achievement returns "Progress".
					return ("Progress");
				}
			}
			/// <summary>
			/// Congrats.
			/// </summary>
			public override string Congrats
			{
				get
				{
					return ("Well done");
				}
			}
        }

        /// <summary>
        /// LangFR.
        /// </summary>
        public class LangFR : Lang
        {
            /// <summary>
            /// Difficulty1.
            /// </summary>
            public override string Difficulty1
            {
                get
                {
                    // LangFR is also public and nested. Like LangEN, it overrides every abstract
                    // member with a fixed French literal and keeps no state.
                    return ("Débutant");
                }
            }
            /// <summary>
            /// Difficulty2.
            /// </summary>
            public override string Difficulty2
            {
                get
                {
                    // Same spelling as the English override.
                    return ("Amateur");
                }
            }
            /// <summary>
            /// Difficulty3.
            /// </summary>
            public override string Difficulty3
            {
                get
                {
                    return ("Intermédiaire");
                }
            }
            /// <summary>
            /// Difficulty4.
            /// </summary>
            public override string Difficulty4
            {
                get
                {
                    return ("Avancé");
                }
            }
            /// <summary>
            /// Difficulty5.
            /// </summary>
            public override string Difficulty5
            {
                get
                {
                    // Same spelling as the English override.
                    return ("Expert");
                }
            }
            /// <summary>
            /// Difficulty6.
            /// </summary>
            public override string Difficulty6
            {
                get
                {
                    return ("Diabolique");
                }
            }
            /// <summary>
            /// NoMoreOptions.
            /// </summary>
            public override string NoMoreOptions
            {
                get
                {
                    // Says that no addition is possible any more; it is the French counterpart of
                    // NoMoreOptions in LangEN.
                    return ("La grille n'est pas complète et vous n'avez plus d'addition possible.");
                }
            }
            /// <summary>
            /// Retry.
            /// </summary>
            public override string Retry
            {
                get
                {
                    return ("Recommencer");
                }
            }
            /// <summary>
            /// YouLost.
            /// </summary>
            public override string YouLost
            {
                get
                {
                    return ("Perdu");
                }
            }
            /// <summary>
            /// CurrentBoard.
            /// </summary>
            public override string CurrentBoard
            {
                get
                {
                    return ("Grille en cours");
                }
            }
            /// <summary>
            /// NewBoard.
            /// </summary>
            public override string NewBoard
            {
                get
                {
                    return ("Nouvelle grille");
                }
            }
            /// <summary>
            /// Pause.
            /// </summary>
            public override string Pause
            {
                get
                {
                    // Same word as the English override.
                    return ("Pause");
                }
            }
            /// <summary>
            /// Resume.
            /// </summary>
            public override string Resume
            {
                get
                {
                    return ("Continuer");
                }
            }
            /// <summary>
            /// Tutorial.
            /// </summary>
            public override string Tutorial
            {
                get
                {
                    // Question form, matching the English Tutorial text.
                    return ("Comment jouer?");
                }
            }
            /// <summary>
            /// TutorialGoalTitle.
            /// </summary>
            public override string TutorialGoalTitle
            {
                get
                {
                    return ("But du jeu");
                }
            }
            /// <summary>
            /// TutorialGoal.
            /// </summary>
            public override string TutorialGoal
            {
                get
                {
                    return ("Trouver toutes les paires cachées dans les grilles.");
                }
            }
            /// <summary>
            /// TutorialSwipeFirstSumInstruction.
            /// </summary>
            public override string TutorialSwipeFirstSumInstruction
            {
                get
                {
                    // The target sum 1 is fixed in the literal, as in English.
                    return ("Glissez votre doigt sur une paire de nombres dont la somme est égale à 1");
                }
            }
            /// <summary>
            /// TutorialSwipeFirstSumSuccess.
            /// </summary>
            public override string TutorialSwipeFirstSumSuccess
            {
                get
                {
                    return ("Vous avez trouvé une première paire cachée égale à 1 !");
                }
            }
            /// <summary>
            /// TutorialCancel.
            /// </summary>
            public override string TutorialCancel
            {
                get
                {
                    // Single-sentence form; TutorialCancel0 to TutorialCancel2 hold the split
                    // version.
                    return ("Annulez votre paire précédente en glissant à nouveau votre doigt ou en cliquant sur la flèche");
                }
            }
			/// <summary>
            /// TutorialCancel0.
            /// </summary>
            public override string TutorialCancel0
            {
                get
                {
                    // Lead-in with a trailing " :" before the two "Soit" option lines.
                    return ("Annulez votre paire précédente :");
                }
            }
			/// <summary>
			/// TutorialCancel1.
			/// </summary>
			public override string TutorialCancel1
			{
				get
				{
					// First "Soit" option, read as an either/or with TutorialCancel2.
					return ("Soit en glissant votre doigt à nouveau sur les 2 nombres");
				}
			}
			/// <summary>
			/// TutorialCancel2.
			/// </summary>
			public override string TutorialCancel2
			{
				get
				{
					// Second "Soit" option, completing TutorialCancel1.
					return ("Soit en appuyant sur la flèche d'annulation");
				}
			}
            /// <summary>
            /// TutorialFull.
            /// </summary>
            public override string TutorialFull
            {
                get
                {
                    return ("Tous les nombres de la grille doivent être utilisés pour gagner.");
                }
            }
            /// <summary>
            /// TutorialRemainingPairs.
            /// </summary>
            public override string TutorialRemainingPairs
            {
                get
                {
                    // Keeps the XXX token and ends after "égales à", so a value has to follow it
                    // to make a full sentence.
                    return ("Trouvez les XXX autres paires cachées restantes égales à");
                }
            }
			/// <summary>
            /// AllRemainingPairs.
            /// </summary>
            public override string AllRemainingPairs
            {
                get
                {
                    // XXX is the only gap, as in the English override.
                    return ("Trouvez les XXX paires dont les sommes sont égales aux nombres ci-dessous.");
                }
            }
            /// <summary>
            /// TutorialErrorCellUsed1.
            /// </summary>
            public override string TutorialErrorCellUsed1
            {
                get
                {
                    return ("Un même nombre ne peut être utilisé qu'une seule fois.");
                }
            }
            /// <summary>
            /// TutorialErrorCellUsed2.
            /// </summary>
            public override string TutorialErrorCellUsed2
            {
                get
                {
                    return ("Utilisez tous les nombres une fois pour finir la grille.");
                }
            }
			/// <summary>
			/// TutorialErrorCellUsed3.
			/// </summary>
			public override string TutorialErrorCellUsed3
            {
                get
                {
                    // Third line of the reused-number message.
                    return ("Annulez des paires si vous êtes bloqué.");
                }
            }
            /// <summary>
            /// TutorialErrorImpossibleCombo.
            /// </summary>
            public override string TutorialErrorImpossibleCombo
            {
                get
                {
                    return ("Attention, la somme de cette paire n'est pas dans la liste ci-dessous.");
                }
            }
            /// <summary>
            /// TutorialErrorTargetUsed1.
            /// </summary>
            public override string TutorialErrorTargetUsed1
            {
                get
                {
                    return ("Une même somme ne peut être faite qu'une seule fois.");
                }
            }
            /// <summary>
            /// TutorialErrorTargetUsed2.
            /// </summary>
            public override string TutorialErrorTargetUsed2
            {
                get
                {
                    return ("Faites toutes les sommes une fois pour finir la grille.");
                }
            }
			/// <summary>
			/// TutorialErrorTargetUsed3.
			/// </summary>
			public override string TutorialErrorTargetUsed3
			{
				get
				{
					// Third line of the repeated-sum message.
					return ("Annulez vos paires précédentes si besoin.");
				}
			}
            /// <summary>
            /// TutorialBlock1.
            /// </summary>
            public override string TutorialBlock1
            {
                get
                {
                    // Uses "barrières" for what the English text calls blocks.
                    return ("Placez des barrières pour mémoriser où se trouvent les paires impossibles.");
                }
            }
            /// <summary>
            /// TutorialBlock2.
            /// </summary>
            public override string TutorialBlock2
            {
                get
                {
                    return ("Cliquez entre 2 nombres pour placer une barrière.");
                }
            }
            /// <summary>
            /// TutorialLogic.
            /// </summary>
            public override string TutorialLogic
            {
                get
                {
                    return ("Toutes les grilles peuvent se résoudre par pure logique.");
                }
            }
            /// <summary>
            /// TutorialTitle.
            /// </summary>
            public override string TutorialTitle
            {
                get
                {
                    // Plain heading, as opposed to the question in Tutorial.
                    return ("Tutoriel");
                }
            }
            /// <summary>
            /// ChangeLevel.
            /// </summary>
            public override string ChangeLevel
            {
                get
                {
                    return ("Changer la difficulté");
                }
            }
            /// <summary>
            /// NextGame.
            /// </summary>
            public override string NextGame
            {
                get
                {
                    return ("Prochaine grille");
                }
            }
            /// <summary>
            /// YouWon.
            /// </summary>
            public override string YouWon
            {
                get
                {
                    // A single word, like the English override.
                    return ("Gagné");
                }
            }
            /// <summary>
            /// Parameters.
            /// </summary>
            public override string Parameters
            {
                get
                {
                    // Settings label for the member named Parameters.
                    return ("Paramètres");
                }
            }
            /// <summary>
            /// RestorePurchase.
            /// </summary>
            public override string RestorePurchase
            {
                get
                {
                    return ("Restaurer l'achat");
                }
            }
            /// <summary>
            /// Rate.
            /// </summary>
            public override string Rate
            {
                get
                {
                    return ("Noter");
                }
            }
            /// <summary>
            /// Theme.
            /// </summary>
            public override string Theme
            {
                get
                {
                    return ("Changer les couleurs");
                }
            }
			/// <summary>
			/// Sound.
			/// </summary>
			public override string Sound
            {
                get
                {
                    return ("Effets sonore");
                }
            }
            /// <summary>
            /// Vibration.
            /// </summary>
            public override string Vibration
            {
                get
                {
                    // Same word as the English override.
                    return ("Vibrations");
                }
            }
            /// <summary>
            /// SleepingMode.
            /// </summary>
            public override string SleepingMode
            {
                get
                {
                    return ("Veille de l'écran");
                }
            }
            /// <summary>
            /// Notifications.
            /// </summary>
            public override string Notifications
            {
                get
                {
                    // Same word as the English override.
                    return ("Notifications");
                }
            }
            /// <summary>
            /// Sumba.
            /// </summary>
            public override string Sumba
            {
                get
                {
                    return ("Installer Sumba");
                }
            }
            /// <summary>
            /// Ok.
            /// </summary>
            public override string Ok
            {
                get
                {
                    // Identical to the English override.
                    return ("OK");
                }
            }
            /// <summary>
            /// HintImpossible1.
            /// </summary>
            public override string HintImpossible1
            {
                get
                {
                    return ("Attention, vos sommes ne sont pas toutes correctes.");
                }
            }
            /// <summary>
            /// HintImpossible2.
            /// </summary>
            public override string HintImpossible2
            {
                get
                {
                    return ("Revenez en arrière pour pouvoir terminer cette grille.");
                }
            }
            /// <summary>
            /// Hint.
            /// </summary>
            public override string Hint
            {
                get
                {
                    return ("Indice");
                }
            }
            /// <summary>
            /// TryAgain1.
            /// </summary>
            public override string TryAgain1
            {
                get
                {
                    return ("Une erreur s'est produite.");
                }
            }
            /// <summary>
            /// TryAgain2.
            /// </summary>
            public override string TryAgain2
            {
                get
                {
                    return ("Merci de réessayer plus tard");
                }
            }
            /// <summary>
            /// Error.
            /// </summary>
            public override string Error
            {
                get
                {
                    return ("Erreur");
                }
            }
            /// <summary>
            /// Shop.
            /// </summary>
            public override string Shop
            {
                get
                {
                    // Purchase wording for the member named Shop.
                    return ("Achat");
                }
            }
            /// <summary>
            /// GreatGame.
            /// </summary>
            public override string GreatGame
            {
                get
                {
                    // Shorter than the English text, with no second sentence, and it keeps the
                    // asterisks.
                    return ("*Nortaren* est un super jeu de réflexion.");
                }
            }
            /// <summary>
            /// Available.
            /// </summary>
            public override string Available
            {
                get
                {
                    // Uses the informal "tu", as HaveFun does in this class.
                    return ("Tu peux télécharger l'app sur Android ou sur Iphone.");
                }
            }
            /// <summary>
            /// HaveFun.
            /// </summary>
            public override string HaveFun
            {
                get
                {
                    return ("Amuse-toi bien!");
                }
            }
            /// <summary>
            /// Share.
            /// </summary>
            public override string Share
            {
                get
                {
                    return ("Partager");
                }
            }
            /// <summary>
            /// Record.
            /// </summary>
            public override string Record
            {
                get
                {
                    // Lowercase, and the same word as in English.
                    return ("record");
                }
            }
            /// <summary>
            /// NewRecord.
            /// </summary>
            public override string NewRecord
            {
                get
                {
                    // Uppercase banner, like the English NewRecord.
                    return ("NOUVEAU RECORD");
                }
            }
            /// <summary>
            /// Locked.
            /// </summary>
            public override string Locked
            {
                get
                {
                    return ("Bloqué");
                }
            }
            /// <summary>
            /// Rate1.
            /// </summary>
            public override string Rate1
            {
                get
                {
                    return ("Si vous aimez ce jeu, pourriez-vous svp le noter?");
                }
            }
            /// <summary>
            /// Rate2.
            /// </summary>
            public override string Rate2
            {
                get
                {
                    return ("Votre soutien nous aiderait beaucoup");
                }
            }
            /// <summary>
            /// Premium.
            /// </summary>
            public override string Premium
            {
                get
                {
                    return ("Version complète");
                }
            }
            /// <summary>
            /// Buy.
            /// </summary>
            public override string Buy
            {
                get
                {
                    return ("Acheter");
                }
            }
            /// <summary>
            /// RemoveAds.
            /// </summary>
            public override string RemoveAds
            {
                get
                {
                    return ("Retirer les publicités");
                }
            }
            /// <summary>
            /// UnlockDifficulties.
            /// </summary>
            public override string UnlockDifficulties
            {
                get
                {
                    // Grid sizes written into the literal, the same as in English.
                    return ("Débloquer les grilles 7x7, 8x8 et 9x9");
                }
            }
            /// <summary>
            /// UnlockGrids.
            /// </summary>
            public override string UnlockGrids
            {
                get
                {
                    // Count fixed in the literal, matching the English override.
                    return ("Débloquer les 6000 grilles");
                }
            }
            /// <summary>
            /// Play.
            /// </summary>
            public override string Play
            {
                get
                {
                    return ("Jouer");
                }
            }
            /// <summary>
            /// UnlockHints.
            /// </summary>
            public override string UnlockHints
            {
                get
                {
                    // Count fixed in the literal, matching the English override.
                    return ("Ajouter 20 indices");
                }
            }
			/// <summary>
			/// Average.
			/// </summary>
			public override string Average
            {
                get
                {
                    return ("Moyenne");
                }
            }
			/// <summary>
			/// Best.
			/// </summary>
			public override string Best
			{
				get
				{
					return ("Meilleur");
				}
			}
			/// <summary>
			/// Achievement.
			/// </summary>
			public override string Achievement
			{
				get
				{
					// Progress wording for the member named Achievement.
					return ("Progrès");
				}
			}
			/// <summary>
			/// Congrats.
			/// </summary>
			public override string Congrats
			{
				get
				{
					// Short congratulation for Congrats.
					return ("Bravo");
				}
			}
        }
    }
}
