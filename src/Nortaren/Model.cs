/*
 * Runs a board game in which the player swipes across two cells to form a combo, and the combo's
 * sum is checked against a set of targets. The class is the bindable view model for that game. The
 * constructor wires colours, commands, sound, analytics, connectivity and rewarded ads. It then
 * restores progress from Preferences: per-level statistics in "games", the current board in
 * "activeBoard", and "currentDifficulty", "currentLevel" and "timeElapsed". After that it starts
 * the tutorial, resumes the saved board or moves to the next level. Each user action arrives
 * through an ICommand, changes activeBoard and calls ViewBoard or another View* method. Those
 * methods set properties that raise PropertyChanged, send MessagingCenter messages to start
 * animations, and use Device.StartTimer to undo short-lived highlights or delay popups.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Timers;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Essentials;
using System.Windows.Input;
using System.Runtime.CompilerServices;

using MyXamarinFunctions;

using MarcTron.Plugin;
using Plugin.InAppBilling;

namespace Nortaren
{
    public class Model : INotifyPropertyChanged
    {
        // Main classes
        // ************

        int onButtonGoal = 0;
        /// <summary>
        /// Records which flow asked for the last ad: 2 is between games and 3 is a hint.
        /// CheckShowAd writes it even when no ad is shown, and OnRewardedVideoAdClosed reads it to
        /// decide what to do once the video closes.
        /// </summary>
        int lastAdSource = 0;
        /// <summary>
        /// The difficulty (1 to 6) shown in the levels panel. It is kept apart from the persisted
        /// current difficulty so the player can browse another difficulty without changing the
        /// running game. OnButtonLevel starts the chosen level at this difficulty.
        /// </summary>
        int selectedDifficulty = 0;
        /// <summary>
        /// The seconds added by the latest AddGameTimer call. TickUpdateTextTimer shows it as "
        /// (+n)" until the 0.8 s callback scheduled in AddGameTimer sets it back to 0.
        /// </summary>
        int timeMalusActive = 0;
        /// <summary>
        /// A tutorial flag with three values. 0 means nothing is pending. 1 means a tutorial game
        /// is running and waits for the board to have no possible combo left. 2 means the "hint
        /// impossible" popup has been shown, so closing it next opens the cancel tutorial in
        /// OnButtonPopup.
        /// </summary>
        int tutorialCancelToShow = 0;

        /// <summary>
        /// Countdown that throttles the between-games ad. InitAds starts it. CheckShowAd(2) shows
        /// an ad only once the countdown is over. Closing such an ad restarts it with 120 seconds.
        /// </summary>
        MyTimer adTimer;
        /// <summary>
        /// Measures the play time of the current board and ticks every 500 ms to refresh the timer
        /// text. It is created in the constructor before LoadGame, because LoadGameTimer writes the
        /// restored elapsed time into it.
        /// </summary>
        readonly MyTimer gameTimer;

        /// <summary>
        /// The platform analytics implementation, resolved in InitAnlytics. Every Analytics* helper
        /// uses it, so InitAnlytics must run before any event is logged.
        /// </summary>
        IAnalyticsEvents analyticsEvents;

        /// <summary>
        /// Set by the OnRewarded event while the video plays. It is read and then reset in
        /// OnRewardedVideoAdClosed, so a reward is granted only for the ad that just closed.
        /// </summary>
        bool rewardedVideoAdSuccess = false;

        /// <summary>
        /// Six lists, one per difficulty 1 to 6 at index difficulty - 1. Entry n in a list is the
        /// Game for level n + 1. StartGame appends an entry the first time a level is started, and
        /// the whole array is stored as JSON under "games".
        /// </summary>
        List<Game>[] games;

        /// <summary>
        /// The order of the Init calls matters. Colours come first, with no board redraw, because
        /// activeBoard is still null. Analytics must be ready before CheckShowAd or LoadGames can
        /// log. Ads must be subscribed before ViewRemainingHints queries the ad plugin. The games
        /// array must exist before StartGame or GameWon index into it.
        /// </summary>
        public Model()
        {
            InitColors();
            InitCommands();
            Tools.InitSound();
            InitTexts();
            InitAnlytics();
            InitNetwork();
            InitAds();
            Tools.SetKeepScreenOn();

            // 500 ms refresh interval for the on-screen timer. Each tick runs TickUpdateTextTimer.
            gameTimer = new MyTimer(500, 0);
            gameTimer.Elapsed += new ElapsedEventHandler(TickUpdateTextTimer);

            // Sets the hint counter text and button visibility before any board is shown.
            ViewRemainingHints();
            // JsonConvert returns null for the empty default string on a first launch, which
            // leaves games null. The next check then creates six empty lists.
            LoadGames();
            if (games == null)
            {
                InitGames();
            }

            // currentDifficulty defaults to 0, the tutorial, so a fresh install starts the
            // tutorial board at level 1.
            if (GetCurrentDifficulty() == 0)
            {
                NewGame(0, 1);
            }
            else if (Preferences.Get("activeBoard", "") != "" && GetCurrentLevel() > 0)
            {
                CheckShowAd(2);
                LoadGame();
                // A board saved in a solved state is skipped, and the next level is started
                // instead.
                if (activeBoard.IsBoardSolved())
                {
                    NextGame();
                }
                else
                {
                    ResumeGame();
                }
                // A restored game always opens paused, without the slide animation, so its timer
                // does not run until the player resumes.
                OnButtonPause(false);
            }
            else
            {
                // No saved board, or no current level: advance from the stored level. After the
                // tutorial, GameWon stores level 0, so this starts level 1.
                CheckShowAd(2);
                NextGame();
            }

            // Creates the empty level collection. ViewPanelLevels fills it when the levels panel
            // opens.
            InitLevelsData();

            // The localized price is fetched only when premium has not been bought. It is used to
            // label the buy button.
            if (!Tools.IsPremiumVersion())
            {
                GetShopPrices();
            }
        }

        // Rewarded ads, between games and for remaining hints
        // ***************************************************

        void InitAds()
        {
            // All five ad events are subscribed once. The reward itself is applied only in
            // OnRewardedVideoAdClosed, using the flag set by OnRewardedVideoAdSuccess.
            CrossMTAdmob.Current.OnRewarded += OnRewardedVideoAdSuccess;
            CrossMTAdmob.Current.OnRewardedVideoAdClosed += OnRewardedVideoAdClosed;
            CrossMTAdmob.Current.OnRewardedVideoAdFailedToLoad += OnRewardedVideoAdFailedToLoad;
            CrossMTAdmob.Current.OnRewardedVideoAdLoaded += OnRewardedVideoAdLoaded;
            CrossMTAdmob.Current.OnRewardedVideoAdOpened += OnRewardedVideoAdOpened;

            // Starts with no countdown set. CheckShowAd(2) asks whether the countdown is over
            // before showing anything.
            adTimer = new MyTimer(100, 0);
            adTimer.StartTimer();
        }

        /// <summary>
        /// Decides whether to show a rewarded ad for the given source. Type 2, between games, needs
        /// all three of: no premium, at least 3 games won, and an expired ad countdown. Type 3, out
        /// of hints, always tries. Any other value only updates lastAdSource. For example, a
        /// non-premium player with 2 wins never gets the between-games ad.
        /// </summary>
        void CheckShowAd(int adType)
        {
            lastAdSource = adType;
            switch (adType)
            {
                case 2:
                    // gamesWon counts only non-tutorial wins, so a new player finishes three
                    // levels before the first ad.
                    if (!Tools.IsPremiumVersion() && GetStatisticsGamesWon() >= 3 && adTimer.IsCountDownTimerOver())
                    {
                        AnalyticsLogEventNoParameter("Ad_show_source_inter_games");
                        ShowRewardedVideoAd();
                    }
                    break;

                case 3:
                    AnalyticsLogEventNoParameter("Ad_show_source_hint");
                    ShowRewardedVideoAd();
                    break;
            }
        }

        /// <summary>
        /// Shows the video only if one is already loaded. Otherwise it asks for a load and shows
        /// nothing this time, so the caller's flow continues without an ad or a reward.
        /// </summary>
        void ShowRewardedVideoAd()
        {
            if (CrossMTAdmob.Current.IsRewardedVideoLoaded())
            {
                CrossMTAdmob.Current.ShowRewardedVideo();
                AnalyticsLogEventNoParameter("Ad_rewarded_video_seen");
            }
            else
            {
                LoadRewardedVideoAd();
                AnalyticsLogEventNoParameter("Ad_rewarded_video_loading");
            }
        }

        void LoadRewardedVideoAd()
        {
            // Called again from ViewRemainingHints when hints run out and on every connectivity
            // change, so a video is usually ready when CheckShowAd needs one.
            CrossMTAdmob.Current.LoadRewardedVideo("YOUR_ADMOB_REWARDED_AD_UNIT_ID", null);
        }

        /// <summary>
        /// Runs when any rewarded video closes. It resumes the timer paused in
        /// OnRewardedVideoAdOpened, then acts on the source stored by CheckShowAd: it restarts the
        /// 120 s cooldown for between-games ads, or grants the hint for hint ads.
        /// </summary>
        void OnRewardedVideoAdClosed(object sender, System.EventArgs args)
        {
            ResumeGameTimer();
            switch (lastAdSource)
            {
                case 2:
                    // The next between-games ad is blocked for two minutes, whether or not the
                    // video was watched to the end.
                    adTimer.SetCountDownTimerInSeconds(120);
                    adTimer.StartTimer();
                    if (rewardedVideoAdSuccess)
                    {
                        AnalyticsLogEventNoParameter("Ad_rewarded_video_success_inter_games");
                    }
                    else
                    {
                        AnalyticsLogEventNoParameter("Ad_rewarded_video_failure_inter_games");
                    }
                    break;

                case 3:
                    if (rewardedVideoAdSuccess)
                    {
                        // Plays the hint and then adds one. PlayHint already decremented the
                        // count, so with 0 stored the decrement clamps to 0 and the increment
                        // leaves 1.
                        PlayHint();
                        IncreaseRemainingHints(1);
                        AnalyticsLogEventNoParameter("Ad_rewarded_video_success_hint");
                    }
                    else
                    {
                        // Closing before the reward gives a failure sound and no hint.
                        Tools.PlaySoundGameLost();
                        AnalyticsLogEventNoParameter("Ad_rewarded_video_failure_hint");
                    }
                    // Refreshes the counter, which may now show the number, "►" or "x".
                    ViewRemainingHints();
                    break;
            }
            // Resets the flag so the next ad's outcome starts as not rewarded.
            rewardedVideoAdSuccess = false;
        }

        void OnRewardedVideoAdFailedToLoad(object sender, System.EventArgs args)
        {
        }

        void OnRewardedVideoAdLoaded(object sender, System.EventArgs args)
        {
            // A newly loaded video can turn the hidden hint button into the "►" button when no
            // hints are left.
            ViewRemainingHints();
        }

        void OnRewardedVideoAdOpened(object sender, System.EventArgs args)
        {
            // Stops the game clock so ad time is not counted in the level time.
            PauseGameTimer();
        }

        void OnRewardedVideoAdSuccess(object sender, System.EventArgs args)
        {
            // Only records the reward. The grant happens in OnRewardedVideoAdClosed, based on
            // lastAdSource.
            rewardedVideoAdSuccess = true;
        }

        // Dependency 
        // **********

        void AnalyticsLogEventNoParameter(string eventName)
        {
            // Requires InitAnlytics to have run, since analyticsEvents is set there.
            analyticsEvents.SendEvent(eventName);
        }

        void AnalyticsLogEventWithParameter(string eventName, string parameterName, string parameterValue)
        {
            analyticsEvents.SendEvent(eventName, parameterName, parameterValue);
        }

        void InitAnlytics()
        {
            // Resolves whatever platform class registered IAnalyticsEvents with the Xamarin.Forms
            // DependencyService.
            analyticsEvents = DependencyService.Get<IAnalyticsEvents>();
        }

        // Observable attributes
        // *********************

        Board activeBoard;
        /// <summary>
        /// Setting a different Board reference raises PropertyChanged. Changes made in place to the
        /// current board are signalled by ViewBoard through RefreshView instead.
        /// </summary>
        public Board ActiveBoard
        {
            get { return activeBoard; }
            // Every bindable property below follows this pattern: the setter stores the value and
            // raises PropertyChanged with the name supplied by CallerMemberName, but only when the
            // value differs.
            set { if (activeBoard != value) { activeBoard = value; OnPropertyChanged(); } }
        }

        string bannerAdId;
        public string BannerAdId
        {
            get { return bannerAdId; }
            set { if (bannerAdId != value) { bannerAdId = value; OnPropertyChanged(); } }
        }

        string buttonCancelSource;
        public string ButtonCancelSource
        {
            get { return buttonCancelSource; }
            set { if (buttonCancelSource != value) { buttonCancelSource = value; OnPropertyChanged(); } }
        }
        bool buttonCancelVisible;
        public bool ButtonCancelVisible
        {
            get { return buttonCancelVisible; }
            set { if (buttonCancelVisible != value) { buttonCancelVisible = value; OnPropertyChanged(); } }
        }

        bool buttonHintVisible;
        public bool ButtonHintVisible
        {
            get { return buttonHintVisible; }
            set { if (buttonHintVisible != value) { buttonHintVisible = value; OnPropertyChanged(); } }
        }

        string buttonNextGameWonSource;
        public string ButtonNextGameWonSource
        {
            get { return buttonNextGameWonSource; }
            set { if (buttonNextGameWonSource != value) { buttonNextGameWonSource = value; OnPropertyChanged(); } }
        }

        string buttonParametersSource;
        public string ButtonParametersSource
        {
            get { return buttonParametersSource; }
            set { if (buttonParametersSource != value) { buttonParametersSource = value; OnPropertyChanged(); } }
        }

        string buttonPopupSource;
        public string ButtonPopupSource
        {
            get { return buttonPopupSource; }
            set { if (buttonPopupSource != value) { buttonPopupSource = value; OnPropertyChanged(); } }
        }

        bool buttonRedoVisible;
        public bool ButtonRedoVisible
        {
            get { return buttonRedoVisible; }
            set { if (buttonRedoVisible != value) { buttonRedoVisible = value; OnPropertyChanged(); } }
        }

        bool buttonShopVisible;
        public bool ButtonShopVisible
        {
            get { return buttonShopVisible; }
            set { if (buttonShopVisible != value) { buttonShopVisible = value; OnPropertyChanged(); } }
        }

        /// <summary>
        /// The five theme colours are set together by ChangeThemeColors. ViewPanelLevels reuses
        /// ColorSource2, 4 and 5 for level tiles and difficulty buttons, so a theme change applies
        /// there the next time that panel is built.
        /// </summary>
        Color colorSource1;
        public Color ColorSource1
        {
            get { return colorSource1; }
            set { if (colorSource1 != value) { colorSource1 = value; OnPropertyChanged(); } }
        }

        Color colorSource2;
        public Color ColorSource2
        {
            get { return colorSource2; }
            set { if (colorSource2 != value) { colorSource2 = value; OnPropertyChanged(); } }
        }

        Color colorSource3;
        public Color ColorSource3
        {
            get { return colorSource3; }
            set { if (colorSource3 != value) { colorSource3 = value; OnPropertyChanged(); } }
        }

        Color colorSource4;
        public Color ColorSource4
        {
            get { return colorSource4; }
            set { if (colorSource4 != value) { colorSource4 = value; OnPropertyChanged(); } }
        }

        Color colorSource5;
        public Color ColorSource5
        {
            get { return colorSource5; }
            set { if (colorSource5 != value) { colorSource5 = value; OnPropertyChanged(); } }
        }

        string imageSwitchNotificationsSource;
        public string ImageSwitchNotificationsSource
        {
            get { return imageSwitchNotificationsSource; }
            set { if (imageSwitchNotificationsSource != value) { imageSwitchNotificationsSource = value; OnPropertyChanged(); } }
        }

        string imageSwitchSleepingModeSource;
        public string ImageSwitchSleepingModeSource
        {
            get { return imageSwitchSleepingModeSource; }
            set { if (imageSwitchSleepingModeSource != value) { imageSwitchSleepingModeSource = value; OnPropertyChanged(); } }
        }

        string imageSwitchSoundSource;
        public string ImageSwitchSoundSource
        {
            get { return imageSwitchSoundSource; }
            set { if (imageSwitchSoundSource != value) { imageSwitchSoundSource = value; OnPropertyChanged(); } }
        }

        string imageSwitchVibrationsSource;
        public string ImageSwitchVibrationsSource
        {
            get { return imageSwitchVibrationsSource; }
            set { if (imageSwitchVibrationsSource != value) { imageSwitchVibrationsSource = value; OnPropertyChanged(); } }
        }

        bool panelLowBarVisible;
        public bool PanelLowBarVisible
        {
            get { return panelLowBarVisible; }
            set { if (panelLowBarVisible != value) { panelLowBarVisible = value; OnPropertyChanged(); } }
        }

        bool panelParametersVisible;
        public bool PanelParametersVisible
        {
            get { return panelParametersVisible; }
            set { if (panelParametersVisible != value) { panelParametersVisible = value; OnPropertyChanged(); } }
        }

        bool panelPauseVisible;
        public bool PanelPauseVisible
        {
            get { return panelPauseVisible; }
            set { if (panelPauseVisible != value) { panelPauseVisible = value; OnPropertyChanged(); } }
        }

        bool panelPopupVisible;
        public bool PanelPopupVisible
        {
            get { return panelPopupVisible; }
            set { if (panelPopupVisible != value) { panelPopupVisible = value; OnPropertyChanged(); } }
        }

        bool panelTutorialVisible;
        public bool PanelTutorialVisible
        {
            get { return panelTutorialVisible; }
            set { if (panelTutorialVisible != value) { panelTutorialVisible = value; OnPropertyChanged(); } }
        }

        bool panelWonVisible;
        public bool PanelWonVisible
        {
            get { return panelWonVisible; }
            set { if (panelWonVisible != value) { panelWonVisible = value; OnPropertyChanged(); } }
        }

        /// <summary>
        /// Its value carries no meaning. ViewBoard flips it after every board change so bound views
        /// see a property change and redraw.
        /// </summary>
        bool refreshView;
        public bool RefreshView
        {
            get { return refreshView; }
            set { if (refreshView != value) { refreshView = value; OnPropertyChanged(); } }
        }

        Color targetBackgroundColor0;
        public Color TargetBackgroundColor0
        {
            get { return targetBackgroundColor0; }
            set { if (targetBackgroundColor0 != value) { targetBackgroundColor0 = value; OnPropertyChanged(); } }
        }

        string textDifficultySource;
        public string TextDifficultySource
        {
            get { return textDifficultySource; }
            set { if (textDifficultySource != value) { textDifficultySource = value; OnPropertyChanged(); } }
        }

        string textPopupTextSource;
        public string TextPopupTextSource
        {
            get { return textPopupTextSource; }
            set { if (textPopupTextSource != value) { textPopupTextSource = value; OnPropertyChanged(); } }
        }

        string textPopupTitleSource;
        public string TextPopupTitleSource
        {
            get { return textPopupTitleSource; }
            set { if (textPopupTitleSource != value) { textPopupTitleSource = value; OnPropertyChanged(); } }
        }

        string textRemainingHintsSource;
        public string TextRemainingHintsSource
        {
            get { return textRemainingHintsSource; }
            set { if (textRemainingHintsSource != value) { textRemainingHintsSource = value; OnPropertyChanged(); } }
        }

        bool textRemainingHintsVisible;
        public bool TextRemainingHintsVisible
        {
            get { return textRemainingHintsVisible; }
            set { if (textRemainingHintsVisible != value) { textRemainingHintsVisible = value; OnPropertyChanged(); } }
        }

        /// <summary>
        /// Holds " (+n)" while a time penalty from AddGameTimer is active, and "" otherwise.
        /// TickUpdateTextTimer refreshes it every tick.
        /// </summary>
        string textTimerMalusSource;
        public string TextTimerMalusSource
        {
            get { return textTimerMalusSource; }
            set { if (textTimerMalusSource != value) { textTimerMalusSource = value; OnPropertyChanged(); } }
        }

        string textTimerSource;
        public string TextTimerSource
        {
            get { return textTimerSource; }
            set { if (textTimerSource != value) { textTimerSource = value; OnPropertyChanged(); } }
        }

        string textTutorialSource;
        public string TextTutorialSource
        {
            get { return textTutorialSource; }
            set { if (textTutorialSource != value) { textTutorialSource = value; OnPropertyChanged(); } }
        }

        string imageStar1Source;
        public string ImageStar1Source
        {
            get { return imageStar1Source; }
            set { if (imageStar1Source != value) { imageStar1Source = value; OnPropertyChanged(); } }
        }

        string imageStar2Source;
        public string ImageStar2Source
        {
            get { return imageStar2Source; }
            set { if (imageStar2Source != value) { imageStar2Source = value; OnPropertyChanged(); } }
        }

        string imageStar3Source;
        public string ImageStar3Source
        {
            get { return imageStar3Source; }
            set { if (imageStar3Source != value) { imageStar3Source = value; OnPropertyChanged(); } }
        }

        bool imageReplayVisible;
        public bool ImageReplayVisible
        {
            get { return imageReplayVisible; }
            set { if (imageReplayVisible != value) { imageReplayVisible = value; OnPropertyChanged(); } }
        }

        bool panelRateVisible;
        public bool PanelRateVisible
        {
            get { return panelRateVisible; }
            set { if (panelRateVisible != value) { panelRateVisible = value; OnPropertyChanged(); } }
        }

        bool panelFeedbackVisible;
        public bool PanelFeedbackVisible
        {
            get { return panelFeedbackVisible; }
            set { if (panelFeedbackVisible != value) { panelFeedbackVisible = value; OnPropertyChanged(); } }
        }

        bool panelShopVisible;
        public bool PanelShopVisible
        {
            get { return panelShopVisible; }
            set { if (panelShopVisible != value) { panelShopVisible = value; OnPropertyChanged(); } }
        }

        string textLevelsSource;
        public string TextLevelsSource
        {
            get { return textLevelsSource; }
            set { if (textLevelsSource != value) { textLevelsSource = value; OnPropertyChanged(); } }
        }

        bool panelLevelsVisible;
        public bool PanelLevelsVisible
        {
            get { return panelLevelsVisible; }
            set { if (panelLevelsVisible != value) { panelLevelsVisible = value; OnPropertyChanged(); } }
        }

        /// <summary>
        /// The five text sizes are computed by OnScreenSize from the screen dimensions.
        /// ViewPanelLevels copies TextSizeMedium into each level tile.
        /// </summary>
        double textSizeExtraSmall;
        public double TextSizeExtraSmall
        {
            get { return textSizeExtraSmall; }
            set { if (textSizeExtraSmall != value) { textSizeExtraSmall = value; OnPropertyChanged(); } }
        }

        double textSizeSmall;
        public double TextSizeSmall
        {
            get { return textSizeSmall; }
            set { if (textSizeSmall != value) { textSizeSmall = value; OnPropertyChanged(); } }
        }

        double textSizeMedium;
        public double TextSizeMedium
        {
            get { return textSizeMedium; }
            set { if (textSizeMedium != value) { textSizeMedium = value; OnPropertyChanged(); } }
        }

        double textSizeLarge;
        public double TextSizeLarge
        {
            get { return textSizeLarge; }
            set { if (textSizeLarge != value) { textSizeLarge = value; OnPropertyChanged(); } }
        }

        double textSizeExtraLarge;
        public double TextSizeExtraLarge
        {
            get { return textSizeExtraLarge; }
            set { if (textSizeExtraLarge != value) { textSizeExtraLarge = value; OnPropertyChanged(); } }
        }

        string buttonBuySource;
        public string ButtonBuySource
        {
            get { return buttonBuySource; }
            set { if (buttonBuySource != value) { buttonBuySource = value; OnPropertyChanged(); } }
        }

        string textRemainingTargetsSource;
        public string TextRemainingTargetsSource
        {
            get { return textRemainingTargetsSource; }
            set { if (textRemainingTargetsSource != value) { textRemainingTargetsSource = value; OnPropertyChanged(); } }
        }

        string imagePopup1Source;
        public string ImagePopup1Source
        {
            get { return imagePopup1Source; }
            set { if (imagePopup1Source != value) { imagePopup1Source = value; OnPropertyChanged(); } }
        }

        string imagePopup2Source;
        public string ImagePopup2Source
        {
            get { return imagePopup2Source; }
            set { if (imagePopup2Source != value) { imagePopup2Source = value; OnPropertyChanged(); } }
        }

        string textPopup0Source;
        public string TextPopup0Source
        {
            get { return textPopup0Source; }
            set { if (textPopup0Source != value) { textPopup0Source = value; OnPropertyChanged(); } }
        }

        string textPopup1Source;
        public string TextPopup1Source
        {
            get { return textPopup1Source; }
            set { if (textPopup1Source != value) { textPopup1Source = value; OnPropertyChanged(); } }
        }

        string textPopup2Source;
        public string TextPopup2Source
        {
            get { return textPopup2Source; }
            set { if (textPopup2Source != value) { textPopup2Source = value; OnPropertyChanged(); } }
        }

        bool imagePopup1Visible;
        public bool ImagePopup1Visible
        {
            get { return imagePopup1Visible; }
            set { if (imagePopup1Visible != value) { imagePopup1Visible = value; OnPropertyChanged(); } }
        }

        bool imagePopup2Visible;
        public bool ImagePopup2Visible
        {
            get { return imagePopup2Visible; }
            set { if (imagePopup2Visible != value) { imagePopup2Visible = value; OnPropertyChanged(); } }
        }

        bool textPopup0Visible;
        public bool TextPopup0Visible
        {
            get { return textPopup0Visible; }
            set { if (textPopup0Visible != value) { textPopup0Visible = value; OnPropertyChanged(); } }
        }

        bool textPopup1Visible;
        public bool TextPopup1Visible
        {
            get { return textPopup1Visible; }
            set { if (textPopup1Visible != value) { textPopup1Visible = value; OnPropertyChanged(); } }
        }

        bool textPopup2Visible;
        public bool TextPopup2Visible
        {
            get { return textPopup2Visible; }
            set { if (textPopup2Visible != value) { textPopup2Visible = value; OnPropertyChanged(); } }
        }

        bool imageThumbVisible;
        public bool ImageThumbVisible
        {
            get { return imageThumbVisible; }
            set { if (imageThumbVisible != value) { imageThumbVisible = value; OnPropertyChanged(); } }
        }

        Color colorButtonDifficulty1Source;
        public Color ColorButtonDifficulty1Source
        {
            get { return colorButtonDifficulty1Source; }
            set { if (colorButtonDifficulty1Source != value) { colorButtonDifficulty1Source = value; OnPropertyChanged(); } }
        }

        Color colorButtonDifficulty2Source;
        public Color ColorButtonDifficulty2Source
        {
            get { return colorButtonDifficulty2Source; }
            set { if (colorButtonDifficulty2Source != value) { colorButtonDifficulty2Source = value; OnPropertyChanged(); } }
        }

        Color colorButtonDifficulty3Source;
        public Color ColorButtonDifficulty3Source
        {
            get { return colorButtonDifficulty3Source; }
            set { if (colorButtonDifficulty3Source != value) { colorButtonDifficulty3Source = value; OnPropertyChanged(); } }
        }

        Color colorButtonDifficulty4Source;
        public Color ColorButtonDifficulty4Source
        {
            get { return colorButtonDifficulty4Source; }
            set { if (colorButtonDifficulty4Source != value) { colorButtonDifficulty4Source = value; OnPropertyChanged(); } }
        }

        Color colorButtonDifficulty5Source;
        public Color ColorButtonDifficulty5Source
        {
            get { return colorButtonDifficulty5Source; }
            set { if (colorButtonDifficulty5Source != value) { colorButtonDifficulty5Source = value; OnPropertyChanged(); } }
        }

        Color colorButtonDifficulty6Source;
        public Color ColorButtonDifficulty6Source
        {
            get { return colorButtonDifficulty6Source; }
            set { if (colorButtonDifficulty6Source != value) { colorButtonDifficulty6Source = value; OnPropertyChanged(); } }
        }

        string textAchievementSource;
        public string TextAchievementSource
        {
            get { return textAchievementSource; }
            set { if (textAchievementSource != value) { textAchievementSource = value; OnPropertyChanged(); } }
        }

        string textAverageSource;
        public string TextAverageSource
        {
            get { return textAverageSource; }
            set { if (textAverageSource != value) { textAverageSource = value; OnPropertyChanged(); } }
        }

        string textBestSource;
        public string TextBestSource
        {
            get { return textBestSource; }
            set { if (textBestSource != value) { textBestSource = value; OnPropertyChanged(); } }
        }

        bool buttonChangeLevelVisible;
        public bool ButtonChangeLevelVisible
        {
            get { return buttonChangeLevelVisible; }
            set { if (buttonChangeLevelVisible != value) { buttonChangeLevelVisible = value; OnPropertyChanged(); } }
        }

        /// <summary>
        /// InitLevelsData assigns the backing field directly, so no PropertyChanged is raised for
        /// that first collection. ViewPanelLevels then edits the collection in place, and
        /// ObservableCollection reports those changes itself.
        /// </summary>
        ObservableCollection<LevelData> levelsData;
        public ObservableCollection<LevelData> LevelsData
        {
            get { return levelsData; }
            set { if (levelsData != value) { levelsData = value; OnPropertyChanged(); } }
        }

        // Observable methods
        // **************

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The null-conditional call skips raising the event when no view has subscribed yet,
            // for example during the constructor.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        void SendToMessagingCenter(string message)
        {
            // Sends a parameterless message identified only by its string, with this model as
            // sender. Animations such as panel slides are started by whoever subscribes to that
            // string.
            MessagingCenter.Send<object>(this, message);
        }

        public Board GetActiveBoard()
        {
            // Used by SaveGame to serialize the current board.
            return activeBoard;
        }

        // Commands
        // ********

        public ICommand ButtonBackCommand { get; private set; }
        /// <summary>
        /// Closes only the topmost overlay per press, in this priority: rate, shop, parameters,
        /// levels, won (which starts the next game), then pause (which resumes). If none is open,
        /// the press does nothing.
        /// </summary>
        public void OnButtonBack()
        {
            if (PanelRateVisible)
            {
                PanelRateVisible = false;
            }
            else if (PanelShopVisible)
            {
                PanelShopVisible = false;
            }
            else if (PanelParametersVisible)
            {
                OnButtonBackParameters();
            }
            else if (PanelLevelsVisible)
            {
                PanelLevelsVisible = false;
            }
            else if (PanelWonVisible)
            {
                OnButtonNextGame();
            }
            else if (PanelPauseVisible)
            {
                OnButtonResume();
            }
        }

        public ICommand ButtonBackParametersCommand { get; private set; }
        void OnButtonBackParameters()
        {
            // Starts the slide-out animation first and hides the panel 200 ms later, so the
            // animation has time to play before visibility drops.
            SendToMessagingCenter("PanelParametersHideFromRight");
            Device.StartTimer(TimeSpan.FromMilliseconds(200), () =>
            {
                PanelParametersVisible = false;
                return false;
            });
        }

        public ICommand ButtonBackShopCommand { get; private set; }
        void OnButtonBackShop()
        {
            AnalyticsLogEventNoParameter("Shop_screen_back_button");
            PanelShopVisible = false;
        }

        public ICommand ButtonBlockHorizontalCommand { get; private set; }
        void OnButtonBlockHorizontal(int i, int j)
        {
            // Forwards to OnButtonBlock with horizontal set to true. The command supplies i and j
            // as strings parsed in InitCommands.
            OnButtonBlock(i, j, true);
        }

        public ICommand ButtonBlockVerticalCommand { get; private set; }
        void OnButtonBlockVertical(int i, int j)
        {
            OnButtonBlock(i, j, false);
        }

        /// <summary>
        /// Toggles a block between two cells at (i, j). Nothing happens unless IsBlockPossible
        /// accepts it. IsBlockAlreadySet returns -1 when the block is absent, which adds it (except
        /// in the tutorial), and otherwise returns an index used to remove it.
        /// </summary>
        void OnButtonBlock(int i, int j, bool horizontal)
        {
            if (activeBoard.IsBlockPossible(new Block(i, j, horizontal)))
            {
                int numBlock = activeBoard.IsBlockAlreadySet(new Block(i, j, horizontal));
                if (numBlock == -1)
                {
                    // Blocks cannot be added on the tutorial board, but an existing block can
                    // still be cancelled there.
                    if (GetCurrentDifficulty() != 0)
                    {
                        activeBoard.AddBlock(new Block(i, j, horizontal));
                        // The first block ever placed shows the block tutorial.
                        // ViewPopupTutorialBlock sets "firstBlock" once the popup appears.
                        if (Preferences.Get("firstBlock", 0) == 0)
                        {
                            ViewPopupTutorialBlock();
                        }
                        // Keeps redo consistent with how blocks are placed. If this block equals
                        // the newest redo entry, that entry is consumed so Redo moves on to the
                        // previous one. Any other block discards the whole redo history.
                        if (activeBoard.redos != null && activeBoard.redos.Count > 0)
                        {
                            int n = activeBoard.redos.Count - 1;
                            // Evaluates as (type == 1) == horizontal. Move type 1 stands for a
                            // horizontal block and any other non-zero type for a vertical one, so
                            // a horizontal tap matches only a type 1 entry.
                            if (i == activeBoard.redos[n].i1 && j == activeBoard.redos[n].j1 && activeBoard.redos[n].type == 1 == horizontal)
                            { 
                                activeBoard.redos.RemoveAt(n);
                            }
                            else
                            {
                                activeBoard.redos = new List<Move>();
                            }
                        }
                    }
                }
                else
                {
                    activeBoard.CancelBlock(numBlock);
                }
                // Redraws after an add or a cancel. A rejected block returns earlier without a
                // redraw.
                ViewBoard();
            }
        }

        public ICommand ButtonBuyCommand { get; private set; }
        /// <summary>
        /// async void, so the command returns immediately. The event is logged after the whole
        /// purchase flow finishes, whatever its outcome.
        /// </summary>
        async void OnButtonBuy()
        {
            await MakePurchase();
            AnalyticsLogEventNoParameter("Buy_screen");
        }

        public ICommand ButtonCancelCommand { get; private set; }
        void OnButtonCancel()
        {
            // Undo is possible only with at least one recorded move. AddGameTimer(0) adds no time
            // but clears any penalty shown in the timer text.
            if (activeBoard.moves != null && activeBoard.moves.Count > 0)
            {
                activeBoard.CancelLastMove();
                AddGameTimer(0);
                ViewBoard();
            }
        }

        public ICommand ButtonChangeLevelCommand { get; private set; }
        /// <summary>
        /// Opens the levels panel on the current difficulty, or on difficulty 1 from the tutorial,
        /// which has no level list.
        /// </summary>
        void OnButtonChangeLevel()
        {
            if (GetCurrentDifficulty() == 0)
            {
                selectedDifficulty = 1;
            }
            else
            {
                selectedDifficulty = GetCurrentDifficulty();
            }
            ViewPanelLevels();
        }

        public ICommand ButtonDialogOffCommand { get; private set; }
        /// <summary>
        /// A tap outside a dialog closes the popup if one is open, and otherwise leaves pause with
        /// a click sound.
        /// </summary>
        void OnButtonDialogOff()
        {
            if (PanelPopupVisible)
            {
                PanelPopupVisible = false;
            }
            else if (PanelPauseVisible)
            {
                Tools.PlaySoundButton();
                OnButtonResume();
            }
        }


        public ICommand ButtonDifficulty1Command { get; private set; }

        public ICommand ButtonDifficulty2Command { get; private set; }

        public ICommand ButtonDifficulty3Command { get; private set; }

        public ICommand ButtonDifficulty4Command { get; private set; }

        public ICommand ButtonDifficulty5Command { get; private set; }

        public ICommand ButtonDifficulty6Command { get; private set; }
        /// <summary>
        /// Only switches the difficulty shown in the levels panel and rebuilds it. The running game
        /// changes only when a level is chosen.
        /// </summary>
        void OnButtonDifficulty(int difficulty)
        {
            selectedDifficulty = difficulty;
            ViewPanelLevels();
        }

        public ICommand ButtonGoalCommand { get; private set; }
        /// <summary>
        /// Starts the goal popup chain. onButtonGoal = 1 makes OnButtonPopup follow the remaining
        /// pairs popup with the advice popup, then return to 0.
        /// </summary>
        void OnButtonGoal()
        {
            onButtonGoal = 1;
            ViewPopupTutorialFindRemainingPairs();
        }

        public ICommand ButtonHintCommand { get; private set; }
        void OnButtonHint()
        {
            // The tutorial has unlimited hints. Elsewhere a stored hint is used, and at zero a
            // rewarded ad is tried; OnRewardedVideoAdClosed plays the hint if the video was
            // completed.
            if (GetRemainingHints() > 0 || GetCurrentDifficulty() == 0)
            {
                PlayHint();
            }
            else
            {
                CheckShowAd(3);
            }
        }

        public ICommand ButtonLevelCommand { get; private set; }
        void OnButtonLevel(int level)
        {
            // A between-games ad may be shown before the chosen level starts. The level is built
            // at selectedDifficulty, not at the current difficulty.
            Tools.PlaySoundButton();
            CheckShowAd(2);
            NewGame(selectedDifficulty, level);
        }

        public ICommand ButtonNextGameCommand { get; private set; }
        void OnButtonNextGame()
        {
            NextGame();
        }

        public ICommand ButtonNotificationsCommand { get; private set; }
        void OnButtonNotifications()
        {
            // "notifications" defaults to 1 (on); each press flips it between 1 and 0.
            if (Preferences.Get("notifications", 1) == 1)
            {
                Preferences.Set("notifications", 0);
            }
            else
            {
                Preferences.Set("notifications", 1);
            }
            ViewSwitchNotifications();
        }

        public ICommand ButtonParametersCommand { get; private set; }
        void OnButtonParameters()
        {
            // Refreshes all four switch images from Preferences before the panel slides in, so
            // they show the stored values.
            ViewSwitchSound();
            ViewSwitchVibrations();
            ViewSwitchSleepingMode();
            ViewSwitchNotifications();

            if (Tools.IsPremiumVersion())
            {
                // Premium players get the shop button in the parameters panel disabled through a
                // message.
                SendToMessagingCenter("ButtonShopParametersDeactivate");
            }

            PanelParametersVisible = true;
            SendToMessagingCenter("PanelParametersShowFromRight");
        }

        public ICommand ButtonPauseCommand { get; private set; }
        /// <summary>
        /// Pausing always stops the clock and shows the pause panel. The flag only controls whether
        /// the slide-in animation message is sent; the constructor passes false when it restores a
        /// game.
        /// </summary>
        void OnButtonPause(bool animation)
        {
            PauseGameTimer();
            PanelPauseVisible = true;
            if (animation)
            {
                SendToMessagingCenter("PanelPauseShowFromLeft");
            }
        }

        public ICommand ButtonPopupCommand { get; private set; }
        /// <summary>
        /// Closing a popup advances one pending chain, in this priority: the goal chain (1 to 2 to
        /// 0), the cancel tutorial armed by PlaySwipe, then the tutorial steps 0 to 1, 1 to 2 and 3
        /// to 4. Step 2 is left by a successful swipe in PlaySwipe, not by a popup. For example, at
        /// step 1 a close moves to 2 and shows the thumb animation.
        /// </summary>
        void OnButtonPopup()
        {
            if (PanelPopupVisible)
            {
                PanelPopupVisible = false;
                if (onButtonGoal == 1)
                {
                    onButtonGoal = 2;
                    ViewPopupTutorialAdvice();
                }
                else if (onButtonGoal == 2)
                {
                    onButtonGoal = 0;
                }
                else if (tutorialCancelToShow == 2)
                {
                    ViewPopupTutorialCancelSum();
                    // Reset after the cancel tutorial is shown, so it appears once per tutorial
                    // game.
                    tutorialCancelToShow = 0;
                }
                else if (GetTutorialState() == 0)
                {
                    ChangeTutorialState(1);
                }
                else if (GetTutorialState() == 1)
                {
                    ChangeTutorialState(2);
                }
                else if (GetTutorialState() == 3)
                {
                    ChangeTutorialState(4);
                }
            }
        }

        public ICommand ButtonRateCommand { get; private set; }
        void OnButtonRate()
        {
            AnalyticsLogEventNoParameter("Rate_Yes");
            // "rateYes" = 1 stops the rate reminder that GameWon would otherwise show every few
            // wins.
            Preferences.Set("rateYes", 1);
            Tools.Rate();
            PanelRateVisible = false;
        }

        public ICommand ButtonRateParametersCommand { get; private set; }
        void OnButtonRateParameters()
        {
            AnalyticsLogEventNoParameter("Rate_parameters_button");
            ViewPanelRate();
        }

        public ICommand ButtonRateWonCommand { get; private set; }
        void OnButtonRateWon()
        {
            AnalyticsLogEventNoParameter("Rate_won_button");
            ViewPanelRate();
        }

        public ICommand ButtonRedoCommand { get; private set; }
        /// <summary>
        /// Replays the newest redo entry through the normal input path: type 0 as a swipe, any
        /// other type as a block. Those paths see that the move matches the top entry and pop it.
        /// For example, with redos [A, B], pressing redo plays B and leaves [A].
        /// </summary>
        void OnButtonRedo()
        {
            if (activeBoard.redos != null && activeBoard.redos.Count > 0)
            {
                int n = activeBoard.redos.Count - 1;
                if (activeBoard.redos[n].type == 0)
                {
                    PlaySwipe(new Combo(activeBoard.redos[n].i1, activeBoard.redos[n].j1, activeBoard.redos[n].i2, activeBoard.redos[n].j2));
                }
                else
                {
                    OnButtonBlock(activeBoard.redos[n].i1, activeBoard.redos[n].j1, activeBoard.redos[n].type == 1);
                }
            }
        }

        public ICommand ButtonRestartCommand { get; private set; }
        void OnButtonRestart()
        {
            // Hides pause before RestartGame so the fresh board is visible as soon as it starts.
            PanelPauseVisible = false;
            RestartGame();
        }

        public ICommand ButtonRestorePurchaseCommand { get; private set; }
        async void OnButtonRestorePurchase()
        {
            // Premium players skip the restore call, since premium is already set.
            if (!Tools.IsPremiumVersion())
            {
                await RestorePurchase();
            }
        }

        public ICommand ButtonResumeCommand { get; private set; }
        void OnButtonResume()
        {
            // Closes pause and any popup together before resuming the clock.
            PanelPauseVisible = false;
            PanelPopupVisible = false;
            ResumeGameTimer();
        }

        public ICommand ScreenSizeCommand { get; private set; }
        /// <summary>
        /// Each size is the smaller of a width-based and a height-based fraction, then rounded. For
        /// a 400 x 800 view the sizes are 12, 16, 20, 24 and 36. For 800 x 400 they become 8, 10,
        /// 12, 15 and 22, because height limits them.
        /// </summary>
        void OnScreenSize(double Width, double Height)
        {
            TextSizeExtraSmall = Math.Round(Math.Min(Width * 0.03, Height * 0.02));
            TextSizeSmall = Math.Round(Math.Min(Width * 0.04, Height * 0.025));
            TextSizeMedium = Math.Round(Math.Min(Width * 0.05, Height * 0.03));
            TextSizeLarge = Math.Round(Math.Min(Width * 0.06, Height * 0.037));
            TextSizeExtraLarge = Math.Round(Math.Min(Width * 0.09, Height * 0.055));
        }

        public ICommand ButtonShareCommand { get; private set; }
        async void OnButtonShare()
        {
            // The event is logged after the share flow completes, whatever the player chose there.
            await Tools.ShareApp();
            AnalyticsLogEventNoParameter("Share_screen");
        }

        public ICommand ButtonShopCommand { get; private set; }
        void OnButtonShop()
        {
            // Logged under a name separate from the other shop entry points (parameters, next
            // game, levels), so each source can be counted.
            ViewPanelShop();
            AnalyticsLogEventNoParameter("Shop_screen_won");
        }

        public ICommand ButtonShopParametersCommand { get; private set; }
        void OnButtonShopParameters()
        {
            // The shop is opened from the parameters only for players without premium.
            if (!Tools.IsPremiumVersion())
            {
                ViewPanelShop();
                AnalyticsLogEventNoParameter("Shop_screen_parameters");
            }
        }

        public ICommand ButtonSleepingModeCommand { get; private set; }
        void OnButtonSleepingMode()
        {
            // "sleeping_mode" defaults to 0. Tools.SetKeepScreenOn runs again after the preference
            // is written so the new value is applied.
            if (Preferences.Get("sleeping_mode", 0) == 1)
            {
                Preferences.Set("sleeping_mode", 0);
            }
            else
            {
                Preferences.Set("sleeping_mode", 1);
            }
            Tools.SetKeepScreenOn();
            ViewSwitchSleepingMode();
        }

        public ICommand ButtonSoundCommand { get; private set; }
        void OnButtonSound()
        {
            // The click sound plays only when sound is turned on, after the preference has been
            // set to 1.
            if (Preferences.Get("sound", 1) == 1)
            {
                Preferences.Set("sound", 0);
            }
            else
            {
                Preferences.Set("sound", 1);
                Tools.PlaySoundButton();
            }
            ViewSwitchSound();
        }

        public ICommand ButtonSumbaCommand { get; private set; }
        void OnButtonSumba()
        {
            AnalyticsLogEventNoParameter("Button_Install_Sumba");
            // Logs the press, then hands over to Tools.InstallSumba.
            Tools.InstallSumba();
        }

        public ICommand ButtonThemeCommand { get; private set; }
        void OnButtonTheme()
        {
            // Cycles the theme through 1 to 6. A stored 6 is reset to 0 and then increased to 1; a
            // stored 3 becomes 4. With no stored value the default 1 gives 2.
            if (Preferences.Get("themeColors", 1) >= 6)
            {
                Preferences.Set("themeColors", 0);
            }
            ChangeThemeColors(Preferences.Get("themeColors", 1) + 1, true);
        }

        public ICommand ButtonTutorialCommand { get; private set; }
        void OnButtonTutorial()
        {
            // Restarts the tutorial board and closes the parameters panel, which is where this
            // button is.
            NewGame(0, 1);
            OnButtonBackParameters();
        }

        public ICommand ButtonVibrationsCommand { get; private set; }
        void OnButtonVibrations()
        {
            if (Preferences.Get("vibrations", 1) == 1)
            {
                Preferences.Set("vibrations", 0);
            }
            else
            {
                Preferences.Set("vibrations", 1);
            }
            ViewSwitchVibrations();
        }

        public ICommand SwipeCellCommand { get; private set; } // Command for swipe gesture along board cells
        void OnSwipeCell(int i1, int j1, int i2, int j2) 
        {
            PlaySwipe(new Combo(i1, j1, i2, j2));
        }

        public ICommand TargetCommand{ get; private set; }
        /// <summary>
        /// Only a used target reacts. Its index and the combo that used its value are highlighted
        /// for 0.8 s and then cleared. Tapping an unused target does nothing.
        /// </summary>
        void OnButtonTarget(int t)
        {
            if (activeBoard.targets[t].IsUsed())
            {
                activeBoard.errorTarget = t;
                activeBoard.errorCombo = activeBoard.GetComboFromTargetUsed(activeBoard.targets[t].value);
                ViewBoard();
                Device.StartTimer(TimeSpan.FromSeconds(0.8), () =>
                {
                    activeBoard.errorTarget = -1;
                    activeBoard.errorCombo = null;
                    ViewBoard();
                    return false;
                });
            }
        }

        /// <summary>
        /// Stores the theme number and sets the five palette colours. Value 1, and any value
        /// without its own case, takes the default blue palette. viewBoard is false when called
        /// from InitColors, because no board exists yet and ViewBoard reads activeBoard.
        /// </summary>
        void ChangeThemeColors(int type, bool viewBoard)
        {
            Preferences.Set("themeColors", type);
            switch (type)
            {
                default:
                    ColorSource1 = Constants.COLOR_WHITE;
                    ColorSource2 = Constants.COLOR_BLUE_LIGHT;
                    ColorSource3 = Constants.COLOR_BLUE;
                    ColorSource4 = Constants.COLOR_BLUE_DARK;
                    ColorSource5 = Constants.COLOR_RED;
                    break;

                case 2:
                    ColorSource1 = Constants.COLOR_WHITE;
                    ColorSource2 = Constants.COLOR_RED_LIGHT;
                    ColorSource3 = Constants.COLOR_RED;
                    ColorSource4 = Constants.COLOR_RED_DARK;
                    ColorSource5 = Constants.COLOR_BLUE;
                    break;

                case 3:
                    ColorSource1 = Constants.COLOR_2048_1;
                    ColorSource2 = Constants.COLOR_2048_2;
                    ColorSource3 = Constants.COLOR_2048_3;
                    ColorSource4 = Constants.COLOR_2048_4;
                    ColorSource5 = Constants.COLOR_BLUE;
                    break;

                case 4:
                    ColorSource1 = Constants.COLOR_PURPLE;
                    ColorSource2 = Constants.COLOR_BLUE_LIGHT;
                    ColorSource3 = Constants.COLOR_YELLOW;
                    ColorSource4 = Constants.COLOR_YELLOW_DARK;
                    ColorSource5 = Constants.COLOR_GREEN;
                    break;

                case 5:
                    ColorSource1 = Constants.COLOR_BLACK_LIGHT;
                    ColorSource2 = Constants.COLOR_ORANGE_LIGHT;
                    ColorSource3 = Constants.COLOR_ORANGE;
                    ColorSource4 = Constants.COLOR_GREY;
                    ColorSource5 = Constants.COLOR_WHITE;
                    break;

                case 6:
                    ColorSource1 = Constants.COLOR_BLACK_LIGHT;
                    ColorSource2 = Constants.COLOR_GREY_LIGHT;
                    ColorSource3 = Constants.COLOR_WHITE;
                    ColorSource4 = Constants.COLOR_GREY;
                    ColorSource5 = Constants.COLOR_RED;
                    break;
            }

            if (viewBoard)
            {
                ViewBoard();
            }
        }

        void InitColors()
        {
            // The dark app theme only changes the default to 6 for players who never chose a
            // theme. A stored choice is kept in both branches.
            switch (Application.Current.UserAppTheme)
            {
                case OSAppTheme.Dark:
                    ChangeThemeColors(Preferences.Get("themeColors", 6), false);
                    break;

                default:
                    ChangeThemeColors(Preferences.Get("themeColors", 1), false);
                    break;
            }
        }

        //**************************************************
        // Tutorial methods
        //**************************************************
        void AllCombos()
        {
        }

        /// <summary>
        /// Persists the new step first and then acts on the value read back. Step 0 resets all the
        /// first-time popup flags and marks the board as an ongoing tutorial. Step 2 shows the
        /// thumb animation. Step 3 shows the success popup after 600 ms. Step 4 shows the remaining
        /// pairs. activeBoard must already be set, because step 0 writes to it.
        /// </summary>
        void ChangeTutorialState(int newState)
        {
            Preferences.Set("tutorialState", newState);
            switch (GetTutorialState())
            {
                case 0:
                    ViewPopupTutorialGoal();
                    activeBoard.ongoingTutorial = true;
                    ImageThumbVisible = false;
                    // Clearing these flags makes the block and error tutorials show again when the
                    // player replays the tutorial.
                    Preferences.Set("firstBlock", 0);
                    Preferences.Set("firstErrorCellUsed", 0);
                    Preferences.Set("firstErrorTargetUsed", 0);
                    Preferences.Set("firstErrorImpossibleCombo", 0);
                    AnalyticsLogEventNoParameter("Tutorial_state_0");
                    break;

                case 1:
                    ImageThumbVisible = false;
                    TextTutorialSource = Lang.Get.TutorialSwipeFirstSumInstruction;
                    ViewPopupTutorialSwipeFirstSumInstruction();
                    AnalyticsLogEventNoParameter("Tutorial_state_1");
                    break;

                case 2:
                    ImageThumbVisible = true;
                    SendToMessagingCenter("ImageThumbAnimate");
                    AnalyticsLogEventNoParameter("Tutorial_state_2");
                    break;

                case 3:
                    ImageThumbVisible = false;
                    // The 600 ms delay lets the first successful swipe be seen on the board before
                    // the congratulations popup covers it.
                    Device.StartTimer(TimeSpan.FromMilliseconds(600), () =>
                    {
                        ViewPopupTutorialSwipeFirstSumSuccess();
                        AnalyticsLogEventNoParameter("Tutorial_state_3");
                        return false;
                    });
                    break;

                case 4:
                    ViewPopupTutorialFindRemainingPairs();
                    AnalyticsLogEventNoParameter("Tutorial_state_6");
                    break;

            }
        }
        int GetTutorialState()
        {
            return Preferences.Get("tutorialState", 0);
        }

        /// <summary>
        /// Decrements and then clamps at zero, so 0 stored becomes -1 and is immediately reset to
        /// 0. The hint display is refreshed afterwards.
        /// </summary>
        void DecreaseRemainingHints()
        {
            Preferences.Set("remainingHints", GetRemainingHints() - 1);
            if (GetRemainingHints() <= 0)
            {
                Preferences.Set("remainingHints", 0);
            }
            ViewRemainingHints();
        }

        /// <summary>
        /// Ends a solved game. It freezes the clock and its text, awards stars from the elapsed
        /// time, and records the result for real levels. A finished tutorial instead moves the
        /// player to difficulty 1, level 0. It then shows the won panel and clears the saved board
        /// so the solved game is not restored.
        /// </summary>
        void GameWon()
        {
            PauseGameTimer();
            TextTimerSource = gameTimer.GetStringElapsedTimeInHoursMinutesSeconds();

            AnalyticsLogEventNoParameter("Won_" + GetCurrentDifficulty().ToString());
            AnalyticsLogEventWithParameter("Won_" + GetCurrentDifficulty().ToString() + "_level", "Level", GetCurrentLevel().ToString());
            AnalyticsLogEventWithParameter("Won_" + GetCurrentDifficulty().ToString() + "_time", "Time", gameTimer.GetElapsedTimeInMilliseconds().ToString());

            // For example, on difficulty 1 a time of 20000 ms truncates to 20 s and gives 2 stars.
            int stars = GetWonStars(GetCurrentDifficulty(), gameTimer.GetElapsedTimeInMilliseconds());

            if (stars >= 1)
            {
                ImageStar1Source = "star_gold";
            }
            else
            {
                ImageStar1Source = "star_empty";
            }
            if (stars >= 2)
            {
                ImageStar2Source = "star_gold";
            }
            else
            {
                ImageStar2Source = "star_empty";
            }
            if (stars >= 3)
            {
                ImageStar3Source = "star_gold";
            }
            else
            {
                ImageStar3Source = "star_empty";
            }

            if (GetCurrentDifficulty() != 0)
            {
                // Game.Won keeps the first and the best time. The entry exists because StartGame
                // appended it when this level was first started.
                games[GetCurrentDifficulty() - 1][GetCurrentLevel() - 1].Won(gameTimer.GetElapsedTimeInMilliseconds());
                SaveGames();
                ViewStatistics(GetCurrentDifficulty());
                // Only non-tutorial wins count here. The same counter gates the between-games ad
                // in CheckShowAd.
                IncreaseStatisticsGamesWon();
                Preferences.Set("gamesWonSincePanelRate", Preferences.Get("gamesWonSincePanelRate", 0) + 1);
                // The reminder needs no rating yet, at least 4 total wins and at least 4 wins
                // since it was last shown. For example, at gamesWon 4 and since-panel 4 it is
                // shown, and ViewPanelRate resets the since-panel count to 0.
                if (Preferences.Get("rateYes", 0) == 0 && GetStatisticsGamesWon() >= 4 && Preferences.Get("gamesWonSincePanelRate", 0) >= 4)
                {
                    AnalyticsLogEventNoParameter("Rate_reminder");
                    ViewPanelRate();
                }
                // The replay icon appears once this level has been started more than once.
                if (games[GetCurrentDifficulty() - 1][GetCurrentLevel() - 1].plays <= 1)
                {
                    ImageReplayVisible = false;
                }
                else
                {
                    ImageReplayVisible = true;
                }
                ButtonChangeLevelVisible = true;
            }
            else
            {
                ButtonChangeLevelVisible = false;
                // After the tutorial, level 0 at difficulty 1 makes the next NextGame call open
                // level 1.
                SetCurrentDifficulty(1);
                SetCurrentLevel(0);
                Preferences.Set("tutorialJustFinished", 1);
            }

            if (Tools.IsPremiumVersion())
            {
                ButtonShopVisible = false;
            }
            else
            {
                ButtonShopVisible = true;            }
            PanelWonVisible = true;
            SendToMessagingCenter("PanelWonShowFromTop");

            // An empty saved board makes the constructor skip restoring on the next launch.
            Preferences.Set("activeBoard", "");

            // Labelled with the board size of the difficulty just set. After the tutorial that is
            // difficulty 1, so "4x4".
            ButtonNextGameWonSource = Lang.Get.NextGame + " " + GetTextBoardSize(GetCurrentDifficulty());
        }

        void GenerateExportJsonBoards()
        {
            // Generates 10000 boards with GenerateBoard(9, 1) and runs SolveBoard on each. Solved
            // boards are logged as BoardJson serialized by Newtonsoft.Json; the others are logged
            // with their loop index.
            for (int n = 0; n < 10000; n++)
            {
                Board b = new Board();
                b.GenerateBoard(9, 1);
                SolveBoard(b);
                if (b.IsBoardSolved())
                {
                    Tools.DisplayLog(Newtonsoft.Json.JsonConvert.SerializeObject(new BoardJson(b.ExportToBoardJson())));
                }
                else
                {
                    Tools.DisplayLog("ICI NOT SOLVED " + n.ToString());
                }
            }
            Tools.DisplayLog("done");
        }

        int GetBestDoneLevels()
        {
            // Returns the highest GetDoneLevels value across difficulties 1 to 6, or 0 when none
            // has a won level.
            int bestDoneLevels = 0;
            for (int i = 1; i <= 6; i++)
            {
                int doneLevels = GetDoneLevels(i);
                if (doneLevels > bestDoneLevels)
                {
                    bestDoneLevels = doneLevels;
                }
            }
            return bestDoneLevels;
        }

        int GetCurrentDifficulty()
        {
            // Defaults to 0, which this class treats as the tutorial difficulty.
            return Preferences.Get("currentDifficulty", 0);
        }
        int GetCurrentLevel()
        {
            // Defaults to 0, meaning no level chosen. GameWon also stores 0 after the tutorial so
            // the next level is 1.
            return Preferences.Get("currentLevel", 0);
        }

        /// <summary>
        /// Scans from the end for the last entry with a record time and returns its 1-based level.
        /// A gap counts as done: records [t, 0, t, 0] give 3. An empty list gives 0.
        /// </summary>
        int GetDoneLevels(int difficulty)
        {
            for (int n = games[difficulty - 1].Count - 1; n >= 0; n--)
            {
                if (games[difficulty - 1][n].recordTime > 0)
                {
                    return n + 1;
                }
            }
            return 0;
        }

        int GetFreeLevels(int difficulty)
        {
            // Free levels per difficulty: 100 for difficulties 1 to 3, none for 4 to 6, and 1 for
            // anything else, including the tutorial. ViewPanelLevels repeats these values in
            // freeLevelsMax, so both must change together.
            switch (difficulty)
            {
                case 1:
                    return 100;

                case 2:
                    return 100;

                case 3:
                    return 100;

                case 4:
                    return 0;

                case 5:
                    return 0;

                case 6:
                    return 0;

                default:
                    return 1;
            }
        }

        void GetGeneratedBoard()
        {
            // Builds a fresh random board through GenerateBoard(4, 1) and assigns the field
            // directly, so no ActiveBoard change is raised.
            activeBoard = new Board();
            activeBoard.GenerateBoard(4,1);
        }

        int GetRemainingHints()
        {
            // A new install starts with 2 hints.
            return Preferences.Get("remainingHints", 2);
        }

        int GetStatisticsGamesWon()
        {
            return Preferences.Get("gamesWon", 0);
        }

        /// <summary>
        /// Time is truncated to whole seconds before comparing, so 16999 ms counts as 16 s. On
        /// difficulty 1: up to 16 s gives 3 stars, up to 32 s gives 2, slower gives 1. Each
        /// difficulty's 2-star limit is about twice its 3-star limit. The tutorial and unknown
        /// difficulties always get 3.
        /// </summary>
        int GetWonStars(int difficulty, int time)
        {
            switch (difficulty)
            {
                case 1:
                    if (time / 1000 <= 16)
                    {
                        return 3;
                    }
                    else if (time / 1000 <= 32)
                    {
                        return 2;
                    }
                    else
                    {
                        return 1;
                    }

                case 2:
                    if (time / 1000 <= 48)
                    {
                        return 3;
                    }
                    else if (time / 1000 <= 95)
                    {
                        return 2;
                    }
                    else
                    {
                        return 1;
                    }

                case 3:
                    if (time / 1000 <= 108)
                    {
                        return 3;
                    }
                    else if (time / 1000 <= 216)
                    {
                        return 2;
                    }
                    else
                    {
                        return 1;
                    }

                case 4:
                    if (time / 1000 <= 192)
                    {
                        return 3;
                    }
                    else if (time / 1000 <= 384)
                    {
                        return 2;
                    }
                    else
                    {
                        return 1;
                    }

                case 5:
                    if (time / 1000 <= 320)
                    {
                        return 3;
                    }
                    else if (time / 1000 <= 640)
                    {
                        return 2;
                    }
                    else
                    {
                        return 1;
                    }

                case 6:
                    if (time / 1000 <= 480)
                    {
                        return 3;
                    }
                    else if (time / 1000 <= 960)
                    {
                        return 2;
                    }
                    else
                    {
                        return 1;
                    }
            }
            return 3;
        }

        void IncreaseRemainingHints(int numberHints)
        {
            // No upper bound is applied. ShopPremiumPurchased adds 20 in one call.
            Preferences.Set("remainingHints", GetRemainingHints() + numberHints);

            ViewRemainingHints();
        }

        void IncreaseStatisticsGamesWon()
        {
            // Read by CheckShowAd and GameWon to gate ads and the rate reminder.
            Preferences.Set("gamesWon", GetStatisticsGamesWon() + 1);
        }

        bool IsViewPanelShop(int level)
        {
            // True only for players without premium when the level is exactly the first paid level
            // and is also the next level after the last won one. For difficulty 1 (100 free),
            // level 101 with 100 done gives true and level 102 gives false. For difficulty 4 (0
            // free), level 1 with 0 done gives true. It reads selectedDifficulty, not the
            // persisted current difficulty.
            return selectedDifficulty != 0 && (!Tools.IsPremiumVersion() && level > GetFreeLevels(selectedDifficulty) && level == GetFreeLevels(selectedDifficulty) + 1 && level == GetDoneLevels(selectedDifficulty) + 1);
        }

        void LoadGame()
        {
            // Reads the JSON stored by SaveGame and passes the deserialized board through the
            // Board(Board) constructor before assigning it.
            ActiveBoard = new Board(Newtonsoft.Json.JsonConvert.DeserializeObject<Board>((string)Preferences.Get("activeBoard", "")));

            // The elapsed time is restored from its own "timeElapsed" key, which SaveTimer writes.
            LoadGameTimer();
        }

        void LoadGames()
        {
            // An empty stored string makes the deserializer return null, which the constructor
            // detects and replaces with InitGames.
            games = new List<Game>[6];
            try
            {
                games = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Game>[]>((string)Preferences.Get("games", ""));
            }
            catch (Newtonsoft.Json.JsonSerializationException ex)
            {
                Tools.DisplayLog("ERROR : " + ex.ToString());
                AnalyticsLogEventWithParameter("Error_load_games", "description", ex.ToString());
                InitGames();
            }
        }

        void NewGame(int difficulty, int level)
        {
            // The difficulty must be stored first, because SetActiveBoardFromExistingBoard picks
            // the board list from the persisted difficulty.
            SetCurrentDifficulty(difficulty);
            SetActiveBoardFromExistingBoard(level);
            StartGame();
        }

        void NextGame()
        {
            // Opens the shop instead when the next level is the first paid one (see
            // IsViewPanelShop).
            if (IsViewPanelShop(GetCurrentLevel() + 1))
            {
                ViewPanelShop();
                AnalyticsLogEventNoParameter("Shop_screen_next_game");
            }
            else
            {
                // Levels are numbered up to 1000. Past the last one, the levels panel opens
                // instead of a new board.
                if (GetCurrentLevel() + 1 <= 1000)
                {
                    CheckShowAd(2);
                    SetActiveBoardFromExistingBoard(GetCurrentLevel() + 1);
                    StartGame();
                    // The won panel fades out after the new board is already in place underneath
                    // it.
                    HidePanelWon();
                }
                else
                {
                    ViewPanelLevels();
                }
            }
        }

        /// <summary>
        /// Adds a 20 s penalty, then checks that the current position can still be solved.
        /// SolveBoard runs on testBoard, built with the Board(Board) constructor, rather than on
        /// activeBoard. If testBoard ends solved, one combo is played on the live board. Otherwise
        /// the "hint impossible" popup opens. Outside the tutorial a hint is consumed in both
        /// cases.
        /// </summary>
        void PlayHint()
        {
            Tools.PlaySoundBonus();
            AddGameTimer(20);
            AnalyticsLogEventNoParameter("Hint_" + GetCurrentDifficulty().ToString());

            Board testBoard = new Board(activeBoard);
            SolveBoard(testBoard);

            if (testBoard.IsBoardSolved())
            {
                SolveNextCombo(activeBoard, true);
                // A hint move is not a redo step, so any redo history is discarded.
                activeBoard.redos = new List<Move>();
                if (activeBoard.IsBoardSolved())
                {
                    GameWon();
                }
            }
            else
            {
                ViewPopupHintImpossible();
            }

            if (GetCurrentDifficulty() != 0)
            {
                DecreaseRemainingHints();
            }
        }

        /// <summary>
        /// Plays a swipe. An accepted combo advances the tutorial, updates redo, redraws and checks
        /// for a win. A rejected combo that repeats an existing one cancels that combo. A rejected
        /// combo touching an invalid central cell is ignored silently. Any other rejection costs 1
        /// s, flashes the combo and any used target for 0.8 s, and may show a first-time error
        /// tutorial.
        /// </summary>
        void PlaySwipe(Combo combo)
        {
            if (activeBoard.PlayCombo(combo))
            {
                // Tutorial step 2 waits for the first successful swipe. Moving to 3 shows the
                // success popup.
                if (GetCurrentDifficulty() == 0 && GetTutorialState() == 2)
                {
                    ChangeTutorialState(3);
                }

                // A swipe equal to the newest redo entry consumes it, so Redo moves on to the
                // previous one. Any other swipe discards all redo entries, as in OnButtonBlock.
                if (activeBoard.redos != null && activeBoard.redos.Count > 0)
                {
                    int n = activeBoard.redos.Count - 1;
                    if (combo.EqualCombo(new Combo(activeBoard.redos[n].i1, activeBoard.redos[n].j1, activeBoard.redos[n].i2, activeBoard.redos[n].j2)))
                    {
                        activeBoard.redos.RemoveAt(n);
                    }
                    else
                    {
                        activeBoard.redos = new List<Move>();
                    }
                }

                ViewBoard();

                if (activeBoard.IsBoardSolved())
                {
                    Tools.PlaySoundGameWon();
                    GameWon();
                }
                else
                {
                    Tools.PlaySoundMoveOk();
                    // During the tutorial, once no combo can be played, the "hint impossible"
                    // popup appears after 3 s. The flag then moves to 2, so closing that popup
                    // shows the cancel tutorial.
                    if (tutorialCancelToShow == 1 && !activeBoard.AnyPossibleCombo())
                    {
                        Device.StartTimer(TimeSpan.FromMilliseconds(3000), () =>
                        {
                            ViewPopupHintImpossible();
                            tutorialCancelToShow = 2;
                            return false;
                        });
                    }
                }
            }
            else
            {
                // Swiping an existing combo again undoes it with a click sound and no time
                // penalty. AddGameTimer(0) clears any penalty text.
                if (activeBoard.IsSameCombo(combo))
                {
                    Tools.PlaySoundButton();
                    activeBoard.CancelCombo(combo);
                    AddGameTimer(0);
                    ViewBoard();
                }
                else
                {
                    if (activeBoard.AnyInvalidCentralCell(combo))
                    {
                        // No sound, vibration or penalty for these swipes.
                        return;
                    }

                    Tools.PlaySoundMoveNok();
                    Tools.Vibrate(0.25);
                    // A wrong swipe costs one second, which is shown as "(+1)" in the timer text.
                    AddGameTimer(1);
                    activeBoard.errorCombo = new Combo(combo);
                    if (activeBoard.IsTargetUsed(combo))
                    {
                        // The target to flash is the one whose value equals the combo's sum.
                        activeBoard.errorTarget = activeBoard.GetTargetIndex(activeBoard.GetComboSum(combo));
                    }
                    ViewBoard();
                    Device.StartTimer(TimeSpan.FromSeconds(0.8), () =>
                    {
                        activeBoard.errorCombo = null;
                        activeBoard.errorTarget = -1;
                        ViewBoard();
                        // Only one first-time tutorial is shown per mistake, checked in this
                        // order: a cell already used, then a target already used, then a sum that
                        // cannot match a target (0, or more than the number of targets). Each flag
                        // is set once its popup has been shown.
                        if (Preferences.Get("firstErrorCellUsed", 0) == 0 && (activeBoard.cells[combo.i1, combo.j1].IsUsed() || activeBoard.cells[combo.i2, combo.j2].IsUsed()))
                        {
                            ViewPopupTutorialErrorCellUsed();
                            Preferences.Set("firstErrorCellUsed", 1);
                        }
                        else if (Preferences.Get("firstErrorTargetUsed", 0) == 0 && (activeBoard.IsTargetUsed(combo)))
                        {
                            ViewPopupTutorialErrorTargetUsed();
                            Preferences.Set("firstErrorTargetUsed", 1);
                        }
                        else if (Preferences.Get("firstErrorImpossibleCombo", 0) == 0 && (activeBoard.GetComboSum(combo) == 0 || activeBoard.GetComboSum(combo) > activeBoard.targets.Count()))
                        {
                            ViewPopupTutorialErrorImpossibleCombo();
                            Preferences.Set("firstErrorImpossibleCombo", 1);
                        }
                        return false;
                    });
                }
            }
        }

        void ResumeGame()
        {
            // Rebuilds the game view for the restored board, closes the overlays and restarts the
            // clock from the loaded elapsed time.
            InitViewGame();
            PanelPauseVisible = false;
            PanelWonVisible = false;

            ResumeGameTimer();
        }

        void RestartGame()
        {
            // A between-games ad may be shown. StartGame then counts the restart as another play
            // of this level.
            CheckShowAd(2);
            activeBoard.ResetBoard();
            StartGame();
        }

        public void SaveGame()
        {
            // Pairs with LoadGame, which reads the same key. The clock is saved separately by
            // SaveTimer.
            Preferences.Set("activeBoard", Newtonsoft.Json.JsonConvert.SerializeObject(GetActiveBoard()));
        }

        public void SaveGames()
        {
            // Stores all six statistics lists as one JSON array, in the layout LoadGames expects.
            Preferences.Set("games", Newtonsoft.Json.JsonConvert.SerializeObject(games));
        }

        void SetCurrentDifficulty(int newDifficulty)
        {
            Preferences.Set("currentDifficulty", newDifficulty);
        }

        void SetCurrentLevel(int newLevel)
        {
            Preferences.Set("currentLevel", newLevel);
        }

        /// <summary>
        /// Stores the level and then builds the board from the JSON list for the persisted
        /// difficulty, at index level - 1. The tutorial always uses its single board 0, whatever
        /// the level. level must be between 1 and the length of that list. An unknown difficulty
        /// leaves the default BoardJson.
        /// </summary>
        void SetActiveBoardFromExistingBoard(int level)
        {
            SetCurrentLevel(level);
            BoardJson existingBoard = new BoardJson();
            switch (GetCurrentDifficulty())
            {
                case 0:
                    existingBoard = Newtonsoft.Json.JsonConvert.DeserializeObject<BoardJson>(ConstantsBoards.BOARDS_DIFFICULTY_0[0]);
                    break;

                case 1:
                    existingBoard = Newtonsoft.Json.JsonConvert.DeserializeObject<BoardJson>(ConstantsBoards.BOARDS_DIFFICULTY_1[level - 1]);
                    break;

                case 2:
                    existingBoard = Newtonsoft.Json.JsonConvert.DeserializeObject<BoardJson>(ConstantsBoards.BOARDS_DIFFICULTY_2[level - 1]);
                    break;

                case 3:
                    existingBoard = Newtonsoft.Json.JsonConvert.DeserializeObject<BoardJson>(ConstantsBoards.BOARDS_DIFFICULTY_3[level - 1]);
                    break;

                case 4:
                    existingBoard = Newtonsoft.Json.JsonConvert.DeserializeObject<BoardJson>(ConstantsBoards.BOARDS_DIFFICULTY_4[level - 1]);
                    break;

                case 5:
                    existingBoard = Newtonsoft.Json.JsonConvert.DeserializeObject<BoardJson>(ConstantsBoards.BOARDS_DIFFICULTY_5[level - 1]);
                    break;

                case 6:
                    existingBoard = Newtonsoft.Json.JsonConvert.DeserializeObject<BoardJson>(ConstantsBoards.BOARDS_DIFFICULTY_6[level - 1]);
                    break;
            }
            ActiveBoard = new Board(existingBoard);
        }

        /// <summary>
        /// Plays combos suggested by GetSolveNextCombo(true) until the board is solved or no combo
        /// is returned. It can leave the board unsolved, so every caller checks IsBoardSolved
        /// afterwards.
        /// </summary>
        void SolveBoard(Board board)
        {
            Combo combo;
            do
            {
                combo = board.GetSolveNextCombo(true);
                if (combo == null)
                {
                    return;
                }
                if (combo != null)
                {
                    board.PlayCombo(combo);
                }
                else
                {
                    return;
                }
            } while (combo != null && !board.IsBoardSolved());
        }

        /// <summary>
        /// Plays at most one combo. The board's own suggestion comes first, then a trial from
        /// SolveScenario. If neither gives a combo, nothing changes and there is no redraw.
        /// </summary>
        void SolveNextCombo(Board board, bool scenario)
        {
            Combo combo = board.GetSolveNextCombo(scenario);
            if (combo == null)
            {
                combo = SolveScenario(board);
            }
            if (combo != null)
            {
                board.PlayCombo(combo);

                // A hint during tutorial step 2 counts as the first swipe, like a manual one in
                // PlaySwipe.
                if (GetCurrentDifficulty() == 0 && GetTutorialState() == 2)
                {
                    ChangeTutorialState(3);
                }
                ViewBoard();

            }
        }

        // Tools
        Combo SolveScenario(Board mainBoard)
        {
            // For each target that has exactly two candidate combos, tries each candidate on a
            // fresh copy and runs SolveBoard on it. The first candidate that leads to a solved
            // board is returned. On boards of size 7 to 9 it returns at once with solve "10 (0)".
            // Smaller boards run every trial, and the percentage of solved trials goes into solve.
            // For example, 3 such targets give 6 trials; 4 solved ones give "10 (67)".
            double nbOptions = 0;
            double nbIsSolved = 0;
            Combo scenarioCombo = null;
            List<Combo>[] listCombo = mainBoard.GetAllOptionsPerTarget(-1); // Get all available combos in main board

            foreach (List<Combo> listOfCombos in listCombo)
            {
                if (listOfCombos.Count == 2) 
                {
                    for (int n = 0; n < 2; n++)
                    {
                        nbOptions += 1;
                        // Each trial starts from a new board of the same size filled by CopyBoard,
                        // so trials do not build on one another.
                        Board scenarioBoard = new Board(mainBoard.size);
                        scenarioBoard.CopyBoard(mainBoard);
                        scenarioBoard.PlayCombo(listOfCombos[n]);

                        SolveBoard(scenarioBoard);

                        if (scenarioBoard.IsBoardSolved())
                        {
                            nbIsSolved += 1;
                            if (scenarioCombo == null)
                            {
                                scenarioCombo = listOfCombos[n];
                                if (mainBoard.size == 7 || mainBoard.size == 8 || mainBoard.size == 9)
                                {
                                    scenarioCombo.solve = "10 (0)";
                                    return scenarioCombo;
                                }
                            }
                        }
                    }
                }
            }

            if (scenarioCombo != null)
            {
                // Math.Round(4 / 6.0 * 100) gives 67. nbOptions is at least 2 here, because a
                // combo was found.
                int percent = (int)Math.Round(nbIsSolved / nbOptions * 100);
                scenarioCombo.solve = "10 (" + percent.ToString() + ")";
                return scenarioCombo;
            }
            return null;
        }

        void StartGame()
        {
            // Boards of size 5, 7 and 9 get their centre cell, at index (size - 1) / 2 on both
            // axes, marked as used with the value 666 before play starts.
            if (activeBoard.size == 5)
            {
                activeBoard.cells[2, 2].used = 666;
            }
            if (activeBoard.size == 7)
            {
                activeBoard.cells[3, 3].used = 666;
            }
            if (activeBoard.size == 9)
            {
                activeBoard.cells[4, 4].used = 666;
            }

            // tutorialCancelToShow = 1 arms the "no pairs left" popup in PlaySwipe for a tutorial
            // run only.
            tutorialCancelToShow = 0;
            // Starting the tutorial board also resets the tutorial to step 0, which shows the goal
            // popup.
            if (GetCurrentDifficulty() == 0)
            {
                tutorialCancelToShow = 1;
                ChangeTutorialState(0);
            }

            InitViewGame();
            PanelLevelsVisible = false;
            PanelPauseVisible = false;
            HidePanelWon();

            AnalyticsLogEventNoParameter("Games");
            AnalyticsLogEventNoParameter("Games_difficulty_" + GetCurrentDifficulty().ToString());
            // The first difficulty 1 game from level 2 on, for a player who has not yet seen a
            // block, places a block suggested by the board and explains blocks through the delayed
            // popup.
            if (GetCurrentDifficulty() == 1 && Preferences.Get("firstBlock", 0) == 0 && activeBoard.IsAnyInterestingBlock() != null && GetCurrentLevel() > 1)
            {
                activeBoard.AddBlock(activeBoard.IsAnyInterestingBlock());
                ViewPopupTutorialBlock();
            }
            // Keeps one statistics entry per started level. For example, with 4 entries, starting
            // level 5 appends Game(1), while starting level 3 increments its play count. The
            // result is saved at once.
            if (GetCurrentDifficulty() != 0)
            {
                if (GetCurrentLevel() > games[GetCurrentDifficulty() - 1].Count) // if first time playing this level
                {
                    games[GetCurrentDifficulty() - 1].Add(new Game(1));
                }
                else
                {
                    games[GetCurrentDifficulty() - 1][GetCurrentLevel() - 1].AddOnePlay();
                }
                SaveGames();
            }
            // Restarts the game clock and sets its text, or "--:--" in the tutorial.
            StartTimer();
        }

        //**************************************************
        // Methods for init and views
        //**************************************************
        void InitCommands()
        {
            // Commands with string arguments parse them with int.Parse or double.Parse, which
            // throws on text that is not a number. Only the level command catches that exception.
            ButtonBackCommand = new Command<string>((key) => OnButtonBack());
            // key[0] and key[1] are the row and column of the block's cell, given as text.
            ButtonBlockHorizontalCommand = new Command<string[]>((key) => OnButtonBlockHorizontal(int.Parse(key[0]), int.Parse(key[1])));
            ButtonBlockVerticalCommand = new Command<string[]>((key) => OnButtonBlockVertical(int.Parse(key[0]), int.Parse(key[1])));
            ButtonCancelCommand = new Command<string>((key) => OnButtonCancel());
            ButtonBackParametersCommand = new Command<string>((key) => OnButtonBackParameters());
            ButtonBackShopCommand = new Command<string>((key) => OnButtonBackShop());
            ButtonBuyCommand = new Command<string>((key) => OnButtonBuy());
            ButtonChangeLevelCommand = new Command<string>((key) => OnButtonChangeLevel());
            ButtonDialogOffCommand = new Command<string>((key) => OnButtonDialogOff());

            ButtonDifficulty1Command = new Command<string>((key) => OnButtonDifficulty(1));
            ButtonDifficulty2Command = new Command<string>((key) => OnButtonDifficulty(2));
            ButtonDifficulty3Command = new Command<string>((key) => OnButtonDifficulty(3));
            ButtonDifficulty4Command = new Command<string>((key) => OnButtonDifficulty(4));
            ButtonDifficulty5Command = new Command<string>((key) => OnButtonDifficulty(5));
            ButtonDifficulty6Command = new Command<string>((key) => OnButtonDifficulty(6));

            ButtonGoalCommand = new Command<string>((key) => OnButtonGoal());

            ButtonHintCommand = new Command<string>((key) => OnButtonHint());
            // Level tiles for locked or shop ranges carry labels such as "101-1000", which
            // int.Parse rejects. The catch gives an error sound and, for players without premium,
            // opens the shop when the label ends in "1000". A lock range such as "44-100" only
            // gets the sound.
            ButtonLevelCommand = new Command<string[]>((key) =>
            {
                if (key[0] != null)
                {
                    try
                    {
                        OnButtonLevel(int.Parse(key[0]));
                    }
                    catch
                    {
                        Tools.PlaySoundMoveNok();
                        if (!Tools.IsPremiumVersion())
                        {
                            if (key[0].Substring(key[0].Length - 4) == "1000")
                            {
                                ViewPanelShop();
                                AnalyticsLogEventNoParameter("Shop_screen_level");
                            }
                        }
                    }
                }
            });
            ButtonNextGameCommand = new Command<string>((key) => OnButtonNextGame());
            ButtonNotificationsCommand = new Command<string>((key) => OnButtonNotifications());
            ButtonParametersCommand = new Command<string>((key) => OnButtonParameters());
            ButtonPauseCommand = new Command<string>((key) => OnButtonPause(false));
            ButtonRateCommand = new Command<string>((key) => OnButtonRate());
            ButtonRateParametersCommand = new Command<string>((key) => OnButtonRateParameters());
            ButtonRateWonCommand = new Command<string>((key) => OnButtonRateWon());
            ButtonRestartCommand = new Command<string>((key) => OnButtonRestart());
            ButtonRestorePurchaseCommand = new Command<string>((key) => OnButtonRestorePurchase());
            ButtonResumeCommand = new Command<string>((key) => OnButtonResume());
            ButtonShareCommand = new Command<string>((key) => OnButtonShare());
            ButtonShopCommand = new Command<string>((key) => OnButtonShop());
            ButtonSleepingModeCommand = new Command<string>((key) => OnButtonSleepingMode());
            ButtonSoundCommand = new Command<string>((key) => OnButtonSound());
            ButtonSumbaCommand = new Command<string>((key) => OnButtonSumba());
            ButtonThemeCommand = new Command<string>((key) => OnButtonTheme());
            ButtonTutorialCommand = new Command<string>((key) => OnButtonTutorial());
            ButtonVibrationsCommand = new Command<string>((key) => OnButtonVibrations());
            SwipeCellCommand = new Command<string[]>((key) => OnSwipeCell(int.Parse(key[0]), int.Parse(key[1]), int.Parse(key[2]), int.Parse(key[3])));
            TargetCommand = new Command<string[]>((key) => OnButtonTarget(int.Parse(key[0])));
            ButtonRedoCommand = new Command<string>((key) => OnButtonRedo());
            ButtonShopParametersCommand = new Command<string>((key) => OnButtonShopParameters());
            // The view passes its width and height as text, parsed as doubles for OnScreenSize.
            ScreenSizeCommand = new Command<string[]>((key) => OnScreenSize(double.Parse(key[0]), double.Parse(key[1])));
            ButtonPopupCommand = new Command<string>((key) => OnButtonPopup());
        }

        void InitGames()
        {
            // One empty list per difficulty 1 to 6. Used on a first launch and after a load error.
            games = new List<Game>[6];
            games[0] = new List<Game>();
            games[1] = new List<Game>();
            games[2] = new List<Game>();
            games[3] = new List<Game>();
            games[4] = new List<Game>();
            games[5] = new List<Game>();
        }

        void InitLevelsData()
        {
            // Starts empty. ViewPanelLevels grows or shrinks it to the needed number of tiles.
            levelsData = new ObservableCollection<LevelData>();
        }

        void InitViewGame()
        {
            // Clears any leftover error highlight from the previous board.
            activeBoard.errorCombo = null;
            activeBoard.errorTarget = -1;

            if (GetCurrentDifficulty() != 0)
            {
                PanelLowBarVisible = true;
                PanelTutorialVisible = false;
                TextRemainingHintsVisible = true;
            }
            else
            {
                PanelLowBarVisible = true;
                PanelTutorialVisible = true;
                TextRemainingHintsVisible = false;
            }

            if (GetCurrentDifficulty() != 0)
            {
                ImageThumbVisible = false;
            }

            if (GetCurrentDifficulty() != 0)
            {
                // The level label shows "/ 100" until 100 levels of this difficulty are done, then
                // "/ 1000". For example, with 42 done on level 43 it reads "4x4 : N°43 / 100".
                if (GetDoneLevels(GetCurrentDifficulty()) < 100)
                {
                    TextDifficultySource = GetTextBoardSize(GetCurrentDifficulty()) + " : N°" + GetCurrentLevel().ToString() + " / 100";
                }
                else
                {
                    TextDifficultySource = GetTextBoardSize(GetCurrentDifficulty()) + " : N°" + GetCurrentLevel().ToString() + " / 1000";
                }
            }
            else
            {
                TextDifficultySource = GetTextDifficulty(GetCurrentDifficulty());
            }

            // ViewBoard sets the cancel and redo buttons from the move lists. The two lines after
            // it then hide both buttons until the next ViewBoard call.
            ViewBoard();
            ButtonCancelVisible = false;
            ButtonRedoVisible = false;
        }

        void InitNetwork()
        {
            Connectivity.ConnectivityChanged += OnChangeNetwork;
        }

        void OnChangeNetwork(object sender, ConnectivityChangedEventArgs e)
        {
            // A connection change refreshes the hint button and requests a video, so a video can
            // be ready once the device is back online.
            ViewRemainingHints();
            LoadRewardedVideoAd();
        }

        // Shop functions
        // **************

        async Task<bool> GetPurchasePrice()
        {
            // Connects to billing, reads the localized price of "premium", caches it in
            // Preferences for InitTexts on later launches, and labels the buy button. Errors are
            // only logged. The finally block disconnects on every path. The bool returned is false
            // on every path, and GetShopPrices does not use it.
            var billing = CrossInAppBilling.Current;
            try
            {
                var productIds = new string[] { "premium" };
                var connected = await billing.ConnectAsync(ItemType.InAppPurchase);
                if (!connected)
                {
                    return false;
                }
                var itemInfo = await billing.GetProductInfoAsync(ItemType.InAppPurchase, productIds);
                foreach (var item in itemInfo)
                {
                    Preferences.Set("premium_price", item.LocalizedPrice);
                    ButtonBuySource = (Lang.Get.Buy + " " + item.LocalizedPrice);
                }
            }
            catch (InAppBillingPurchaseException purchaseEx)
            {
                AnalyticsLogEventWithParameter("Error_purchase_price", "description", purchaseEx.ToString());
            }
            catch (Exception ex)
            {
                AnalyticsLogEventWithParameter("Error_purchase_price", "description", ex.ToString());
            }
            finally
            {
                await billing.DisconnectAsync();
            }

            return false;
        }

        async void GetShopPrices()
        {
            // async void, so the constructor can start the price request without awaiting it.
            await GetPurchasePrice();
        }

        async Task<bool> MakePurchase()
        {
            // Runs the purchase of "premium". Connection failure returns false. A null purchase is
            // treated as cancelled. The Purchased state unlocks premium. Any other state unlocks
            // nothing but still returns true. The finally block disconnects whatever happens.
            var billing = CrossInAppBilling.Current;
            try
            {
                var productId = "premium";
                var connected = await billing.ConnectAsync(ItemType.InAppPurchase);
                if (!connected)
                {
                    return false;
                }
                // A null result from PurchaseAsync is treated as a cancellation, with a failure
                // sound.
                var purchase = await billing.PurchaseAsync(productId, ItemType.InAppPurchase, "");
                if (purchase == null)
                {
                    Tools.PlaySoundGameLost();
                    AnalyticsLogEventNoParameter("Shop_premium_cancelled");
                }
                else if (purchase.State == PurchaseState.Purchased)
                {
                        ShopPremiumPurchased();
                        AnalyticsLogEventNoParameter("Shop_premium_purchased");
                }
                return true;
            }
            catch (InAppBillingPurchaseException purchaseEx)
            {
                Tools.DisplayLog("ERROR: " + purchaseEx.ToString());
                string errorName = string.Empty;
                switch (purchaseEx.PurchaseError)
                {
                    case PurchaseError.AppStoreUnavailable:
                        AnalyticsLogEventNoParameter("Shop_premium_error_app_store_unavailable");
                        ViewPopupShopTryAgain();
                        break;

                    case PurchaseError.BillingUnavailable:
                        AnalyticsLogEventNoParameter("Shop_premium_error_billing_unavailable");
                        ViewPopupShopTryAgain();
                        break;

                    case PurchaseError.PaymentInvalid:
                        AnalyticsLogEventNoParameter("Shop_premium_error_payment_invalid");
                        ViewPopupShopTryAgain();
                        break;

                    case PurchaseError.PaymentNotAllowed:
                        AnalyticsLogEventNoParameter("Shop_premium_error_payment_not_allowed");
                        ViewPopupShopTryAgain();
                        break;

                    // A store that reports the item as already owned leads to a restore instead.
                    // RestorePurchase connects again on its own after this disconnect.
                    case PurchaseError.AlreadyOwned:
                        AnalyticsLogEventNoParameter("Shop_premium_error_already_owned");
                        await billing.DisconnectAsync();
                        await RestorePurchase();
                        break;

                    default:
                        AnalyticsLogEventNoParameter("Shop_premium_error");
                        ViewPopupShopTryAgain();
                        break;
                }
                return false;
            }
            catch (Exception ex)
            {
                Tools.DisplayLog("ERROR: " + ex.ToString());
                AnalyticsLogEventNoParameter("Shop_premium_error");
                return false;
            }
            finally
            {
                await billing.DisconnectAsync();
            }
        }

        async Task<bool> RestorePurchase()
        {
            var billing = CrossInAppBilling.Current;
            try
            {
                var productId = new string[] { "premium" };
                var connected = await billing.ConnectAsync(ItemType.InAppPurchase);
                if (!connected)
                {
                    return false;
                }
                var purchases = await CrossInAppBilling.Current.GetPurchasesAsync(ItemType.InAppPurchase);
                // The body of this foreach is the single if statement below it, so the method
                // returns on the first matching purchase.
                foreach (var purchase in purchases)
                if (purchase.ProductId == "premium"  && purchase.State == PurchaseState.Purchased)
                {
                    ShopPremiumPurchased();
                    AnalyticsLogEventNoParameter("Shop_premium_restored");
                    return true;
                }
                Tools.DisplayLog("ERROR: No purchases found");
                return false;
            }
            catch (InAppBillingPurchaseException purchaseEx)
            {
                Tools.DisplayLog("ERROR: " + purchaseEx.ToString());
                return false;
            }
            catch (Exception ex)
            {
                Tools.DisplayLog("ERROR: " + ex.ToString());
                return false;
            }
            finally
            {
                await billing.DisconnectAsync();
            }
        }

        /// <summary>
        /// Used by both buying and restoring. It stores "premium" = 1, adds 20 hints, hides every
        /// shop entry point and rebuilds an open levels panel, whose locked and shop tiles depend
        /// on premium.
        /// </summary>
        void ShopPremiumPurchased()
        {
            Tools.PlaySoundBonus();
            Preferences.Set("premium", 1);
            IncreaseRemainingHints(20);
            SendToMessagingCenter("ButtonShopParametersDeactivate");
            PanelShopVisible = false;
            ButtonShopVisible = false;

            if (PanelLevelsVisible)
            { 
                ViewPanelLevels();
            }
        }

        string GetTextDifficulty(int difficulty)
        {
            // Tutorial title for 0, difficulty names for 1 to 6, and "" for anything else.
            switch (difficulty)
            {
                case 0:
                    return Lang.Get.TutorialTitle;
                case 1:
                    return Lang.Get.Difficulty1;
                case 2:
                    return Lang.Get.Difficulty2;
                case 3:
                    return Lang.Get.Difficulty3;
                case 4:
                    return Lang.Get.Difficulty4;
                case 5:
                    return Lang.Get.Difficulty5;
                case 6:
                    return Lang.Get.Difficulty6;
                default:
                    return "";
            }
        }

        string GetTextBoardSize(int difficulty)
        {
            // The tutorial uses the same 4x4 size as difficulty 1. Unknown values give "".
            switch (difficulty)
            {
                case 0:
                    return "4x4";
                case 1:
                    return "4x4";
                case 2:
                    return "5x5";
                case 3:
                    return "6x6";
                case 4:
                    return "7x7";
                case 5:
                    return "8x8";
                case 6:
                    return "9x9";
                default:
                    return "";
            }
        }

        void InitTexts()
        {
            // Uses the price cached by GetPurchasePrice, so the buy button shows a price even
            // before the billing request finishes.
            if (Preferences.Get("premium_price", "") != "")
            {
                ButtonBuySource = Lang.Get.Buy + " " + Preferences.Get("premium_price", "");
            }
            else
            {
                ButtonBuySource = Lang.Get.Buy;
            }
        }

        /// <summary>
        /// Adds the penalty to the clock and shows it as " (+n)" for 0.8 s. A call with 0 adds
        /// nothing and hides the penalty text.
        /// </summary>
        void AddGameTimer(int seconds)
        {
            gameTimer.IncreaseElapsedTimeInSeconds(seconds);
            timeMalusActive = seconds;

            Device.StartTimer(TimeSpan.FromSeconds(0.8), () =>
            {
                timeMalusActive = 0;
                return false;
            });
        }

        public void LoadGameTimer()
        {
            // Reads the time saved by SaveTimer. With nothing saved the clock starts at 0.
            gameTimer.SetElapsedTimeInMilliseconds(Preferences.Get("timeElapsed", 0));
        }

        public void PauseGameTimer()
        {
            gameTimer.PauseTimer();
        }

        public void ResumeGameTimer()
        {
            // Resumes unless the won panel is visible and the board has no possible combo left.
            if (activeBoard.AnyPossibleCombo() || (!PanelWonVisible))
            {
                gameTimer.ResumeTimer();
            }
        }

        public void SaveTimer()
        {
            // Stores the clock in milliseconds under "timeElapsed", where LoadGameTimer reads it.
            Preferences.Set("timeElapsed", gameTimer.GetElapsedTimeInMilliseconds());
        }

        void StartTimer()
        {
            gameTimer.StartTimer();
            // The tutorial does not show a time.
            if (GetCurrentDifficulty() != 0)
            {
                TextTimerSource = gameTimer.GetStringElapsedTimeInHoursMinutesSeconds();
            }
            else
            {
                TextTimerSource = "--:--";
            }
        }

        /// <summary>
        /// Raised by gameTimer every 500 ms. It refreshes the time text and the penalty text, and
        /// in the tutorial shows "--:--" with no penalty.
        /// </summary>
        public void TickUpdateTextTimer(Object source, ElapsedEventArgs e)
        {
            if (GetCurrentDifficulty() != 0)
            {
                TextTimerSource = gameTimer.GetStringElapsedTimeInHoursMinutesSeconds();
                if (timeMalusActive > 0)
                {
                    TextTimerMalusSource = " (+" + timeMalusActive.ToString() + ")";
                }
                else
                {
                    TextTimerMalusSource = "";
                }
            }
            else
            {
                TextTimerSource = "--:--";
                TextTimerMalusSource = "";
            }
        }

        void HidePanelWon()
        {
            // Only a visible panel is faded. The 800 ms delay lets the fade run before the panel
            // is hidden.
            if (PanelWonVisible)
            {
                SendToMessagingCenter("PanelWonFade");
                Device.StartTimer(TimeSpan.FromMilliseconds(800), () =>
                {
                    PanelWonVisible = false;
                    return false;
                });
            }
        }

        void ViewBoard()
        {
            // Flipping the flag forces bound views to redraw the board. The cancel and redo
            // buttons and the remaining target count are recomputed at the same time.
            RefreshView = !RefreshView;
            ViewCancelRedoButtons();
            TextRemainingTargetsSource = activeBoard.GetRemainingTargetsToDo().ToString();
        }

        void ViewCancelRedoButtons()
        {
            // Both buttons appear only with the low bar visible and a non-empty move or redo list.
            ButtonCancelVisible = (PanelLowBarVisible && activeBoard.moves != null && activeBoard.moves.Count > 0);
            ButtonRedoVisible = (PanelLowBarVisible && activeBoard.redos != null && activeBoard.redos.Count > 0);
        }

        void ViewPanelRate()
        {
            // Resets the win counter that GameWon uses to space out the rate reminders.
            Preferences.Set("gamesWonSincePanelRate", 0);
            AnalyticsLogEventNoParameter("Rate_screen");
            PanelRateVisible = true;
        }

        void ViewPanelShop()
        {
            PanelShopVisible = true;
        }

        /// <summary>
        /// Builds the levels panel for selectedDifficulty. It sets the title, highlights that
        /// difficulty's button, and builds one tile per won level plus at most three more: a play
        /// tile for the next level, one tile for a locked range and one for a paid range. It opens
        /// the shop directly when the next level is the first paid one.
        /// </summary>
        void ViewPanelLevels()
        {
            switch (selectedDifficulty)
            {
                case 1:
                    TextLevelsSource = "4x4 : " + Lang.Get.Difficulty1;
                    break;
                case 2:
                    TextLevelsSource = "5x5 : " + Lang.Get.Difficulty2;
                    break;
                case 3:
                    TextLevelsSource = "6x6 : " + Lang.Get.Difficulty3;
                    break;
                case 4:
                    TextLevelsSource = "7x7 : " + Lang.Get.Difficulty4;
                    break;
                case 5:
                    TextLevelsSource = "8x8 : " + Lang.Get.Difficulty5;
                    break;
                case 6:
                    TextLevelsSource = "9x9 : " + Lang.Get.Difficulty6;
                    break;
                default:
                    TextLevelsSource = "";
                    break;
            }
            // The selected difficulty button gets ColorSource5, all others ColorSource4.
            if (selectedDifficulty == 1)
            {
                ColorButtonDifficulty1Source = ColorSource5;
            }
            else
            {
                ColorButtonDifficulty1Source = ColorSource4;
            }
            if (selectedDifficulty == 2)
            {
                ColorButtonDifficulty2Source = ColorSource5;
            }
            else
            {
                ColorButtonDifficulty2Source = ColorSource4;
            }
            if (selectedDifficulty == 3)
            {
                ColorButtonDifficulty3Source = ColorSource5;
            }
            else
            {
                ColorButtonDifficulty3Source = ColorSource4;
            }
            if (selectedDifficulty == 4)
            {
                ColorButtonDifficulty4Source = ColorSource5;
            }
            else
            {
                ColorButtonDifficulty4Source = ColorSource4;
            }
            if (selectedDifficulty == 5)
            {
                ColorButtonDifficulty5Source = ColorSource5;
            }
            else
            {
                ColorButtonDifficulty5Source = ColorSource4;
            }
            if (selectedDifficulty == 6)
            {
                ColorButtonDifficulty6Source = ColorSource5;
            }
            else
            {
                ColorButtonDifficulty6Source = ColorSource4;
            }

            int doneLevels = GetDoneLevels(selectedDifficulty);

            // Same values as GetFreeLevels for each difficulty.
            int freeLevelsMax;
            switch (selectedDifficulty)
            {
                case 1:
                    freeLevelsMax = 100;
                    break;
                case 2:
                    freeLevelsMax = 100;
                    break;
                case 3:
                    freeLevelsMax = 100;
                    break;
                case 4:
                    freeLevelsMax = 0;
                    break;
                case 5:
                    freeLevelsMax = 0;
                    break;
                case 6:
                    freeLevelsMax = 0;
                    break;
                default:
                    freeLevelsMax = 1;
                    break;
            }

            int levelPlay;
            int levelLockBegin;
            int levelLockEnd;
            int levelShopBegin;
            int levelShopEnd;
            // With premium, everything after the play tile is one locked range up to 1000, and
            // there is no shop tile. For example, 5 done gives play 6 and lock 7-1000. With 999
            // done, play 1000 is the last tile.
            if (Tools.IsPremiumVersion())
            {
                levelShopBegin = -1;
                levelShopEnd = -1;

                levelPlay = Math.Min(1000, doneLevels + 1);
                if (levelPlay < 1000)
                {
                    levelLockBegin = levelPlay + 1;
                    levelLockEnd = 1000;
                }
                else
                {
                    levelLockBegin = -1;
                    levelLockEnd = -1;
                }

            }
            else
            {
                // Without premium and all free levels won, only a shop range from the next level
                // remains. For difficulty 4 (0 free) with 0 done, there is a single shop tile
                // "1-1000".
                if (doneLevels >= freeLevelsMax)
                {
                    levelPlay = -1;
                    levelLockBegin = -1;
                    levelLockEnd = -1;
                    levelShopBegin = doneLevels + 1;
                    levelShopEnd = 1000;
                }
                else
                {
                    // Otherwise there is a play tile, a locked range up to the last free level if
                    // any is left, and a shop range after it. For difficulty 1 with 42 done: play
                    // 43, lock 44-100, shop 101-1000. With 99 done, play 100 is the last free
                    // level and no lock tile is added.
                    levelPlay = Math.Min(1000, doneLevels + 1);
                    if (levelPlay < freeLevelsMax)
                    {
                        levelLockBegin = levelPlay + 1;
                        levelLockEnd = freeLevelsMax;
                    }
                    else
                    {
                        levelLockBegin = -1;
                        levelLockEnd = -1;
                    }
                    levelShopBegin = freeLevelsMax + 1;
                    levelShopEnd = 1000;
                }

            }

            // Tile count: won levels plus one for each special tile present. In the 42-done
            // example that is 42 + 3 = 45.
            int nb = doneLevels;
            if (levelPlay != -1)
            {
                nb += 1;
            }
            if (levelLockBegin != -1)
            {
                nb += 1;
            }
            if (levelShopBegin != -1)
            {
                nb += 1;
            }
            // Shrinks from the front or grows at the end to reach nb items, so existing LevelData
            // objects are reused and then rewritten.
            for (int n = levelsData.Count - nb; n > 0; n--)
            {
                levelsData.RemoveAt(0);
            }
            for (int n = nb - levelsData.Count; n > 0; n--)
            {
                levelsData.Add(new LevelData { });
            }

            for (int n = 0; n < doneLevels; n++)
            {
                LevelsData[n].ImageSource = "done";
                LevelsData[n].NumberSource = (n + 1).ToString();
                // A throwaway timer is used only to format the stored record time.
                MyTimer timer = new MyTimer(100, 0);
                timer.SetElapsedTimeInMilliseconds(games[selectedDifficulty - 1][n].recordTime);
                LevelsData[n].RecordTimeSource = timer.GetStringElapsedTimeInHoursMinutesSeconds();
                LevelsData[n].ColorContentSource = ColorSource2;
                if (games[selectedDifficulty - 1][n].plays <= 1)
                {
                    LevelsData[n].ReplayVisible = false;
                }
                else
                {
                    LevelsData[n].ReplayVisible = true;
                }
                int stars = GetWonStars(selectedDifficulty, games[selectedDifficulty - 1][n].recordTime);
                if (stars >= 1)
                {
                    LevelsData[n].Star1Visible = true;
                }
                else
                {
                    LevelsData[n].Star1Visible = false;
                }
                if (stars >= 2)
                {
                    LevelsData[n].Star2Visible = true;
                }
                else
                {
                    LevelsData[n].Star2Visible = false;
                }
                if (stars >= 3)
                {
                    LevelsData[n].Star3Visible = true;
                }
                else
                {
                    LevelsData[n].Star3Visible = false;
                }
                LevelsData[n].TextSizeMedium = TextSizeMedium;
            }
            if (levelPlay != -1)
            {
                LevelsData[doneLevels].ImageSource = "play";
                LevelsData[doneLevels].NumberSource = (doneLevels + 1).ToString();
                LevelsData[doneLevels].RecordTimeSource = Lang.Get.Play;
                // The play tile's level may have no statistics entry yet, so the count is checked
                // before indexing the list.
                if (doneLevels >= games[selectedDifficulty - 1].Count || games[selectedDifficulty - 1][doneLevels].plays <= 1)
                {
                    LevelsData[doneLevels].ReplayVisible = false;
                }
                else
                {
                    LevelsData[doneLevels].ReplayVisible = true;
                }

                LevelsData[doneLevels].Star1Visible = false;
                LevelsData[doneLevels].Star2Visible = false;
                LevelsData[doneLevels].Star3Visible = false;
                LevelsData[doneLevels].ColorContentSource = ColorSource4;
                LevelsData[doneLevels].TextSizeMedium = TextSizeMedium;
                // Stores the zero-based index of the play tile under "playLevel".
                Preferences.Set("playLevel", doneLevels);
            }
            if (levelLockBegin != -1)
            {
                // The lock tile sits right after the play tile, at index doneLevels + 1, which
                // equals levelLockBegin - 1 in both the premium and free branches.
                LevelsData[levelLockBegin-1].ImageSource = "lock";
                LevelsData[levelLockBegin-1].NumberSource = (levelLockBegin) + "-" + (levelLockEnd);
                LevelsData[levelLockBegin-1].RecordTimeSource = Lang.Get.Locked;
                LevelsData[levelLockBegin-1].ReplayVisible = false;
                LevelsData[levelLockBegin-1].ColorContentSource = ColorSource5;
                LevelsData[levelLockBegin-1].Star1Visible = false;
                LevelsData[levelLockBegin-1].Star2Visible = false;
                LevelsData[levelLockBegin-1].Star3Visible = false;
                LevelsData[levelLockBegin - 1].TextSizeMedium = TextSizeMedium;
            }
            if (levelShopBegin != -1)
            {
                // The shop tile is always the last one. In the 42-done example that is index 44.
                LevelsData[nb-1].ImageSource = "shop";
                LevelsData[nb-1].NumberSource = levelShopBegin + "-" + levelShopEnd;
                LevelsData[nb-1].RecordTimeSource = Lang.Get.Shop;
                LevelsData[nb-1].ReplayVisible = false;
                LevelsData[nb-1].ColorContentSource = ColorSource5;
                LevelsData[nb-1].Star1Visible = false;
                LevelsData[nb-1].Star2Visible = false;
                LevelsData[nb-1].Star3Visible = false;
                LevelsData[nb - 1].TextSizeMedium = TextSizeMedium;
            }
            SendToMessagingCenter("CollectionLevelsScroll");
            PanelLevelsVisible = true;

            ViewStatistics(selectedDifficulty);
            // For example, difficulty 4 without premium and 0 done reaches the shop here on
            // opening, because level 1 is already paid.
            if (IsViewPanelShop(doneLevels + 1))
            {
                Tools.PlaySoundMoveNok();
                ViewPanelShop();
                AnalyticsLogEventNoParameter("Shop_screen_levels");
            }
        }

        /// <summary>
        /// Fills the single shared popup. Each image or text part is visible only when a non-empty
        /// value is passed, and the button falls back to the localized Ok. The popup is closed
        /// through OnButtonPopup or OnButtonDialogOff.
        /// </summary>
        void ViewPopup(string textPopupTitle, string imagePopup1 = "", string imagePopup2 = "", string textPopup1 = "", string textPopup2 = "", string textPopup0 = "", string textButton = "")
        {
            TextPopupTitleSource = textPopupTitle;
            TextPopup1Visible = false;
            ImagePopup1Source = imagePopup1;
            ImagePopup1Visible = imagePopup1 != "";
            ImagePopup2Source = imagePopup2;
            ImagePopup2Visible = imagePopup2 != "";
            TextPopup1Source = textPopup1;
            TextPopup1Visible = textPopup1 != "";
            TextPopup2Source = textPopup2;
            TextPopup2Visible = textPopup2 != "";
            TextPopup0Source = textPopup0;
            TextPopup0Visible = textPopup0 != "";
            if (textButton == "")
            {
                ButtonPopupSource = Lang.Get.Ok;
            }
            else
            {
                ButtonPopupSource = textButton;
            }
            PanelPopupVisible = true;
        }

        void ViewPopupHintImpossible()
        {
            ViewPopup(Lang.Get.Hint, "careful", "", Lang.Get.HintImpossible1 + "\n\n\n" + Lang.Get.HintImpossible2);
        }

        void ViewPopupTutorialAdvice()
        {
            string title;
            // The title gets " 4" only when the popup is not part of the goal chain started by
            // OnButtonGoal.
            if (onButtonGoal == 0)
            {
                title = Lang.Get.TutorialTitle + " 4";
            }
            else
            {
                title = Lang.Get.TutorialTitle;
            }
            ViewPopup(title , "hint", "", Lang.Get.TutorialLogic + "\n\n" + Lang.Get.TutorialErrorCellUsed3);
        }

        void ViewPopupShopTryAgain()
        {
            ViewPopup(Lang.Get.Error, "careful", "", Lang.Get.TryAgain1 + "\n\n\n" + Lang.Get.TryAgain2);
        }

        void ViewPopupTutorialBlock()
        {
           // The popup is delayed 0.8 s. The "firstBlock" flag is set only when it actually
           // appears.
           Device.StartTimer(TimeSpan.FromSeconds(0.8), () =>
           {
               Preferences.Set("firstBlock", 1);
               ViewPopup(Lang.Get.TutorialTitle + " 4", "block", "", Lang.Get.TutorialBlock1 + "\n\n" + Lang.Get.TutorialBlock2);
            return false;
            });
        }

        void ViewPopupTutorialCancelSum()
        {
            string title = Lang.Get.TutorialTitle;
            string image1 = "thumb_left";
            string image2 = "cancel";
            string text1 = "- " + Lang.Get.TutorialCancel2;
           string text0 = Lang.Get.TutorialCancel0 + "\n\n- " + Lang.Get.TutorialCancel1;
            ViewPopup(title, image1, image2, text1, "", text0);
        }

        void ViewPopupTutorialSwipeFirstSumSuccess()
        {
            ViewPopup(Lang.Get.Congrats.ToUpper(), "congratulations", "", Lang.Get.TutorialSwipeFirstSumSuccess);
        }

        void ViewPopupTutorialErrorCellUsed()
        {
            ViewPopup(Lang.Get.TutorialTitle, "careful", "", Lang.Get.TutorialErrorCellUsed1 + "\n\n" + Lang.Get.TutorialErrorCellUsed2 + "\n\n" + Lang.Get.TutorialErrorCellUsed3);
        }

        void ViewPopupTutorialErrorImpossibleCombo()
        {
            ViewPopup(Lang.Get.TutorialTitle, "careful", "", Lang.Get.TutorialErrorImpossibleCombo);
        }

        void ViewPopupTutorialErrorTargetUsed()
        {
            ViewPopup( Lang.Get.TutorialTitle, "careful", "", Lang.Get.TutorialErrorTargetUsed1 + "\n\n" + Lang.Get.TutorialErrorTargetUsed2 + "\n\n" + Lang.Get.TutorialErrorTargetUsed3);
        }

        /// <summary>
        /// Lists the values of unused targets, separated by commas, and puts their count in place
        /// of "XXX". For example, targets 3, 5 and 7 with 5 used give "2" and "3, 7". The text
        /// changes when no target is used yet.
        /// </summary>
        void ViewPopupTutorialFindRemainingPairs()
        {
            int nb = 0;
            string remainingPairs = "";
            foreach (Target target in activeBoard.targets)
            {
                if (target.IsUnused())
                {
                    nb++;
                    if (remainingPairs == "")
                    {
                        remainingPairs = target.value.ToString();
                    }
                    else
                    {
                        remainingPairs = remainingPairs + ", " + target.value.ToString();
                    }
                }
            }
            string title;
            if (onButtonGoal == 0)
            {
                title = Lang.Get.TutorialTitle;
            }
            else
            {
                title = Lang.Get.TutorialGoalTitle;
            }
            string text;
            if (nb != activeBoard.targets.Length)
            {
                text = Lang.Get.TutorialRemainingPairs.Replace("XXX", nb.ToString());
            }
            else
            {
                text = Lang.Get.AllRemainingPairs.Replace("XXX", nb.ToString());
            }
            ViewPopup(title, "goal", "", text + " " + remainingPairs +  ".\n\n" + Lang.Get.TutorialFull);
        }

        void ViewPopupTutorialGoal()
        {
            ViewPopup(Lang.Get.TutorialGoalTitle, "goal", "", Lang.Get.TutorialGoal);
        }

        void ViewPopupTutorialSwipeFirstSumInstruction()
        {
            ViewPopup(Lang.Get.TutorialTitle, "thumb_left", "", Lang.Get.TutorialSwipeFirstSumInstruction);
        }

        void ViewRemainingHints()
        {
            // Shows the stored count if there is one. With none left, it shows "►" when a video is
            // ready. Otherwise it shows "x", hides the button and requests a video;
            // OnRewardedVideoAdLoaded later brings the button back.
            if (GetRemainingHints() > 0)
            {
                TextRemainingHintsSource = GetRemainingHints().ToString();
                ButtonHintVisible = true;
            }
            else
            {
                if (CrossMTAdmob.Current.IsRewardedVideoLoaded())
                {
                    TextRemainingHintsSource = "►";
                    ButtonHintVisible = true;
                }
                else
                {
                    TextRemainingHintsSource = "x";
                    ButtonHintVisible = false;
                    LoadRewardedVideoAd();
                }
            }
        }

        /// <summary>
        /// Shows the number of won levels followed by "%", then the best and the average record
        /// time over the first doneLevels entries. For example, records of 20000 ms and 40000 ms
        /// give a best of 20000 and an average of 30000.
        /// </summary>
        void ViewStatistics(int statisticsDifficulty)
        {
            int doneLevels = GetDoneLevels(statisticsDifficulty);
            TextAchievementSource = Lang.Get.Achievement + "\n" + doneLevels.ToString() + "%";

            // A sentinel larger than any expected record. If it is still present after the loop,
            // no record was found and "-" is shown.
            int bestTime = 999999999; 
            double totalTime = 0;
            for (int n=0; n<doneLevels; n++)
            {
                if (games[statisticsDifficulty-1][n].recordTime < bestTime)
                {
                    bestTime = games[statisticsDifficulty - 1][n].recordTime;
                }
                totalTime = totalTime + games[statisticsDifficulty - 1][n].recordTime;
            }
            if (bestTime < 999999999)
            {
                MyTimer timer = new MyTimer(100, 0);
                timer.SetElapsedTimeInMilliseconds(bestTime);
                TextBestSource = Lang.Get.Best + "\n" + timer.GetStringElapsedTimeInHoursMinutesSeconds();
            }
            else
            {
                TextBestSource = Lang.Get.Best + "\n-";
            }

            int averageTime = (int)(totalTime / doneLevels);
            if (averageTime > 0)
            {
                MyTimer timer = new MyTimer(100, 0);
                timer.SetElapsedTimeInMilliseconds(averageTime);
                TextAverageSource = Lang.Get.Average + "\n" + timer.GetStringElapsedTimeInHoursMinutesSeconds();
            }
            else
            {
                TextAverageSource = Lang.Get.Average + "\n-";
            }
        }

        void ViewSwitchSound()
        {
            // Each switch image follows the same default as its toggle: sound on when unset.
            if (Preferences.Get("sound", 1) == 0)
            {
                ImageSwitchSoundSource = "switch_off";
            }
            else
            {
                ImageSwitchSoundSource = "switch_on";
            }
        }

        void ViewSwitchVibrations()
        {
            // Vibrations are on when unset.
            if (Preferences.Get("vibrations", 1) == 0)
            {
                ImageSwitchVibrationsSource = "switch_off";
            }
            else
            {
                ImageSwitchVibrationsSource = "switch_on";
            }
        }

        void ViewSwitchSleepingMode()
        {
            // Sleeping mode is off when unset.
            if (Preferences.Get("sleeping_mode", 0) == 0)
            {
                ImageSwitchSleepingModeSource = "switch_off";
            }
            else
            {
                ImageSwitchSleepingModeSource = "switch_on";
            }
        }

        void ViewSwitchNotifications()
        {
            // Notifications are on when unset.
            if (Preferences.Get("notifications", 1) == 0)
            {
                ImageSwitchNotificationsSource = "switch_off";
            }
            else
            {
                ImageSwitchNotificationsSource = "switch_on";
            }
        }
    }
}
