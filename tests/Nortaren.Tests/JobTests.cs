using System.Linq;
using Nortaren;
using SkiaSharp;
using Xamarin.Essentials;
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
    }
}
