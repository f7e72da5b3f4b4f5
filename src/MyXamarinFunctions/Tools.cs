/*
 * Static helpers for the Xamarin.Forms shared code: converting percentage edges to AbsoluteLayout
 * proportional bounds, debug logging, six preloaded sound effects, and device actions that depend
 * on stored preferences. InitSound must run before the PlaySound methods can do anything, because
 * each player field stays null until then and PlaySound skips a null player. The sound, vibration
 * and screen-sleep helpers read the "sound", "vibrations" and "sleeping_mode" preferences on each
 * call, so a changed setting applies the next time they run. Store links and sharing go through
 * Xamarin.Essentials Launcher and Share.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Plugin.SimpleAudioPlayer;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace MyXamarinFunctions
{
    /// <summary>
    /// Helpers shared by the views and the model: layout, logs, sounds, settings-driven device
    /// calls, store links and sharing.
    /// </summary>
    static class Tools
    {
        /// <summary>
        /// Each player stays null until InitSound loads it.
        /// </summary>
        static SimpleAudioPlayer soundBonus;
        static SimpleAudioPlayer soundButton;
        static SimpleAudioPlayer soundGameLost;
        static SimpleAudioPlayer soundGameWon;
        static SimpleAudioPlayer soundMoveNok;
        static SimpleAudioPlayer soundMoveOk;

        /// <summary>
        /// Proportional bounds for AbsoluteLayoutFlags.All that put a child from left to right
        /// percent of the page width and from bottom to top percent of its height, counted from the
        /// bottom. Proportional X and Y are fractions of the space the child leaves free.
        /// </summary>
        public static Rectangle ConvertRectanglePercentage(double left, double right, double bottom, double top, double scale)
        {
            // Example with scale 100, left 10, right 30, bottom 20, top 60: width is 0.2 and
            // height is 0.4, x is 0.1 / 0.8 = 0.125, and y is 0.4 / 0.6 ≈ 0.667.
            double width = (right - left) / scale;
            double height = (top - bottom) / scale;
            // A width or height of 1 or more gets position 0, which avoids dividing by zero or by
            // a negative free space.
            double x = width < 1 ? left / scale / (1 - width) : 0;
            // Bottom and top count up from the page bottom, so scale - top turns the top edge into
            // a distance from the page top.
            double y = height < 1 ? (scale - top) / scale / (1 - height) : 0;
            return new Rectangle(x, y, width, height);
        }

        public static void DisplayLog(string message)
        {
            Debug.WriteLine(message);
        }

        public static string GetFontFamily(int number)
        {
            return Constants_MyXamarinFunctions.FONT_FAMILY_1_FILENAME_NAME;
        }

        public static void InitSound()
        {
            soundBonus = LoadSound("bonus");
            soundButton = LoadSound("button");
            soundGameLost = LoadSound("game_lost");
            soundGameWon = LoadSound("game_won");
            soundMoveNok = LoadSound("move_nok");
            soundMoveOk = LoadSound("move_ok");
        }

        static SimpleAudioPlayer LoadSound(string name)
        {
            SimpleAudioPlayer player = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer(name);
            // The wav file must be embedded in this assembly under "Sounds." plus the name plus
            // ".wav". A missing resource passes a null stream to Load.
            player.Load(typeof(Tools).Assembly.GetManifestResourceStream("Sounds." + name + ".wav"));
            return player;
        }

        static void PlaySound(SimpleAudioPlayer player)
        {
            // The "sound" preference defaults to 1 (on). Any other stored value silences every
            // effect.
            if (Preferences.Get("sound", 1) == 1)
            {
                // The null check covers sounds played before InitSound.
                player?.Play();
            }
        }

        public static void PlaySoundBonus() { PlaySound(soundBonus); }
        public static void PlaySoundButton() { PlaySound(soundButton); }
        public static void PlaySoundGameLost() { PlaySound(soundGameLost); }
        public static void PlaySoundGameWon() { PlaySound(soundGameWon); }
        public static void PlaySoundMoveNok() { PlaySound(soundMoveNok); }
        public static void PlaySoundMoveOk() { PlaySound(soundMoveOk); }

        /// <summary>
        /// Only Model.ShopPremiumPurchased sets the "premium" preference.
        /// </summary>
        public static bool IsPremiumVersion()
        {
            // Any value other than 1, including the default 0 when the preference was never set,
            // counts as the free version.
            return Preferences.Get("premium", 0) == 1;
        }

        public static void Rate()
        {
            OpenStorePage(Constants_MyXamarinFunctions.RATE_ANDROID_STORE_ID);
        }

        public static void InstallSumba()
        {
            OpenStorePage(Constants_MyXamarinFunctions.SUMBA_ANDROID_STORE_ID);
        }

        static async void OpenStorePage(string storeId)
        {
            await Launcher.OpenAsync("market://details?id=" + storeId);
        }

        public static void SetKeepScreenOn()
        {
            // The screen is kept on by default. Only "sleeping_mode" set to 1 lets the device
            // sleep.
            DeviceDisplay.KeepScreenOn = Preferences.Get("sleeping_mode", 0) != 1;
        }

        public static Task ShareApp()
        {
            // The shared text is three localized lines joined with newlines.
            return Share.RequestAsync(new ShareTextRequest
            {
                Text = Lang.Get.GreatGame + "\n" + Lang.Get.Available + "\n" + Lang.Get.HaveFun,
                Title = Lang.Get.Share
            });
        }

        public static int StringToInt(string text, int fallback)
        {
            // Gives the fallback for null, empty or non-numeric text and for numbers outside the
            // int range. For example, "12" gives 12 and "abc" gives the fallback.
            return int.TryParse(text, out int number) ? number : fallback;
        }

        public static void Vibrate(double seconds)
        {
            // Vibrations default to on. Only a stored value other than 1 turns them off.
            if (Preferences.Get("vibrations", 1) == 1)
            {
                Vibration.Vibrate(TimeSpan.FromSeconds(seconds));
            }
        }
    }
}
