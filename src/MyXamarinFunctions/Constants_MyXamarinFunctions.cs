/*
 * Shared settings for the UI helpers: a font reference, a translucent black color string, store
 * identifiers and win counts for rating prompts, and animation durations and a corner radius.
 */
using Xamarin.Forms;

namespace MyXamarinFunctions
{
    class Constants_MyXamarinFunctions
    {
        public const string FONT_FAMILY_1_NAME = "Rubik-Medium";
        public const string FONT_FAMILY_1_FILENAME = "Rubik-Medium.ttf";
        /// <summary>
        /// Joins file and family as "Rubik-Medium.ttf#Rubik-Medium", the file#family form for
        /// referencing a bundled font.
        /// </summary>
        public const string FONT_FAMILY_1_FILENAME_NAME = FONT_FAMILY_1_FILENAME + "#" + FONT_FAMILY_1_NAME;

        public static readonly string STRING_COLOR_BLACK_TRANSPARENT = "9F000000";

        public const string RATE_ANDROID_STORE_ID = "package_name";
        public const string RATE_IOS_STORE_ID = "app_id";
        public const string SUMBA_ANDROID_STORE_ID = "sumba_package_name";
        public const int MIN_GAMES_WON_FOR_RATE = 4;
        public const int GAMES_WON_FOR_RATE_REMINDER = 4;

        //Animation
        public const uint TIMER_ANIMATION_PANEL_BOUNCE = 800;
        public const uint TIMER_ANIMATION_PANEL_LINEAR = 200;
        public const uint TIMER_ANIMATION_TEXT_LINEAR = 500;
        public const uint TIME_PANEL_FADE = 800;
        public const uint TIME_SHOW_POPUP = 600;
        /// <summary>
        /// MyBox uses this as its corner radius when rounded corners are requested.
        /// </summary>
        public const int ROUNDED_CORNERS = 15;
    }
}
