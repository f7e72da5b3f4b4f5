/*
 * Collects the app's shared values: Xamarin.Forms colours, ad and hint limits, text size factors,
 * level counts, move and tutorial codes, timer values and solve labels. The class has no access
 * modifier, so it is internal to its assembly; Combo reads SOLVE_PLAYER from it as its default
 * label.
 */
using System;
using Xamarin.Forms;

namespace Nortaren
{
    class Constants
    {

        /// <summary>
        /// Colours are static readonly rather than const because Color is a struct, which C# cannot
        /// declare const; each is parsed once by Color.FromHex during type initialisation.
        /// </summary>
        public static readonly Color COLOR_BLACK = Color.FromHex("000000");
        public static readonly Color COLOR_BLACK_TRANSPARENT = Color.FromHex("7F000000");
        /// <summary>
        /// Colours that are also needed as text keep a STRING_ twin holding a hex string. The twin
        /// and its Color are separate literals, so changing one does not change the other.
        /// </summary>
        public static readonly String STRING_COLOR_BLACK_TRANSPARENT = "7F000000";
        public static readonly Color COLOR_GREEN = Color.FromHex("FF00AF00");
        public static readonly String STRING_COLOR_GREEN = "FF00AF00";
        public static readonly Color COLOR_WHITE = Color.FromHex("FFFFFF");

        public static readonly Color COLOR_BLUE = Color.FromHex("6787B8");
        public static readonly Color COLOR_BLUE_LIGHT = Color.FromHex("A9CDFF");
        public static readonly Color COLOR_BLUE_DARK = Color.FromHex("264571");

        public static readonly Color COLOR_RED_LIGHT = Color.FromHex("F8A98F");
        public static readonly Color COLOR_RED = Color.FromHex("F27058");
        public static readonly String STRING_COLOR_RED = "F05A3F";
        public static readonly Color COLOR_RED_DARK = Color.FromHex("9F1C20");
        public static readonly Color COLOR_2048_1 = Color.FromHex("efe5db");
        public static readonly Color COLOR_2048_2 = Color.FromHex("edc33b");
        public static readonly Color COLOR_2048_3 = Color.FromHex("ec8e51");
        public static readonly Color COLOR_2048_4 = Color.FromHex("614c4b");
        public static readonly Color COLOR_PURPLE = Color.FromHex("3a385d");
        public static readonly Color COLOR_YELLOW = Color.FromHex("fcff7e");
        public static readonly Color COLOR_YELLOW_DARK = Color.FromHex("f8d36b");
        public static readonly Color COLOR_ORANGE_LIGHT = Color.FromHex("AF8564");
        public static readonly Color COLOR_ORANGE = Color.FromHex("F28124");
        public static readonly Color COLOR_BLACK_LIGHT = Color.FromHex("333433");
        public static readonly Color COLOR_GREY_LIGHT = Color.FromHex("AAAAAA");
        public static readonly Color COLOR_GREY = Color.FromHex("777777");

        /// <summary>
        /// The int and double entries from here on are const, so their values are compiled into
        /// each place that uses them, and any change needs those places rebuilt.
        /// </summary>
        public const int AD_SOURCE_INTER_GAMES = 2;
        public const int AD_SOURCE_HINT = 3;

        public const int MIN_GAMES_WON_FOR_ADS = 3;
        public const int MIN_TIME_BEFORE_NEXT_AD = 120;
        public const int NUMBER_HINTS_OFFERED_POST_ADS = 1;

        public const int DIFFICULTY_TUTORIAL = 0;
        public const int DIFFICULTY_BEGINNER = 1;

