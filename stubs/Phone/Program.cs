/*
 * Runs the simulated phone as a console tool. Each line of standard input is split into words: the
 * first picks a Phone action, and the rest are parsed as page coordinates. After each accepted
 * command the screen is shown again. Show prints every placed text with its rounded centre and
 * writes the canvas PNGs into one folder under the temporary directory, so each command overwrites
 * the images of the last.
 */
using System;
using System.Globalization;
using System.IO;

namespace Phone
{
    /// <summary>
    /// Starts the app on a 400 x 800 phone and reads commands from standard input: tap X Y,
    /// swipe X1 Y1 X2 Y2, back, sleep, resume, quit (page coordinates). After each it prints the
    /// visible texts and writes the visible canvases as PNGs.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            string screens = Path.Combine(Path.GetTempPath(), "nortaren-phone");
            // Constructing the phone already launches the app and settles it, so the first Show
            // sees the start screen.
            var phone = new Phone();
            Console.WriteLine("Screens are written to " + screens);
            Show(phone, screens);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // Splitting on spaces and tabs with empty entries removed lets any run of blanks
                // separate words; a blank line gives no words and is skipped.
                string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                {
                    continue;
                }
                try
                {
                    switch (words[0])
                    {
                        case "tap":
                            phone.Tap(Number(words[1]), Number(words[2]));
                            break;
                        case "swipe":
                            phone.Swipe(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4]));
                            break;
                        case "back":
                            phone.Back();
                            break;
                        case "sleep":
                            phone.Sleep();
                            break;
                        case "resume":
                            phone.Resume();
                            break;
                        // Quit sends the app to sleep and returns without showing the screen
                        // again.
                        case "quit":
                            phone.Sleep();
                            return;
                        // An unknown word prints the usage and continues, skipping Show.
                        default:
                            Console.WriteLine("Commands: tap X Y, swipe X1 Y1 X2 Y2, back, sleep, resume, quit");
                            continue;
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    // A command with too few words, such as tap 10, fails while indexing words,
                    // before any Phone action is called, so nothing happens to the app.
                    Console.WriteLine("Commands: tap X Y, swipe X1 Y1 X2 Y2, back, sleep, resume, quit");
                    continue;
                }
                Show(phone, screens);
            }
            // Reaching the end of input also puts the app to sleep before the program exits.
            phone.Sleep();
        }

        static double Number(string word)
        {
            // Invariant culture makes a decimal point, as in 12.5, parse the same under any system
            // locale.
            return double.Parse(word, CultureInfo.InvariantCulture);
        }

        static void Show(Phone phone, string screens)
        {
            Console.WriteLine("--- screen");
            foreach (var text in phone.PlacedTexts())
            {
                // Line breaks inside a label become slashes so each text stays on one output line;
                // a label centred at (200.4, 99.6) prints @200,100.
                Console.WriteLine("  " + text.Value.Replace("\n", " / ") + "  @" + Math.Round(text.Key.X) + "," + Math.Round(text.Key.Y));
            }
            phone.WritePngs(screens);
        }
    }
}