        /// <summary>
        /// Each text size is a fraction below 0.1. There is a width variant and a height variant
        /// for each size step, from extra large to extra small.
        /// </summary>
        public const double TEXT_SIZE_EXTRA_LARGE_WIDTH = 0.09;
        public const double TEXT_SIZE_LARGE_WIDTH = 0.06;
        public const double TEXT_SIZE_MEDIUM_WIDTH = 0.05;
        public const double TEXT_SIZE_SMALL_WIDTH = 0.04;
        public const double TEXT_SIZE_EXTRA_SMALL_WIDTH = 0.03;
        public const double TEXT_SIZE_EXTRA_LARGE_HEIGHT = 0.055;
        public const double TEXT_SIZE_LARGE_HEIGHT = 0.037;
        public const double TEXT_SIZE_MEDIUM_HEIGHT = 0.030;
        public const double TEXT_SIZE_SMALL_HEIGHT = 0.025;
        public const double TEXT_SIZE_EXTRA_SMALL_HEIGHT = 0.020;

        public const int NUMBER_HINTS_AT_INSTALL = 2;
        public const int NUMBER_HINTS_OFFERED_WITH_PREMIUM = 20;

        /// <summary>
        /// Free levels add up to 300 across the six difficulties, out of 1000 in total: 100 each
        /// for D1 to D3 and none for D4 to D6.
        /// </summary>
        public const int TOTAL_LEVELS = 1000;
        public const int FREE_LEVELS_D1 = 100;
        public const int FREE_LEVELS_D2 = 100;
        public const int FREE_LEVELS_D3 = 100;
        public const int FREE_LEVELS_D4 = 0;
        public const int FREE_LEVELS_D5 = 0;
        public const int FREE_LEVELS_D6 = 0;

        /// <summary>
        /// Move type codes 0, 1 and 2 must stay distinct for any comparison by value.
        /// </summary>
        public const int MOVE_TYPE_COMBO = 0;
        public const int MOVE_TYPE_BLOCK_HORIZONTAL = 1;
        public const int MOVE_TYPE_BLOCK_VERTICAL = 2;

        public const int TIMER_BUTTON_LEVELS_PRESSED = 300;
        /// <summary>
        /// TIMER_ERROR_COMBO is the only double among the timer values; the others are whole
        /// numbers.
        /// </summary>
        public const double TIMER_ERROR_COMBO = 0.8;
        public const int TIME_MALUS_CANCEL = 0;
        public const int TIME_MALUS_HINT = 20;
        public const int TIME_MALUS_PLAYER_ERROR = 1;
        public const int TIMER_SHOW_PANEL_LOST = 300;
        public const int TIMER_SHOW_PANEL_TUTORIAL_CANCEL = 3000;
        public const int TIMER_SHOW_POPUP = 100;
        /// <summary>
        /// Tutorial step codes run from 0 to 4 without gaps.
        /// </summary>
        public const int TUTORIAL_GOAL = 0;
        public const int TUTORIAL_SWIPE_FIRST_SUM_INSTRUCTION = 1;
        public const int TUTORIAL_SWIPE_FIRST_SUM_ANIMATION = 2;
        public const int TUTORIAL_SWIPE_FIRST_SUM_SUCCESS = 3;
        public const int TUTORIAL_FIND_REMAINING_PAIRS = 4;
        public const double VIBRATE_SECONDS = 0.25;
        /// <summary>
        /// Solve labels are strings, not numbers. The two "3" labels differ only by their size
        /// suffix, so code that compares them with string equality tells them apart.
        /// </summary>
        public const string SOLVE_PLAYER = "0";
        public const string SOLVE_UNIQUE_OPTION_PER_CELL = "1";
        public const string SOLVE_UNIQUE_OPTION_PER_TARGET = "2";
        public const string SOLVE_SYMMETRY_SURROUNDED_2x2 = "3 (2x2)";
        public const string SOLVE_SYMMETRY_SURROUNDED_3x2 = "3 (3x2)";
        public const string SOLVE_SYMMETRY_OPEN_2x2 = "4";
        public const string SOLVE_SURROUNDED_AREA_UNIQUE_OUTPUT_OPTION_2x2 = "5";
        public const string SOLVE_UNIQUE_TARGET_MULTI_OPTIONS_PER_CELL = "6";
        public const string SOLVE_SCENARIO = "10";
    }
}
