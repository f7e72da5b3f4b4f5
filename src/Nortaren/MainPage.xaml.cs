/*
 * Builds the whole game screen in code. One absolute layout holds the game views: a top bar, the
 * board, a low bar of action buttons, and a bottom grid with the tutorial strip and the targets.
 * Full-screen panels for parameters, pause, win, levels, rate, shop and a popup are stacked over
 * them. Texts, colors, visibility and commands are passed to the controls as strings such as
 * "ColorSource1" or "PanelPauseVisible", and the page binds its own ButtonLevelCommand and
 * ScreenSizeCommand to the binding context, so game state lives in that context while the page
 * lays out views. Control leaves the page through those two commands and the back button, and
 * arrives through MessagingCenter messages that animate panels, scroll the level list or move the
 * thumb image. InitPage must run before the other Init methods, and the order of the panel Init
 * calls sets which panel draws on top.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.Windows.Input;
using System.ComponentModel;
using SkiaSharp.Views.Forms;

namespace Nortaren
{
    /// <summary>
    /// Keeps a field for every view it builds, so that the back-button check, the size handler and
    /// the message callbacks can still reach those views after construction. The Init methods
    /// called from the constructor fill each view field once.
    /// </summary>
    public class MainPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Makes the level command bindable like any view property. Its default binding mode is
        /// OneWay, so the Binding with BindingMode.Default made in InitPanelLevels copies the
        /// command from the binding context into the page and never writes it back. Until that
        /// binding resolves, the property holds default(ICommand), which is null.
        /// </summary>
        public static readonly BindableProperty ButtonLevelCommandProperty = BindableProperty.Create(propertyName: "ButtonLevelCommand",
            returnType: typeof(ICommand),
            declaringType: typeof(MainPage),
            defaultValue: default(ICommand),
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Runs a command with a null parameter, and only after CanExecute has been asked with that
        /// same null parameter. A null command, or a false answer from CanExecute, makes it return
        /// without doing anything. It passes no argument of its own, so the level and size
        /// commands, which need string arrays, are executed directly instead.
        /// </summary>
        public static void Execute(ICommand command)
        {
            if (command == null)
                return;
            if (command.CanExecute(null))
                command.Execute(null);
        }

        /// <summary>
        /// CLR wrapper over ButtonLevelCommandProperty. Reading it returns whatever the binding
        /// last delivered, cast to ICommand. The selection handler reads it at the moment of each
        /// call, so it always uses the command most recently supplied by the context.
        /// </summary>
        public ICommand ButtonLevelCommand
        {
            get
            {
                return (ICommand)GetValue(ButtonLevelCommandProperty);
            }
            set
            {
                SetValue(ButtonLevelCommandProperty, value);
            }
        }

        /// <summary>
        /// Turns a row choice in the levels list into one call of ButtonLevelCommand, with a
        /// one-element string array that holds the row's NumberSource. Because that value goes into
        /// a string array, NumberSource is a string property of LevelData. When the selection is
        /// empty, FirstOrDefault returns null and the null-conditional access leaves parameter
        /// null. An item that is not a LevelData gives null the same way.
        /// </summary>
        private void OnCollectionViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var parameter = (e.CurrentSelection.FirstOrDefault() as LevelData)?.NumberSource;
            // Clearing the selection waits 300 ms on the UI thread, so the chosen row stays
            // selected for that time. The clearing matters because, in single selection mode,
            // tapping a row that is already selected changes nothing and raises no event. Setting
            // SelectedItem to null raises SelectionChanged again with an empty selection. The
            // handler then runs a second time with parameter null and starts another timer, and
            // that timer's write of null changes nothing and raises no further event.
            Device.StartTimer(TimeSpan.FromMilliseconds(300), () =>
            {
                collectionLevels.SelectedItem = null; // Deselect current item
                return false; // Dont repeat timer
            });
            // Example: choosing the row whose NumberSource is "12" executes the bound command with
            // new[] { "12" }. The second run caused by the deselection executes it with new[] {
            // null }.
            ButtonLevelCommand.Execute(new string[] {parameter});
        }

        //-------------------------------------------------------------------------------
        //    Screen Size Parameters
        //-------------------------------------------------------------------------------

        private bool areSizesInitialized = false;

        public Model model;

        /// <summary>
        /// Registered under the property name "ScreenSizeCommand", which differs from this field's
        /// name. The constructor binds it to the context's ScreenSizeCommand with
        /// BindingMode.Default, which resolves to the OneWay default given here, so the page only
        /// reads the command and never pushes a value back.
        /// </summary>
        public static readonly BindableProperty ScreenSizeProperty = BindableProperty.Create(propertyName: "ScreenSizeCommand",
            returnType: typeof(ICommand),
            declaringType: typeof(MainPage),
            defaultValue: default(ICommand),
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Wrapper over ScreenSizeProperty. In this class it is read only by OnPageSizeChanged,
        /// during the first size change.
        /// </summary>
        public ICommand ScreenSizeCommand
        {
            get
            {
                return (ICommand)GetValue(ScreenSizeProperty);
            }
            set
            {
                SetValue(ScreenSizeProperty, value);
            }
        }

        //-------------------------------------------------------------------------------
        //    General
        //-------------------------------------------------------------------------------

        private MyXamarinFunctions.MyAbsoluteLayout contentPage;
        /// <summary>
        /// These two color names are the icon colors of the game bars, passed as contentColor and
        /// pressedContentColor. InitPanelWon also passes colorIconsPressed to its rate, share and
        /// shop buttons, so these fields must be set before either method runs.
        /// </summary>
        private string colorIconsReleased;
        private string colorIconsPressed;

        /// <summary>
        /// Creates the root layout and sets the icon color names. It must run before every other
        /// Init method: they all add their views to contentPage, and InitPanelGame and InitPanelWon
        /// read colorIconsReleased or colorIconsPressed, which would still be null at that point
        /// otherwise.
        /// </summary>
        private void InitPage()
        {
            // The root absolute layout takes a color name as its only argument. Every view and
            // panel of the page is later placed in it with proportional bounds, and children added
            // later draw above children added earlier.
            contentPage = new MyXamarinFunctions.MyAbsoluteLayout("ColorSource1");
            colorIconsReleased = "ColorSource1";
            colorIconsPressed = "ColorSource5";
        }

        //-------------------------------------------------------------------------------
        //    Board
        //-------------------------------------------------------------------------------

        private BoardView panelBoard;

        //-------------------------------------------------------------------------------
        //    Game
        //-------------------------------------------------------------------------------

        private MyXamarinFunctions.MyFlexButton buttonCancel;
        private MyXamarinFunctions.MyFlexButton buttonGoal;
        private MyXamarinFunctions.MyFlexButton buttonHint;
        private MyXamarinFunctions.MyFlexButton buttonParameters;
        private MyXamarinFunctions.MyFlexButton buttonPause;
        private MyXamarinFunctions.MyFlexButton buttonRedo;
        private MyXamarinFunctions.MyFrame frameLowBar;
        private MyXamarinFunctions.MyFrame frameTopBar;
        private MyXamarinFunctions.MyGrid gridBottomGame;
        private MyXamarinFunctions.MyImage imageThumb;
        private MyXamarinFunctions.MyText textDifficultyGame;
        private MyXamarinFunctions.MyText textRemainingHints;
        private MyXamarinFunctions.MyText textRemainingTargets;
        private MyXamarinFunctions.MyText textTimer;
        private MyXamarinFunctions.MyText textTimerMalus;
        /// <summary>
        /// BoardView and TargetsView are built with no constructor arguments. This class only
        /// positions them, and it gives the targets view FillAndExpand vertically.
        /// </summary>
        private TargetsView panelTargets;
        // Content Panel
        private MyXamarinFunctions.MyGrid panelTutorial;
        private MyXamarinFunctions.MyText textTutorial;

        /// <summary>
        /// Builds the playing screen: a top bar with pause, parameters, difficulty and timer; the
        /// board; a low bar with cancel, redo, goal and hint buttons and two counters; and a bottom
        /// grid with the tutorial strip and the targets view. These views go straight into
        /// contentPage before any dialog panel is added, so every panel added later by the
        /// constructor draws above them.
        /// </summary>
        private void InitPanelGame()
        {
            // The six game buttons share the same icon color pair, rounded corners, press scaling
            // and image sizes. Cancel, redo and hint receive a visibility name, while goal,
            // parameters and pause receive an empty one.
            buttonCancel = new MyXamarinFunctions.MyFlexButton(
                    imageSource: "cancel", contentColor: colorIconsReleased,
                    textSource: "", centered: true, fontFamily: "",
                    buttonCommand: "ButtonCancelCommand", backgroundColor: "",
                    roundedCorners: true, visible: "ButtonCancelVisible",
                    pressedScale: true, pressedBackgroundColor: "",
                    pressedContentColor: colorIconsPressed, marginTop: 2, marginLeft: 2,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: false, textSize: 3);

            buttonRedo = new MyXamarinFunctions.MyFlexButton(
                    imageSource: "redo",  contentColor: colorIconsReleased,
                    textSource: "", centered: true, fontFamily: "",
                    buttonCommand: "ButtonRedoCommand", backgroundColor: "",
                    roundedCorners: true, visible: "ButtonRedoVisible",
                    pressedScale: true, pressedBackgroundColor: "",
                    pressedContentColor: colorIconsPressed, marginTop: 2, marginLeft: 2,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: false, textSize: 3);

            // Goal and hint pass marginTop 15 where the other game buttons pass 2. Each of them
            // shares its rectangle in the low bar with a counter text.
            buttonGoal = new MyXamarinFunctions.MyFlexButton(
                    imageSource: "goal",  contentColor: colorIconsReleased,
                    textSource: "", centered: true, fontFamily: "",
                    buttonCommand: "ButtonGoalCommand", backgroundColor: "",
                    roundedCorners: true, visible: "",
                    pressedScale: true, pressedBackgroundColor: "",
                    pressedContentColor: colorIconsPressed, marginTop: 15, marginLeft: 2,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: false, textSize: 3);

            // buttonHint is the only game button built with soundButton false.
            buttonHint = new MyXamarinFunctions.MyFlexButton(
                    imageSource: "hint",  contentColor: colorIconsReleased,
                    textSource: "", centered: true, fontFamily: "",
                    buttonCommand: "ButtonHintCommand", backgroundColor: "",
                    roundedCorners: true, visible: "ButtonHintVisible",
                    pressedScale: true, pressedBackgroundColor: "",
                    pressedContentColor: colorIconsPressed, marginTop: 15, marginLeft: 2,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: false, imageRightSource: "", imageTopPosition: false, textSize: 3);

            buttonParameters = new MyXamarinFunctions.MyFlexButton(
                    imageSource: "parameters",  contentColor: colorIconsReleased,
                    textSource: "", centered: true, fontFamily: "",
                    buttonCommand: "ButtonParametersCommand", backgroundColor: "",
                    roundedCorners: true, visible: "",
                    pressedScale: true, pressedBackgroundColor: "",
                    pressedContentColor: colorIconsPressed, marginTop: 2, marginLeft: 2,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: false, textSize: 3);

            buttonPause = new MyXamarinFunctions.MyFlexButton(
                    imageSource: "pause",  contentColor: colorIconsReleased,
                    textSource: "", centered: true, fontFamily: "",
                    buttonCommand: "ButtonPauseCommand", backgroundColor: "",
                    roundedCorners: true, visible: "",
                    pressedScale: true, pressedBackgroundColor: "",
                    pressedContentColor: colorIconsPressed, marginTop: 2, marginLeft: 2,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: false, textSize: 3);

            // The top and low bars use the same ColorSource4 background and square corners.
            frameLowBar = new MyXamarinFunctions.MyFrame(backgroundColor: "ColorSource4", roundedCorners: false, visible: "");
            // The low bar's visibility is bound here directly to PanelLowBarVisible on the binding
            // context, even though its constructor received an empty visibility name. The top bar
            // gets no such binding.
            frameLowBar.SetBinding(IsVisibleProperty, new Binding(path: "PanelLowBarVisible", mode: BindingMode.Default));

            frameTopBar = new MyXamarinFunctions.MyFrame(backgroundColor: "ColorSource4", roundedCorners: false, visible: "");

            // Rows 0 and 1 are Auto, so they take the size of their content, and the numbers 0 and
            // 1 given for them are ignored. Rows 2 to 4 share the remaining height in 1:10:1 star
            // proportions. Row 0 stays empty, row 1 holds the tutorial strip and row 3 the
            // targets, so the targets get 10/12, about 83 %, of the height left after the tutorial
            // strip.
            gridBottomGame = new MyXamarinFunctions.MyGrid(backgroundColor: "", visible: "")
            {
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = new GridLength(0, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(10, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                }
            };

            // The thumb image has its visibility bound by name, and the ImageThumbAnimate message
            // moves it.
            imageThumb = new MyXamarinFunctions.MyImage(imageSource: "thumb_left", tintColor: "ColorSource5", visible: "ImageThumbVisible");

            textDifficultyGame = new MyXamarinFunctions.MyText(textSource: "TextDifficultySource", textColor: "ColorSource2", centered: true, fontFamily: "",
                backgroundColor: "", lineHeight: 1, visible: "", wrap: true, textSize: 4);

            // Both counters align to the end and the top of their cells. They therefore sit in the
            // upper trailing corner of the rectangle they share with buttonHint or buttonGoal.
            textRemainingHints = new MyXamarinFunctions.MyText(textSource: "TextRemainingHintsSource", textColor: "ColorSource5", centered: true, fontFamily: "",
                backgroundColor: "", lineHeight: 1, visible: "TextRemainingHintsVisible", wrap: false, textSize: 3)
            {
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Start
            };

            textRemainingTargets = new MyXamarinFunctions.MyText(textSource: "TextRemainingTargetsSource", textColor: "ColorSource5", centered: true, fontFamily: "",
                backgroundColor: "", lineHeight: 1, visible: "", wrap: false, textSize: 3)
            {
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Start
            };

            // The timer and the difficulty texts share the middle of the top bar, which lies
            // between the pause and parameters buttons.
            textTimer = new MyXamarinFunctions.MyText(textSource: "TextTimerSource", textColor: "ColorSource2", centered: true, fontFamily: "",
                backgroundColor: "", lineHeight: 1, visible: "", wrap: true, textSize: 2);

            // textTimerMalus is the only top-bar text that is not centered. Its range, 59 to 80,
            // lies inside the timer's range of 20 to 80, so it overlays the right part of the
            // timer line.
            textTimerMalus = new MyXamarinFunctions.MyText(textSource: "TextTimerMalusSource", textColor: "ColorSource5", centered: false, fontFamily: "",
                backgroundColor: "", lineHeight: 1, visible: "", wrap: true, textSize: 2);

            // The tutorial text lives in the middle column of panelTutorial. Messages slide it in
            // from the left and out to the right.
            textTutorial = new MyXamarinFunctions.MyText(textSource: "TextTutorialSource", textColor: "ColorSource1", centered: true, fontFamily: "",
                backgroundColor: "", lineHeight: 1, visible: "", wrap: true, textSize: 3);

            panelBoard = new BoardView();

            panelTargets = new TargetsView()
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // Star columns of 4, 92 and 4 leave a 4 % margin on each side of the tutorial text in
            // the middle column. The grid sits in an Auto row of gridBottomGame, so its height
            // comes from the HeightRequest that OnPageSizeChanged sets to 10 % of the page height.
            panelTutorial = new MyXamarinFunctions.MyGrid(backgroundColor: "", visible: "")
            {
                ColumnDefinitions = new ColumnDefinitionCollection {
                        new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(92, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) }
                },
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            // Visibility follows PanelTutorialVisible on the binding context, set directly on the
            // grid rather than through a constructor string.
            panelTutorial.SetBinding(IsVisibleProperty, new Binding(path: "PanelTutorialVisible", mode: BindingMode.Default));
            // The background is bound to the context property named ColorSource5. This shows that
            // color strings such as ColorSource5 are property names on the binding context.
            panelTutorial.SetBinding(Grid.BackgroundColorProperty, "ColorSource5");
            // Grid.Children.Add(view, column, row) puts the text in column 1, row 0. The
            // four-index overload used elsewhere takes left, right, top and bottom, with right and
            // bottom exclusive, so (0, 1, 3, 4) means column 0, row 3.
            panelTutorial.Children.Add(textTutorial, 1, 0);

            // With AbsoluteLayoutFlags.All, the layout reads all four values of the bounds
            // rectangle as proportions of its own size. Each rectangle here is built from two
            // percentage ranges and a trailing 100. The top bar gets the full width and the range
            // 89 to 100.
            contentPage.Children.Add(frameTopBar, MyXamarinFunctions.Tools.ConvertRectanglePercentage(0, 100, 89, 100, 100), AbsoluteLayoutFlags.All);
            // Pause and parameters take the two ends of the top bar, 1 to 19 and 81 to 99. The
            // difficulty and timer texts fill 20 to 80 between them, in the ranges 93 to 99 and 90
            // to 93.
            contentPage.Children.Add(buttonPause, MyXamarinFunctions.Tools.ConvertRectanglePercentage(1, 19, 92, 97, 100), AbsoluteLayoutFlags.All);
            contentPage.Children.Add(buttonParameters, MyXamarinFunctions.Tools.ConvertRectanglePercentage(81, 99, 92, 97, 100), AbsoluteLayoutFlags.All);
            contentPage.Children.Add(textDifficultyGame, MyXamarinFunctions.Tools.ConvertRectanglePercentage(20, 80, 93, 99, 100), AbsoluteLayoutFlags.All);
            contentPage.Children.Add(textTimer, MyXamarinFunctions.Tools.ConvertRectanglePercentage(20, 80, 90, 93, 100), AbsoluteLayoutFlags.All);
            contentPage.Children.Add(textTimerMalus, MyXamarinFunctions.Tools.ConvertRectanglePercentage(59, 80, 90, 93, 100), AbsoluteLayoutFlags.All);
            // The board spans 2 to 98 across and 34 to 87 on the other axis. It starts after the
            // low bar's range ends at 32, so the two do not overlap.
            contentPage.Children.Add(panelBoard, MyXamarinFunctions.Tools.ConvertRectanglePercentage(2, 98, 34, 87, 100), AbsoluteLayoutFlags.All);
            // The bottom grid's range, 0 to 22, ends exactly where beginLowBar starts the low bar.
            contentPage.Children.Add(gridBottomGame, MyXamarinFunctions.Tools.ConvertRectanglePercentage(0, 100, 0, 22, 100), AbsoluteLayoutFlags.All);
            
            // The constants give the low bar its range: 22 + 10 makes endLowBar 32. barMargin is
            // added at one end and subtracted at the other for every low-bar item. With 0 the
            // items fill the bar exactly; a value of 1 would shrink them to 23 to 31.
            const double heightLowBar = 10;
            const double beginLowBar = 22;
            var endLowBar = beginLowBar + heightLowBar;
            const double barMargin = 0;
            contentPage.Children.Add(frameLowBar, MyXamarinFunctions.Tools.ConvertRectanglePercentage(0, 100, beginLowBar, endLowBar, 100), AbsoluteLayoutFlags.All);
            // Low-bar slots are 20 wide with 4 between them: 4 to 24, 28 to 48, 52 to 72 and 76 to
            // 96.
            contentPage.Children.Add(buttonCancel, MyXamarinFunctions.Tools.ConvertRectanglePercentage(4, 24, beginLowBar + barMargin, endLowBar - barMargin, 100), AbsoluteLayoutFlags.All);
            contentPage.Children.Add(buttonRedo, MyXamarinFunctions.Tools.ConvertRectanglePercentage(28, 48, beginLowBar + barMargin, endLowBar - barMargin, 100), AbsoluteLayoutFlags.All);
            // Each counter is added just before the button that shares its rectangle. Later
            // children of an absolute layout draw on top, so the button covers the counter
            // wherever they overlap.
            contentPage.Children.Add(textRemainingTargets, MyXamarinFunctions.Tools.ConvertRectanglePercentage(52, 72, beginLowBar + barMargin, endLowBar - barMargin, 100), AbsoluteLayoutFlags.All);
            contentPage.Children.Add(buttonGoal, MyXamarinFunctions.Tools.ConvertRectanglePercentage(52, 72, beginLowBar + barMargin, endLowBar - barMargin, 100), AbsoluteLayoutFlags.All);
            contentPage.Children.Add(textRemainingHints, MyXamarinFunctions.Tools.ConvertRectanglePercentage(76, 96, beginLowBar + barMargin, endLowBar - barMargin, 100), AbsoluteLayoutFlags.All);
            contentPage.Children.Add(buttonHint, MyXamarinFunctions.Tools.ConvertRectanglePercentage(76, 96, beginLowBar + barMargin, endLowBar - barMargin, 100), AbsoluteLayoutFlags.All);
            // The tutorial strip and the targets fill rows of the bottom grid rather than the root
            // layout.
            gridBottomGame.Children.Add(panelTutorial, 0 , 1, 1, 2);
            gridBottomGame.Children.Add(panelTargets, 0, 1, 3, 4);
            // The thumb's range, 22 to 38 across and 63 to 83, overlaps the board. Being added
            // after the board, the thumb draws above it.
            contentPage.Children.Add(imageThumb, MyXamarinFunctions.Tools.ConvertRectanglePercentage(22, 38, 63, 83, 100), AbsoluteLayoutFlags.All);
        }

        //-------------------------------------------------------------------------------
        //    Levels
        //-------------------------------------------------------------------------------

        private MyXamarinFunctions.MyDialog panelLevels;
        private MyXamarinFunctions.MyFlexButton buttonBackLevels;
        private MyXamarinFunctions.MyFlexButton buttonDifficulty1;
        private MyXamarinFunctions.MyFlexButton buttonDifficulty2;
        private MyXamarinFunctions.MyFlexButton buttonDifficulty3;
        private MyXamarinFunctions.MyFlexButton buttonDifficulty4;
        private MyXamarinFunctions.MyFlexButton buttonDifficulty5;
        private MyXamarinFunctions.MyFlexButton buttonDifficulty6;
        private MyXamarinFunctions.MyFrame frameLevelsStatistics;
        private MyXamarinFunctions.MyGrid contentLevels;
        private MyXamarinFunctions.MyText textLevelsAchievement;
        private MyXamarinFunctions.MyText textLevelsAverage;
        private MyXamarinFunctions.MyText textLevelsBest;
        private CollectionView collectionLevels;

        /// <summary>
        /// Builds the full-screen levels dialog: statistics along the top, a scrolling list of
        /// levels in the middle and six difficulty buttons below. It also binds the page's own
        /// ButtonLevelCommand, which the list's selection handler calls, so that binding exists
        /// once this method has run.
        /// </summary>
        private void InitPanelLevels()
        {
            // Levels is the only dialog built with roundCorners false. Like the pause dialog, it
            // uses contentHeight 88 and contentWidth 100.
            panelLevels = new MyXamarinFunctions.MyDialog(titleBarColor: "ColorSource3", backgroundColor: "ColorSource1",
                textTitleSource: "TextLevelsSource", textColor: "ColorSource1", titleHeight: 12, contentHeight: 88, contentWidth: 100,
                visible: "PanelLevelsVisible", roundCorners: false, textSize: 4);

            // The back buttons of the levels and rate dialogs both use ButtonBackCommand. The
            // parameters and shop back buttons use their own command names.
            buttonBackLevels = new MyXamarinFunctions.MyFlexButton(
                imageSource: "back",  contentColor: "ColorSource1",
                textSource: "", centered: true, fontFamily: "",
                buttonCommand: "ButtonBackCommand", backgroundColor: "",
                roundedCorners: true, visible: "",
                pressedScale: true, pressedBackgroundColor: "",
                pressedContentColor: "ColorSource5", marginTop: 2, marginLeft: 25,
                imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: false, textSize: 3);

            // Dialog children are placed by cell indices of the dialog's own grid. Column 2, row 1
            // is also the cell of the back buttons in the rate and shop dialogs.
            panelLevels.Children.Add(buttonBackLevels, 2, 3, 1, 2);

            // The six buttons, labelled 4x4 to 9x9, differ only in text, command name and
            // background color name, numbered 1 to 6. The pause panel's new-board buttons use the
            // same six command names.
            buttonDifficulty1 = new MyXamarinFunctions.MyFlexButton(
                    imageSource: "",  contentColor: "ColorSource1",
                    textSource: "4x4", centered: true, fontFamily: "",
                    buttonCommand: "ButtonDifficulty1Command", backgroundColor: "ColorButtonDifficulty1Source",
                    roundedCorners: false, visible: "",
                    pressedScale: true, pressedBackgroundColor: "ColorSource5",
                    pressedContentColor: "", marginTop: 2, marginLeft: 2,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: false, textSize: 3);

            buttonDifficulty2 = new MyXamarinFunctions.MyFlexButton(
                    imageSource: "",  contentColor: "ColorSource1",
                    textSource: "5x5", centered: true, fontFamily: "",
                    buttonCommand: "ButtonDifficulty2Command", backgroundColor: "ColorButtonDifficulty2Source",
                    roundedCorners: false, visible: "",
                    pressedScale: true, pressedBackgroundColor: "ColorSource5",
                    pressedContentColor: "", marginTop: 2, marginLeft: 2,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: false, textSize: 3);

            buttonDifficulty3 = new MyXamarinFunctions.MyFlexButton(
                    imageSource: "",  contentColor: "ColorSource1",
                    textSource: "6x6", centered: true, fontFamily: "",
                    buttonCommand: "ButtonDifficulty3Command", backgroundColor: "ColorButtonDifficulty3Source",
                    roundedCorners: false, visible: "",
                    pressedScale: true, pressedBackgroundColor: "ColorSource5",
                    pressedContentColor: "", marginTop: 2, marginLeft: 2,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: false, textSize: 3);

            buttonDifficulty4 = new MyXamarinFunctions.MyFlexButton(
                    imageSource: "",  contentColor: "ColorSource1",
                    textSource: "7x7", centered: true, fontFamily: "",
                    buttonCommand: "ButtonDifficulty4Command", backgroundColor: "ColorButtonDifficulty4Source",
                    roundedCorners: false, visible: "",
                    pressedScale: true, pressedBackgroundColor: "ColorSource5",
                    pressedContentColor: "", marginTop: 2, marginLeft: 2,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: false, textSize: 3);

            buttonDifficulty5 = new MyXamarinFunctions.MyFlexButton(
                    imageSource: "",  contentColor: "ColorSource1",
                    textSource: "8x8", centered: true, fontFamily: "",
                    buttonCommand: "ButtonDifficulty5Command", backgroundColor: "ColorButtonDifficulty5Source",
                    roundedCorners: false, visible: "",
                    pressedScale: true, pressedBackgroundColor: "ColorSource5",
                    pressedContentColor: "", marginTop: 2, marginLeft: 2,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: false, textSize: 3);

            buttonDifficulty6 = new MyXamarinFunctions.MyFlexButton(
                    imageSource: "",  contentColor: "ColorSource1",
                    textSource: "9x9", centered: true, fontFamily: "",
                    buttonCommand: "ButtonDifficulty6Command", backgroundColor: "ColorButtonDifficulty6Source",
                    roundedCorners: false, visible: "",
                    pressedScale: true, pressedBackgroundColor: "ColorSource5",
                    pressedContentColor: "", marginTop: 2, marginLeft: 2,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: false, textSize: 3);
            
            // The statistics frame and texts use the same names as the won panel's statistics,
            // TextAchievementSource, TextAverageSource and TextBestSource.
            frameLevelsStatistics = new MyXamarinFunctions.MyFrame(backgroundColor: "ColorSource3", roundedCorners: false, visible: "");

            textLevelsAchievement = new MyXamarinFunctions.MyText(textSource: "TextAchievementSource", textColor: "ColorSource1", centered: true, fontFamily: "",
                backgroundColor: "", lineHeight: 1, visible: "", wrap: true, textSize: 2);

            textLevelsAverage = new MyXamarinFunctions.MyText(textSource: "TextAverageSource", textColor: "ColorSource1", centered: true, fontFamily: "",
                backgroundColor: "", lineHeight: 1, visible: "", wrap: true, textSize: 2);

            textLevelsBest = new MyXamarinFunctions.MyText(textSource: "TextBestSource", textColor: "ColorSource1", centered: true, fontFamily: "",
                backgroundColor: "", lineHeight: 1, visible: "", wrap: true, textSize: 2);

            // Single selection feeds OnCollectionViewSelectionChanged. MeasureFirstItem measures
            // only the first row and gives every row that size, which fits the fixed HeightRequest
            // of 70 that each template row sets.
            collectionLevels = new CollectionView
            {
                SelectionMode = SelectionMode.Single,
                ItemSizingStrategy = ItemSizingStrategy.MeasureFirstItem
            };
            collectionLevels.SelectionChanged += OnCollectionViewSelectionChanged;
            // ItemsSource follows LevelsData on the binding context in one direction only. The
            // list therefore refreshes when the context reports a change of that property.
            collectionLevels.SetBinding(ItemsView.ItemsSourceProperty, path: "LevelsData", mode: BindingMode.OneWay);
            // Binds the page's ButtonLevelCommand to the context's ButtonLevelCommand.
            // BindingMode.Default resolves to the property's OneWay default.
            SetBinding(ButtonLevelCommandProperty, new Binding("ButtonLevelCommand", BindingMode.Default));
            
            // The template runs once for each row the list creates. The grid it returns gets that
            // row's LevelData item as its binding context, so names such as NumberSource,
            // RecordTimeSource, ReplayVisible and Star1Visible refer to the item, not to the
            // page's context.
            collectionLevels.ItemTemplate = new DataTemplate(() =>
            {
                // The fifteen star columns add up to 100. The odd columns 1 to 13 hold content and
                // the even ones are 1-star gaps. Widths are 7 for the level image, 30 for the
                // number, 31 for the record time, and 6 each for the replay icon and the three
                // stars.
                var gridLevels = new MyXamarinFunctions.MyGrid(backgroundColor: "", visible: "")
                {
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(31, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                    }
                };

                // Every element of a row takes its tint or text color from the item's
                // ColorContentSource.
                var imageLevel = new MyXamarinFunctions.MyImage(imageSource: "ImageSource", tintColor: "ColorContentSource", visible: "");
                var textLevelNumber = new MyXamarinFunctions.MyText(textSource: "NumberSource", textColor: "ColorContentSource", centered: true, fontFamily: "",
                    backgroundColor: "", lineHeight: 1, visible: "", wrap: false, textSize: 3);
                var textLevelTime = new MyXamarinFunctions.MyText(textSource: "RecordTimeSource", textColor: "ColorContentSource", centered: true, fontFamily: "",
                    backgroundColor: "", lineHeight: 1, visible: "", wrap: true, textSize: 3);
                var imageReplayLevel = new MyXamarinFunctions.MyImage(imageSource: "restart", tintColor: "ColorContentSource", visible: "ReplayVisible");
                // The three stars share the image name star_gold and differ only in their
                // visibility names, Star1Visible to Star3Visible.
                var imageStar1Level = new MyXamarinFunctions.MyImage(imageSource: "star_gold", tintColor: "ColorContentSource", visible: "Star1Visible");
                var imageStar2Level = new MyXamarinFunctions.MyImage(imageSource: "star_gold", tintColor: "ColorContentSource", visible: "Star2Visible");
                var imageStar3Level = new MyXamarinFunctions.MyImage(imageSource: "star_gold", tintColor: "ColorContentSource", visible: "Star3Visible");

                // Content fills the odd columns 1, 3, 5 and so on up to 13 of row 0, the grid's
                // only row.
                gridLevels.Children.Add(imageLevel, 1, 2, 0, 1);
                gridLevels.Children.Add(textLevelNumber, 3, 4, 0, 1);
                gridLevels.Children.Add(textLevelTime, 5, 6, 0, 1);
                gridLevels.Children.Add(imageReplayLevel, 7, 8, 0, 1);
                gridLevels.Children.Add(imageStar1Level, 9, 10, 0, 1);
                gridLevels.Children.Add(imageStar2Level, 11, 12, 0, 1);
                gridLevels.Children.Add(imageStar3Level, 13, 14, 0, 1);

                // Each row is 70 device-independent units high.
                gridLevels.HeightRequest = 70;

                // Each row's own visibility follows LevelDataVisible on its item.
                gridLevels.SetBinding(IsVisibleProperty, path: "LevelDataVisible", mode: BindingMode.Default);

                return gridLevels;
            });
            
            // Eleven columns alternate six 100-star columns with 1-star gaps, 605 stars in all, so
            // each difficulty button gets 100/605, about 16.5 %, of the width. Rows of 8, 85 and
            // 15 stars (108 in all) give the statistics about 7 %, the list about 79 % and the
            // buttons about 14 % of the height.
            contentLevels = new MyXamarinFunctions.MyGrid(backgroundColor: "", visible: "")
            {
                ColumnDefinitions = new ColumnDefinitionCollection {
                        new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) },
                },
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = new GridLength(8, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(85, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(15, GridUnitType.Star) }
                }
            };

            // The statistics frame spans all eleven columns of row 0 and is added before the three
            // texts, so it draws beneath them. The texts take columns 0 to 2, 3 to 7 and 8 to 10.
            contentLevels.Children.Add(frameLevelsStatistics, 0, 11, 0, 1);
            contentLevels.Children.Add(textLevelsAchievement, 0, 3, 0, 1);
            contentLevels.Children.Add(textLevelsBest, 3, 8, 0, 1);
            contentLevels.Children.Add(textLevelsAverage, 8, 11, 0, 1);
            // The difficulty buttons sit in the even columns 0 to 10 of row 2, one per 100-star
            // column.
            contentLevels.Children.Add(buttonDifficulty1, 0, 1, 2, 3);
            contentLevels.Children.Add(buttonDifficulty2, 2, 3, 2, 3);
            contentLevels.Children.Add(buttonDifficulty3, 4, 5, 2, 3);
            contentLevels.Children.Add(buttonDifficulty4, 6, 7, 2, 3);
            contentLevels.Children.Add(buttonDifficulty5, 8, 9, 2, 3);
            contentLevels.Children.Add(buttonDifficulty6, 10, 11, 2, 3);
            // The list spans every column of the middle row.
            contentLevels.Children.Add(collectionLevels, 0, 11, 1, 2);

            // Content goes into columns 1 to 5 of the dialog's row 2. The pause, rate, shop and
            // won dialogs use columns 2 to 4.
            panelLevels.Children.Add(contentLevels, 1, 6, 2, 3);

            // Like every full-screen panel, the dialog gets the range 0 to 100 on both axes.
            contentPage.Children.Add(panelLevels, MyXamarinFunctions.Tools.ConvertRectanglePercentage(0, 100, 0, 100, 100), AbsoluteLayoutFlags.All);
        }

        //-------------------------------------------------------------------------------
        //    Parameters
        //-------------------------------------------------------------------------------

        private MyXamarinFunctions.MyGrid panelParameters;
        private MyXamarinFunctions.MyFlexButton buttonBackParameters;
        private MyXamarinFunctions.MyFlexButton buttonRateParameters;
        private MyXamarinFunctions.MyFlexButton buttonRestorePurchase;
        private MyXamarinFunctions.MyFlexButton buttonShopParameters;
        private MyXamarinFunctions.MyFlexButton buttonTheme;
        private MyXamarinFunctions.MyFlexButton buttonSound;
        private MyXamarinFunctions.MyFlexButton buttonVibrations;
        private MyXamarinFunctions.MyFlexButton buttonSleepingMode;
        private MyXamarinFunctions.MyFlexButton buttonNotifications;
        private MyXamarinFunctions.MyFlexButton buttonTutorial;
        private MyXamarinFunctions.MyFlexButton buttonSumba;
        private MyXamarinFunctions.MyText textParametersTitle;

        /// <summary>
        /// Builds the parameters screen as a plain grid rather than a dialog: a title row with a
        /// back button, then ten full-width setting buttons. Most labels here are computed from
        /// Lang.Get when the method runs, whereas the game panel passes names ending in Source.
        /// </summary>
        private void InitPanelParameters()
        {
            // ToUpper uses the current culture, so the title's casing follows the device culture's
            // rules.
            textParametersTitle = new MyXamarinFunctions.MyText(textSource: MyXamarinFunctions.Lang.Get.Parameters.ToUpper(), textColor: "ColorSource1", centered: true, fontFamily: "",
                backgroundColor: "ColorSource3", lineHeight: 1, visible: "", wrap: true, textSize: 4);

            buttonBackParameters = new MyXamarinFunctions.MyFlexButton(
                    imageSource: "back",  contentColor: "ColorSource1",
                    textSource: "", centered: true, fontFamily: "",
                    buttonCommand: "ButtonBackParametersCommand", backgroundColor: "",
                    roundedCorners: true, visible: "",
                    pressedScale: true, pressedBackgroundColor: "",
                    pressedContentColor: "ColorSource5", marginTop: 2, marginLeft: 2,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: false, textSize: 3);

            // The ten setting buttons share one style: ColorSource4 content on a ColorSource1
            // background, left-aligned, square corners, no press scaling, ColorSource2 when
            // pressed, and marginTop 20.
            buttonShopParameters = new MyXamarinFunctions.MyFlexButton
            (
                imageSource: "shop",  contentColor: "ColorSource4",
                textSource: MyXamarinFunctions.Lang.Get.Premium,
                centered: false, fontFamily: "",
                buttonCommand: "ButtonShopParametersCommand", backgroundColor: "ColorSource1",
                roundedCorners: false, visible: "",
                pressedScale: false, pressedBackgroundColor: "ColorSource2",
                pressedContentColor: "", marginTop: 20, marginLeft: 0,
                imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: false,
                textSize: 3
            );
            
            buttonRestorePurchase = new MyXamarinFunctions.MyFlexButton(
                    imageSource: "restart",  contentColor: "ColorSource4",
                    textSource: MyXamarinFunctions.Lang.Get.RestorePurchase, centered: false, fontFamily: "",
                    buttonCommand: "ButtonRestorePurchaseCommand", backgroundColor: "ColorSource1",
                    roundedCorners: false, visible: "",
                    pressedScale: false, pressedBackgroundColor: "ColorSource2",
                    pressedContentColor: "", marginTop: 20, marginLeft: 0,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: false, textSize: 3);

            buttonRateParameters = new MyXamarinFunctions.MyFlexButton(
                    imageSource: "rate",  contentColor: "ColorSource4",
                    textSource: MyXamarinFunctions.Lang.Get.Rate, centered: false, fontFamily: "",
                    buttonCommand: "ButtonRateParametersCommand", backgroundColor: "ColorSource1",
                    roundedCorners: false, visible: "",
                    pressedScale: false, pressedBackgroundColor: "ColorSource2",
                    pressedContentColor: "", marginTop: 20, marginLeft: 0,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: false, textSize: 3);
            
            buttonTheme = new MyXamarinFunctions.MyFlexButton(
                    imageSource: "theme",  contentColor: "ColorSource4",
                    textSource: MyXamarinFunctions.Lang.Get.Theme, centered: false, fontFamily: "",
                    buttonCommand: "ButtonThemeCommand", backgroundColor: "ColorSource1",
                    roundedCorners: false, visible: "",
                    pressedScale: false, pressedBackgroundColor: "ColorSource2",
                    pressedContentColor: "", marginTop: 20, marginLeft: 0,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: false, textSize: 3);

            // Sound, vibration, sleeping mode and notifications are the only buttons in the class
            // given an imageRightSource name. buttonSound also has soundButton false, unlike the
            // other setting buttons.
            buttonSound = new MyXamarinFunctions.MyFlexButton(
                imageSource: "sound",
                contentColor: "ColorSource4",
                textSource: MyXamarinFunctions.Lang.Get.Sound,
                centered: false,
                fontFamily: "",
                buttonCommand: "ButtonSoundCommand",
                backgroundColor: "ColorSource1",
                roundedCorners: false,
                visible: "",
                pressedScale: false, pressedBackgroundColor: "ColorSource2",
                pressedContentColor: "",
                marginTop: 20, marginLeft: 0,
                imageWidth: 15,
                imageHeight: 66, imageTextSpace: 5,
                colorImage: true, soundButton: false, imageRightSource: "ImageSwitchSoundSource",
                imageTopPosition: false,
                textSize: 3
            );

            buttonVibrations = new MyXamarinFunctions.MyFlexButton(
                imageSource: "vibration",
                contentColor: "ColorSource4",
                textSource: MyXamarinFunctions.Lang.Get.Vibration,
                centered: false,
                fontFamily: "",
                buttonCommand: "ButtonVibrationsCommand",
                backgroundColor: "ColorSource1",
                roundedCorners: false,
                visible: "",
                pressedScale: false, pressedBackgroundColor: "ColorSource2",
                pressedContentColor: "",
                marginTop: 20, marginLeft: 0,
                imageWidth: 15,
                imageHeight: 66, imageTextSpace: 5,
                colorImage: true, soundButton: true, imageRightSource: "ImageSwitchVibrationsSource",
                imageTopPosition: false,
                textSize: 3
            );
            
            buttonSleepingMode = new MyXamarinFunctions.MyFlexButton(
                    imageSource: "sleeping_mode",  contentColor: "ColorSource4",
                    textSource: MyXamarinFunctions.Lang.Get.SleepingMode, centered: false, fontFamily: "",
                    buttonCommand: "ButtonSleepingModeCommand", backgroundColor: "ColorSource1",
                    roundedCorners: false, visible: "",
                    pressedScale: false, pressedBackgroundColor: "ColorSource2",
                    pressedContentColor: "", marginTop: 20, marginLeft: 0,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "ImageSwitchSleepingModeSource", imageTopPosition: false, textSize: 3);
            
            buttonNotifications = new MyXamarinFunctions.MyFlexButton(
                    imageSource: "notifications",  contentColor: "ColorSource4",
                    textSource: MyXamarinFunctions.Lang.Get.Notifications, centered: false, fontFamily: "",
                    buttonCommand: "ButtonNotificationsCommand", backgroundColor: "ColorSource1",
                    roundedCorners: false, visible: "",
                    pressedScale: false, pressedBackgroundColor: "ColorSource2",
                    pressedContentColor: "", marginTop: 20, marginLeft: 0,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "ImageSwitchNotificationsSource", imageTopPosition: false, textSize: 3);
            
            buttonTutorial = new MyXamarinFunctions.MyFlexButton(
                    imageSource: "tutorial",  contentColor: "ColorSource4",
                    textSource: MyXamarinFunctions.Lang.Get.Tutorial, centered: false, fontFamily: "",
                    buttonCommand: "ButtonTutorialCommand", backgroundColor: "ColorSource1",
                    roundedCorners: false, visible: "",
                    pressedScale: false, pressedBackgroundColor: "ColorSource2",
                    pressedContentColor: "", marginTop: 20, marginLeft: 0,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: false, textSize: 3);

            // buttonSumba is the only button in the class built with colorImage false.
            buttonSumba = new MyXamarinFunctions.MyFlexButton(
                    imageSource: "sumba",  contentColor: "ColorSource4",
                    textSource: MyXamarinFunctions.Lang.Get.Sumba, centered: false, fontFamily: "",
                    buttonCommand: "ButtonSumbaCommand", backgroundColor: "ColorSource1",
                    roundedCorners: false, visible: "",
                    pressedScale: false, pressedBackgroundColor: "ColorSource2",
                    pressedContentColor: "", marginTop: 20, marginLeft: 0,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: false, soundButton: true, imageRightSource: "", imageTopPosition: false, textSize: 3);
            
            // The column stars add up to 100. The rows are a 140-star title row, then ten 83-star
            // button rows separated by 3-star gaps, 997 stars in all.
            panelParameters = new MyXamarinFunctions.MyGrid(backgroundColor: "ColorSource3", visible: "PanelParametersVisible")
            {
                ColumnDefinitions = new ColumnDefinitionCollection {
                    new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(9, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(65, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(16, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) }
                },
                RowDefinitions = new RowDefinitionCollection
                {
                        new RowDefinition { Height = new GridLength(140, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(83, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(3, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(83, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(3, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(83, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(3, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(83, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(3, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(83, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(3, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(83, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(3, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(83, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(3, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(83, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(3, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(83, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(3, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(83, GridUnitType.Star) }
                }
            };

            // Following the constructor's call order, the panel sits above the game views and
            // below the pause, won, levels, rate, shop and popup panels.
            contentPage.Children.Add(panelParameters, MyXamarinFunctions.Tools.ConvertRectanglePercentage(0, 100, 0, 100, 100), AbsoluteLayoutFlags.All);
            // Out of 997 stars, the title row takes 140, about 14 % of the panel height, and each
            // setting row takes 83, about 8.3 %.
            panelParameters.Children.Add(textParametersTitle, 0, 5, 0, 1);
            // The back button shares row 0 with the title, which spans all five columns. Added
            // second, it draws above the title, in column 1, which is 9 % of the width.
            panelParameters.Children.Add(buttonBackParameters, 1, 2, 0, 1);
            // The buttons take the odd rows 1 to 19 and span the full width.
            panelParameters.Children.Add(buttonShopParameters, 0, 5, 1, 2);
            panelParameters.Children.Add(buttonRestorePurchase, 0, 5, 3, 4);
            panelParameters.Children.Add(buttonRateParameters, 0, 5, 5, 6);
            panelParameters.Children.Add(buttonTheme, 0, 5, 7, 8);
            panelParameters.Children.Add(buttonSound, 0, 5, 9, 10);
            panelParameters.Children.Add(buttonVibrations, 0, 5, 11, 12);
            panelParameters.Children.Add(buttonSleepingMode, 0, 5, 13, 14);
            panelParameters.Children.Add(buttonNotifications, 0, 5, 15, 16);
            panelParameters.Children.Add(buttonTutorial, 0, 5, 17, 18);
            panelParameters.Children.Add(buttonSumba, 0, 5, 19, 20);
        }


        //-------------------------------------------------------------------------------
        //    Pause
        //-------------------------------------------------------------------------------

        private MyXamarinFunctions.MyDialog panelPause;
        private MyXamarinFunctions.MyFlexButton buttonRestart;
        private MyXamarinFunctions.MyFlexButton buttonResume;
        private MyXamarinFunctions.MyFlexButton buttonNew1;
        private MyXamarinFunctions.MyFlexButton buttonNew2;
        private MyXamarinFunctions.MyFlexButton buttonNew3;
        private MyXamarinFunctions.MyFlexButton buttonNew4;
        private MyXamarinFunctions.MyFlexButton buttonNew5;
        private MyXamarinFunctions.MyFlexButton buttonNew6;
        private MyXamarinFunctions.MyText textCurrentBoard;
        private MyXamarinFunctions.MyText textNewBoard;
        private MyXamarinFunctions.MyGrid contentPause;

        /// <summary>
        /// Builds the pause dialog. A current-board section holds resume and retry, then a
        /// new-board section holds six size buttons in two columns.
        /// </summary>
        private void InitPanelPause()
        {
            // Only the pause and won dialogs use title textSize 5. The pause title is a literal
            // string rather than a Lang.Get value.
            panelPause = new MyXamarinFunctions.MyDialog(titleBarColor: "ColorSource3", backgroundColor: "ColorSource1",
                textTitleSource: "NORTAREN", textColor: "ColorSource5", titleHeight: 12, contentHeight: 88, contentWidth: 100,
                visible: "PanelPauseVisible", roundCorners: true, textSize: 5);
            
            // The new-board buttons reuse the ButtonDifficulty1Command to ButtonDifficulty6Command
            // names of the levels panel. They take a fixed ColorSource4 background instead of the
            // per-difficulty color names, and marginTop and marginLeft 10.
            buttonNew1 = new MyXamarinFunctions.MyFlexButton(imageSource: "", contentColor: "ColorSource1",
                    textSource: "4x4", centered: true, fontFamily: "",
                    buttonCommand: "ButtonDifficulty1Command", backgroundColor: "ColorSource4",
                    roundedCorners: true, visible: "",
                    pressedScale: true, pressedBackgroundColor: "ColorSource5",
                    pressedContentColor: "", marginTop: 10, marginLeft: 10,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: false, textSize: 3);

            buttonNew2 = new MyXamarinFunctions.MyFlexButton(imageSource: "", contentColor: "ColorSource1",
                    textSource: "5x5", centered: true, fontFamily: "",
                    buttonCommand: "ButtonDifficulty2Command", backgroundColor: "ColorSource4",
                    roundedCorners: true, visible: "",
                    pressedScale: true, pressedBackgroundColor: "ColorSource5",
                    pressedContentColor: "", marginTop: 10, marginLeft: 10,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: false, textSize: 3);

            buttonNew3 = new MyXamarinFunctions.MyFlexButton(imageSource: "", contentColor: "ColorSource1",
                    textSource: "6x6", centered: true, fontFamily: "",
                    buttonCommand: "ButtonDifficulty3Command", backgroundColor: "ColorSource4",
                    roundedCorners: true, visible: "",
                    pressedScale: true, pressedBackgroundColor: "ColorSource5",
                    pressedContentColor: "", marginTop: 10, marginLeft: 10,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: false, textSize: 3);

            buttonNew4 = new MyXamarinFunctions.MyFlexButton(imageSource: "", contentColor: "ColorSource1",
                    textSource: "7x7", centered: true, fontFamily: "",
                    buttonCommand: "ButtonDifficulty4Command", backgroundColor: "ColorSource4",
                    roundedCorners: true, visible: "",
                    pressedScale: true, pressedBackgroundColor: "ColorSource5",
                    pressedContentColor: "", marginTop: 10, marginLeft: 10,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: false, textSize: 3);

            buttonNew5 = new MyXamarinFunctions.MyFlexButton(imageSource: "", contentColor: "ColorSource1",
                    textSource: "8x8", centered: true, fontFamily: "",
                    buttonCommand: "ButtonDifficulty5Command", backgroundColor: "ColorSource4",
                    roundedCorners: true, visible: "",
                    pressedScale: true, pressedBackgroundColor: "ColorSource5",
                    pressedContentColor: "", marginTop: 10, marginLeft: 10,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: false, textSize: 3);

            buttonNew6 = new MyXamarinFunctions.MyFlexButton(imageSource: "", contentColor: "ColorSource1",
                    textSource: "9x9", centered: true, fontFamily: "",
                    buttonCommand: "ButtonDifficulty6Command", backgroundColor: "ColorSource4",
                    roundedCorners: true, visible: "",
                    pressedScale: true, pressedBackgroundColor: "ColorSource5",
                    pressedContentColor: "", marginTop: 10, marginLeft: 10,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: false, textSize: 3);

            // Resume and retry have the same style as the new-board buttons but add an icon and a
            // localized label.
            buttonResume = new MyXamarinFunctions.MyFlexButton(imageSource: "play", contentColor: "ColorSource1",
                    textSource: MyXamarinFunctions.Lang.Get.Resume, centered: true, fontFamily: "",
                    buttonCommand: "ButtonResumeCommand", backgroundColor: "ColorSource4",
                    roundedCorners: true, visible: "",
                    pressedScale: true, pressedBackgroundColor: "ColorSource5",
                    pressedContentColor: "", marginTop: 10, marginLeft: 10,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: false, textSize: 3);

            buttonRestart = new MyXamarinFunctions.MyFlexButton(imageSource: "restart", contentColor: "ColorSource1",
                    textSource: MyXamarinFunctions.Lang.Get.Retry, centered: true, fontFamily: "",
                    buttonCommand: "ButtonRestartCommand", backgroundColor: "ColorSource4",
                    roundedCorners: true, visible: "",
                    pressedScale: true, pressedBackgroundColor: "ColorSource5",
                    pressedContentColor: "", marginTop: 10, marginLeft: 10,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: false, textSize: 3);

            textCurrentBoard = new MyXamarinFunctions.MyText(textSource: MyXamarinFunctions.Lang.Get.CurrentBoard.ToUpper(), textColor: "ColorSource3", centered: true, fontFamily: "",
                backgroundColor: "", lineHeight: 1, visible: "", wrap: true, textSize: 3);

            textNewBoard = new MyXamarinFunctions.MyText(textSource: MyXamarinFunctions.Lang.Get.NewBoard.ToUpper(), textColor: "ColorSource3", centered: true, fontFamily: "",
                backgroundColor: "", lineHeight: 1, visible: "", wrap: true, textSize: 3);
            
            // Columns of 5, 40, 10, 40 and 5 add up to 100: two 40 % button columns with a 10 %
            // gap. The fifteen rows also add up to 100: 4 % margins at top and bottom, 2 % gaps,
            // 10 % for each heading and 12 % for each button row.
            contentPause = new MyXamarinFunctions.MyGrid(backgroundColor: "", visible: "")
            {
                ColumnDefinitions = new ColumnDefinitionCollection {
                        new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) },
                },
                RowDefinitions = new RowDefinitionCollection
                {
                        new RowDefinition { Height = new GridLength(4, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(10, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(2, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(12, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(2, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(12, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(2, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(10, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(2, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(12, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(2, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(12, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(2, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(12, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(4, GridUnitType.Star) }
                    }
            };
            
            // Headings, resume and retry span columns 1 to 3. The new-board buttons pair up in
            // columns 1 and 3 of rows 9, 11 and 13, so 4x4 sits beside 5x5, 6x6 beside 7x7 and 8x8
            // beside 9x9.
            contentPause.Children.Add(textCurrentBoard, 1, 4, 1, 2);
            contentPause.Children.Add(buttonResume, 1, 4, 3, 4);
            contentPause.Children.Add(buttonRestart, 1, 4, 5, 6);
            contentPause.Children.Add(textNewBoard, 1, 4, 7, 8);
            contentPause.Children.Add(buttonNew1, 1, 2, 9, 10);
            contentPause.Children.Add(buttonNew2, 3, 4, 9, 10);
            contentPause.Children.Add(buttonNew3, 1, 2, 11, 12);
            contentPause.Children.Add(buttonNew4, 3, 4, 11, 12);
            contentPause.Children.Add(buttonNew5, 1, 2, 13, 14);
            contentPause.Children.Add(buttonNew6, 3, 4, 13, 14);

            // Content takes columns 2 to 4 of the dialog's row 2, the same cell used by the rate,
            // shop and won dialogs.
            panelPause.Children.Add(contentPause, 2, 5, 2, 3);
            
            contentPage.Children.Add(panelPause, MyXamarinFunctions.Tools.ConvertRectanglePercentage(0, 100, 0, 100, 100), AbsoluteLayoutFlags.All);
        }
        
        //-------------------------------------------------------------------------------
        //    Rate
        //-------------------------------------------------------------------------------

        private MyXamarinFunctions.MyDialog panelRate;
        private MyXamarinFunctions.MyFlexButton buttonBackRate;
        private MyXamarinFunctions.MyFlexButton buttonRate;
        private MyXamarinFunctions.MyGrid contentRate;
        private MyXamarinFunctions.MyText textRate;

        /// <summary>
        /// Builds the smaller rate dialog, with contentHeight 40 and contentWidth 80, holding one
        /// message and one rate button.
        /// </summary>
        private void InitPanelRate()
        {
            panelRate = new MyXamarinFunctions.MyDialog(titleBarColor: "ColorSource3", backgroundColor: "ColorSource1",
                textTitleSource: MyXamarinFunctions.Lang.Get.Rate.ToUpper(), textColor: "ColorSource1", titleHeight: 12, contentHeight: 40, contentWidth: 80,
                visible: "PanelRateVisible", roundCorners: true, textSize: 4);

            buttonBackRate = new MyXamarinFunctions.MyFlexButton(
                imageSource: "back",  contentColor: "ColorSource1",
                textSource: "", centered: true, fontFamily: "",
                buttonCommand: "ButtonBackCommand", backgroundColor: "",
                roundedCorners: true, visible: "",
                pressedScale: true, pressedBackgroundColor: "",
                pressedContentColor: "ColorSource5", marginTop: 2, marginLeft: 25,
                imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: false, textSize: 3);

            // The back button uses ButtonBackCommand, the same command name as the levels dialog's
            // back button.
            panelRate.Children.Add(buttonBackRate, 2, 3, 1, 2);

            buttonRate = new MyXamarinFunctions.MyFlexButton(
                    imageSource: "thumb_up", contentColor: "ColorSource1",
                    textSource: MyXamarinFunctions.Lang.Get.Rate.ToUpper(), centered: true, fontFamily: "",
                    buttonCommand: "ButtonRateCommand", backgroundColor: "ColorSource4",
                    roundedCorners: true, visible: "",
                    pressedScale: true, pressedBackgroundColor: "ColorSource5",
                    pressedContentColor: "", marginTop: 2, marginLeft: 10,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: false, textSize: 3);

            // The message joins Rate1, a blank line and Rate2, followed by a space and one
            // character. char.ConvertFromUtf32 returns a code point above U+FFFF, such as 0x1F64F,
            // as a two-char surrogate pair.
            textRate = new MyXamarinFunctions.MyText(textSource: MyXamarinFunctions.Lang.Get.Rate1 + "\n\n" + MyXamarinFunctions.Lang.Get.Rate2 + " " + char.ConvertFromUtf32(0x1F64F), textColor: "ColorSource4", centered: true, fontFamily: "",
                backgroundColor: "", lineHeight: 1, visible: "", wrap: true, textSize: 3);

            // No columns are defined, so the grid has one column and the children use column 0.
            // Rows of 1, 40, 1, 13 and 1 stars (56 in all) give the text about 71 % and the button
            // about 23 % of the height.
            contentRate = new MyXamarinFunctions.MyGrid(backgroundColor: "", visible: "")
            {
                RowDefinitions = new RowDefinitionCollection
                            {
                                new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                                new RowDefinition { Height = new GridLength(40, GridUnitType.Star) },
                                new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                                new RowDefinition { Height = new GridLength(13, GridUnitType.Star) },
                                new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                            }
            };

            contentRate.Children.Add(textRate, 0, 1, 1, 2);
            contentRate.Children.Add(buttonRate, 0, 1, 3, 4);

            panelRate.Children.Add(contentRate, 2, 5, 2, 3);

            contentPage.Children.Add(panelRate, MyXamarinFunctions.Tools.ConvertRectanglePercentage(0, 100, 0, 100, 100), AbsoluteLayoutFlags.All);
        }

        //-------------------------------------------------------------------------------
        //    Popup
        //-------------------------------------------------------------------------------

        private MyXamarinFunctions.MyPopup panelPopup;

        /// <summary>
        /// Only the popup's shell is built here. Its title, images and button are sized later in
        /// OnPageSizeChanged through members the popup exposes. Because the constructor adds it
        /// last, it draws above every other panel.
        /// </summary>
        private void InitPanelPopup()
        {
            panelPopup = new MyXamarinFunctions.MyPopup(titleBarColor: "ColorSource3", backgroundColor: "ColorSource1",
                textTitleSource: "TextPopupTitleSource", textTitleColor: "ColorSource1",
                contentWidth: 80,
                visible: "PanelPopupVisible", roundCorners: true, textSize: 4);

            contentPage.Children.Add(panelPopup, MyXamarinFunctions.Tools.ConvertRectanglePercentage(0, 100, 0, 100, 100), AbsoluteLayoutFlags.All);
        }

        //-------------------------------------------------------------------------------
        //    Shop
        //-------------------------------------------------------------------------------

        private MyXamarinFunctions.MyDialog panelShop;
        private MyXamarinFunctions.MyGrid contentShop;
        private MyXamarinFunctions.MyFlexButton buttonBackShop;
        private MyXamarinFunctions.MyFlexButton buttonBuy;
        private MyXamarinFunctions.MyImage imageShop1;
        private MyXamarinFunctions.MyImage imageShop2;
        private MyXamarinFunctions.MyImage imageShop3;
        private MyXamarinFunctions.MyImage imageShop4;
        private MyXamarinFunctions.MyText textShop1;
        private MyXamarinFunctions.MyText textShop2;
        private MyXamarinFunctions.MyText textShop3;
        private MyXamarinFunctions.MyText textShop4;

        /// <summary>
        /// Builds the premium dialog: four rows, each pairing an icon with a localized feature
        /// text, then a buy button whose label is given as ButtonBuySource.
        /// </summary>
        private void InitPanelShop()
        {
            panelShop = new MyXamarinFunctions.MyDialog(titleBarColor: "ColorSource3", backgroundColor: "ColorSource1",
                textTitleSource: MyXamarinFunctions.Lang.Get.Premium.ToUpper(), textColor: "ColorSource1", titleHeight: 12, contentHeight: 60, contentWidth: 80,
                visible: "PanelShopVisible", roundCorners: true, textSize: 4);

            // The shop's back button has its own command name, ButtonBackShopCommand.
            buttonBackShop = new MyXamarinFunctions.MyFlexButton(
                imageSource: "back",  contentColor: "ColorSource1",
                textSource: "", centered: true, fontFamily: "",
                buttonCommand: "ButtonBackShopCommand", backgroundColor: "",
                roundedCorners: true, visible: "",
                pressedScale: true, pressedBackgroundColor: "",
                pressedContentColor: "ColorSource5", marginTop: 2, marginLeft: 25,
                imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: false, textSize: 3);

            panelShop.Children.Add(buttonBackShop, 2, 3, 1, 2);

            buttonBuy = new MyXamarinFunctions.MyFlexButton(
                    imageSource: "",  contentColor: "ColorSource1",
                    textSource: "ButtonBuySource", centered: true, fontFamily: "",
                    buttonCommand: "ButtonBuyCommand", backgroundColor: "ColorSource4",
                    roundedCorners: true, visible: "",
                    pressedScale: true, pressedBackgroundColor: "ColorSource5",
                    pressedContentColor: "", marginTop: 2, marginLeft: 2,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: false, textSize: 3);

            textShop1 = new MyXamarinFunctions.MyText(textSource: MyXamarinFunctions.Lang.Get.RemoveAds, textColor: "ColorSource4", centered: false, fontFamily: "",
                backgroundColor: "", lineHeight: 1, visible: "", wrap: true, textSize: 3);

            textShop2 = new MyXamarinFunctions.MyText(textSource: MyXamarinFunctions.Lang.Get.UnlockDifficulties, textColor: "ColorSource4", centered: false, fontFamily: "",
                backgroundColor: "", lineHeight: 1, visible: "", wrap: true, textSize: 3);

            textShop3 = new MyXamarinFunctions.MyText(textSource: MyXamarinFunctions.Lang.Get.UnlockGrids, textColor: "ColorSource4", centered: false, fontFamily: "",
                backgroundColor: "", lineHeight: 1, visible: "", wrap: true, textSize: 3);

            textShop4 = new MyXamarinFunctions.MyText(textSource: MyXamarinFunctions.Lang.Get.UnlockHints, textColor: "ColorSource4", centered: false, fontFamily: "",
                backgroundColor: "", lineHeight: 1, visible: "", wrap: true, textSize: 3);

            imageShop1 = new MyXamarinFunctions.MyImage(imageSource: "ads", tintColor: "ColorSource4", visible: "");
            imageShop2 = new MyXamarinFunctions.MyImage(imageSource: "difficulty", tintColor: "ColorSource4", visible: "");
            imageShop3 = new MyXamarinFunctions.MyImage(imageSource: "grid", tintColor: "ColorSource4", visible: "");
            imageShop4 = new MyXamarinFunctions.MyImage(imageSource: "hint", tintColor: "ColorSource4", visible: "");

            // Columns of 4, 15, 4, 73 and 4 (100 in all) put the icons in column 1 and the texts
            // in column 3. The rows add up to 53 stars: each feature row is 10/53, about 19 %, and
            // the buy row 7/53, about 13 %, with 1-star gaps between them.
            contentShop = new MyXamarinFunctions.MyGrid(backgroundColor: "", visible: "")
            {
                ColumnDefinitions = new ColumnDefinitionCollection {
                        new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(73, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },
                },
                RowDefinitions = new RowDefinitionCollection
                                {
                                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                                    new RowDefinition { Height = new GridLength(10, GridUnitType.Star) },
                                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                                    new RowDefinition { Height = new GridLength(10, GridUnitType.Star) },
                                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                                    new RowDefinition { Height = new GridLength(10, GridUnitType.Star) },
                                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                                    new RowDefinition { Height = new GridLength(10, GridUnitType.Star) },
                                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                                    new RowDefinition { Height = new GridLength(7, GridUnitType.Star) },
                                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                                }
            };

            contentShop.Children.Add(imageShop1, 1, 2, 1, 2);
            contentShop.Children.Add(imageShop2, 1, 2, 3, 4);
            contentShop.Children.Add(imageShop3, 1, 2, 5, 6);
            contentShop.Children.Add(imageShop4, 1, 2, 7, 8);
            contentShop.Children.Add(textShop1, 3, 4, 1, 2);
            contentShop.Children.Add(textShop2, 3, 4, 3, 4);
            contentShop.Children.Add(textShop3, 3, 4, 5, 6);
            contentShop.Children.Add(textShop4, 3, 4, 7, 8);
            // The buy button spans columns 1 to 3, the width of icon, gap and text together.
            contentShop.Children.Add(buttonBuy, 1, 4, 9, 10);

            panelShop.Children.Add(contentShop, 2, 5, 2, 3);

            contentPage.Children.Add(panelShop, MyXamarinFunctions.Tools.ConvertRectanglePercentage(0, 100, 0, 100, 100), AbsoluteLayoutFlags.All);
        }

        //-------------------------------------------------------------------------------
        //    Won
        //-------------------------------------------------------------------------------

        private MyXamarinFunctions.MyDialog panelWon;
        private MyXamarinFunctions.MyGrid contentWon;
        private MyXamarinFunctions.MyImage imageDifficulty;
        private MyXamarinFunctions.MyImage imageReplayGame;
        private MyXamarinFunctions.MyImage imageStar1;
        private MyXamarinFunctions.MyImage imageStar2;
        private MyXamarinFunctions.MyImage imageStar3;
        private MyXamarinFunctions.MyImage imageTime;
        private MyXamarinFunctions.MyText textDifficultyWon;
        private MyXamarinFunctions.MyText textTime;
        private MyXamarinFunctions.MyFlexButton buttonChangeLevel;
        private MyXamarinFunctions.MyFlexButton buttonNextGame;
        private MyXamarinFunctions.MyFlexButton buttonRateWon;
        private MyXamarinFunctions.MyFlexButton buttonShare;
        private MyXamarinFunctions.MyFlexButton buttonShop;
        private MyXamarinFunctions.MyFrame frameWonStatistics;
        private MyXamarinFunctions.MyText textWonAchievement;
        private MyXamarinFunctions.MyText textWonAverage;
        private MyXamarinFunctions.MyText textWonBest;

        /// <summary>
        /// Builds the win dialog: statistics, difficulty and time lines, a star rating, full-width
        /// next-game and change-level buttons, and a row of rate, share and shop buttons. Several
        /// texts reuse names from the game and levels views, such as TextDifficultySource,
        /// TextTimerSource and TextAchievementSource.
        /// </summary>
        private void InitPanelWon()
        {
            // The title is the localized YouWon text in upper case, with an exclamation mark
            // appended.
            panelWon = new MyXamarinFunctions.MyDialog(titleBarColor: "ColorSource3", backgroundColor: "ColorSource1",
                textTitleSource: MyXamarinFunctions.Lang.Get.YouWon.ToUpper() + "!", textColor: "ColorSource1", titleHeight: 12, contentHeight: 75, contentWidth: 90,
                visible: "PanelWonVisible", roundCorners: true, textSize: 5);

            // Change level has a visibility name, ButtonChangeLevelVisible, while next game always
            // takes its slot. Both use textSize 4.
            buttonChangeLevel = new MyXamarinFunctions.MyFlexButton(
                    imageSource: "",  contentColor: "ColorSource1",
                    textSource: MyXamarinFunctions.Lang.Get.ChangeLevel, centered: true, fontFamily: "",
                    buttonCommand: "ButtonChangeLevelCommand", backgroundColor: "ColorSource4",
                    roundedCorners: true, visible: "ButtonChangeLevelVisible",
                    pressedScale: true, pressedBackgroundColor: "",
                    pressedContentColor: "", marginTop: 2, marginLeft: 2,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: false, textSize: 4);

            buttonNextGame = new MyXamarinFunctions.MyFlexButton(
                    imageSource: "",  contentColor: "ColorSource1",
                    textSource: "ButtonNextGameWonSource", centered: true, fontFamily: "",
                    buttonCommand: "ButtonNextGameCommand", backgroundColor: "ColorSource4",
                    roundedCorners: true, visible: "",
                    pressedScale: true, pressedBackgroundColor: "",
                    pressedContentColor: "", marginTop: 2, marginLeft: 2,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: false, textSize: 4);
            
            // Rate, share and shop are the only buttons in the class with imageTopPosition true,
            // and they use the smaller textSize 2. They read colorIconsPressed, which InitPage
            // must already have set.
            buttonRateWon = new MyXamarinFunctions.MyFlexButton(
                    imageSource: "rate",  contentColor: "ColorSource1",
                    textSource: MyXamarinFunctions.Lang.Get.Rate, centered: true, fontFamily: "",
                    buttonCommand: "ButtonRateWonCommand", backgroundColor: "ColorSource4",
                    roundedCorners: true, visible: "",
                    pressedScale: true, pressedBackgroundColor: "",
                    pressedContentColor: colorIconsPressed, marginTop: 2, marginLeft: 2,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: true, textSize: 2);

            buttonShare = new MyXamarinFunctions.MyFlexButton(
                    imageSource: "share",  contentColor: "ColorSource1",
                    textSource: MyXamarinFunctions.Lang.Get.Share, centered: true, fontFamily: "",
                    buttonCommand: "ButtonShareCommand", backgroundColor: "ColorSource4",
                    roundedCorners: true, visible: "",
                    pressedScale: true, pressedBackgroundColor: "",
                    pressedContentColor: colorIconsPressed, marginTop: 2, marginLeft: 2,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: true, textSize: 2);

            buttonShop = new MyXamarinFunctions.MyFlexButton(
                    imageSource: "shop",  contentColor: "ColorSource1",
                    textSource: MyXamarinFunctions.Lang.Get.Shop, centered: true, fontFamily: "",
                    buttonCommand: "ButtonShopCommand", backgroundColor: "ColorSource4",
                    roundedCorners: true, visible: "",
                    pressedScale: true, pressedBackgroundColor: "",
                    pressedContentColor: colorIconsPressed, marginTop: 2, marginLeft: 2,
                    imageWidth: 15, imageHeight: 66, imageTextSpace: 5,
                    colorImage: true, soundButton: true, imageRightSource: "", imageTopPosition: true, textSize: 2);

            imageDifficulty = new MyXamarinFunctions.MyImage(imageSource: "difficulty", tintColor: "ColorSource3", visible: "");
            imageReplayGame = new MyXamarinFunctions.MyImage(imageSource: "restart", tintColor: "ColorSource5", visible: "ImageReplayVisible");
            // The three star images take their image sources by name. Star 1 aligns to the end of
            // its span and star 3 to the start, which pulls the outer stars toward the middle
            // star.
            imageStar1 = new MyXamarinFunctions.MyImage(imageSource: "ImageStar1Source", tintColor: "ColorSource5", visible: "")
            {
                HorizontalOptions = LayoutOptions.End
            };
            imageStar2 = new MyXamarinFunctions.MyImage(imageSource: "ImageStar2Source", tintColor: "ColorSource5", visible: "");
            imageStar3 = new MyXamarinFunctions.MyImage(imageSource: "ImageStar3Source", tintColor: "ColorSource5", visible: "")
            {
                HorizontalOptions = LayoutOptions.Start
            };
            imageTime = new MyXamarinFunctions.MyImage(imageSource: "chronometer", tintColor: "ColorSource3", visible: "");
            
            textDifficultyWon = new MyXamarinFunctions.MyText(textSource: "TextDifficultySource", textColor: "ColorSource3", centered: true, fontFamily: "",
                backgroundColor: "", lineHeight: 1, visible: "", wrap: true, textSize: 4);

            textTime = new MyXamarinFunctions.MyText(textSource: "TextTimerSource", textColor: "ColorSource3", centered: true, fontFamily: "",
                backgroundColor: "", lineHeight: 1, visible: "", wrap: true, textSize: 4);

            frameWonStatistics = new MyXamarinFunctions.MyFrame(backgroundColor: "ColorSource3", roundedCorners: false, visible: "");

            textWonAchievement = new MyXamarinFunctions.MyText(textSource: "TextAchievementSource", textColor: "ColorSource2", centered: true, fontFamily: "",
                backgroundColor: "", lineHeight: 1, visible: "", wrap: true, textSize: 2);

            textWonAverage = new MyXamarinFunctions.MyText(textSource: "TextAverageSource", textColor: "ColorSource2", centered: true, fontFamily: "",
                backgroundColor: "", lineHeight: 1, visible: "", wrap: true, textSize: 2);

            textWonBest = new MyXamarinFunctions.MyText(textSource: "TextBestSource", textColor: "ColorSource2", centered: true, fontFamily: "",
                backgroundColor: "", lineHeight: 1, visible: "", wrap: true, textSize: 2);

            // Thirteen columns alternate 3-star gaps with six 13-star content columns, 99 stars in
            // all. The rows also add up to 99: four 9-star text rows, two 15-star button rows and
            // one 14-star button row, separated by 3-star gaps, plus a 1-star bottom margin.
            contentWon = new MyXamarinFunctions.MyGrid(backgroundColor: "", visible: "")
            {
                ColumnDefinitions = new ColumnDefinitionCollection {
                        new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(13, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(13, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(13, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(13, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(13, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(13, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) }
                },
                RowDefinitions = new RowDefinitionCollection
                                {
                                    new RowDefinition { Height = new GridLength(9, GridUnitType.Star) },
                                    new RowDefinition { Height = new GridLength(3, GridUnitType.Star) },
                                    new RowDefinition { Height = new GridLength(9, GridUnitType.Star) },
                                    new RowDefinition { Height = new GridLength(3, GridUnitType.Star) },
                                    new RowDefinition { Height = new GridLength(9, GridUnitType.Star) },
                                    new RowDefinition { Height = new GridLength(3, GridUnitType.Star) },
                                    new RowDefinition { Height = new GridLength(9, GridUnitType.Star) },
                                    new RowDefinition { Height = new GridLength(3, GridUnitType.Star) },
                                    new RowDefinition { Height = new GridLength(15, GridUnitType.Star) },
                                    new RowDefinition { Height = new GridLength(3, GridUnitType.Star) },
                                    new RowDefinition { Height = new GridLength(15, GridUnitType.Star) },
                                    new RowDefinition { Height = new GridLength(3, GridUnitType.Star) },
                                    new RowDefinition { Height = new GridLength(14, GridUnitType.Star) },
                                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                                }
            };

            // Each statistic spans two content columns and the gap between them: columns 1 to 3, 5
            // to 7 and 9 to 11.
            contentWon.Children.Add(textWonAchievement, 1, 4, 0, 1);
            contentWon.Children.Add(textWonAverage, 5, 8, 0, 1);
            contentWon.Children.Add(textWonBest, 9, 12, 0, 1);
            // The difficulty and time texts span columns 1 to 11, over their icons in column 1.
            // Each icon is added first, so its text draws above it. The replay image in column 8
            // is added after the time text and draws above it.
            contentWon.Children.Add(imageDifficulty, 1, 2, 2, 3);
            contentWon.Children.Add(textDifficultyWon, 1, 12, 2, 3);
            contentWon.Children.Add(imageTime, 1, 2, 4, 5);
            contentWon.Children.Add(textTime, 1, 12, 4, 5);
            contentWon.Children.Add(imageReplayGame, 8, 9, 4, 5);
            // The stars share row 6 in the same three spans as the statistics.
            contentWon.Children.Add(imageStar1, 1, 4, 6, 7);
            contentWon.Children.Add(imageStar2, 5, 8, 6, 7);
            contentWon.Children.Add(imageStar3, 9, 12, 6, 7);
            // Next game and change level take the full-width rows 8 and 10. Rate, share and shop
            // split row 12 into three spans of three columns.
            contentWon.Children.Add(buttonNextGame, 1, 12, 8, 9);
            contentWon.Children.Add(buttonChangeLevel, 1, 12, 10, 11);
            contentWon.Children.Add(buttonRateWon, 1, 4, 12, 13);
            contentWon.Children.Add(buttonShare, 5, 8, 12, 13);
            contentWon.Children.Add(buttonShop, 9, 12, 12, 13);

            panelWon.Children.Add(contentWon, 2, 5, 2, 3);

            contentPage.Children.Add(panelWon, MyXamarinFunctions.Tools.ConvertRectanglePercentage(0, 100, 0, 100, 100), AbsoluteLayoutFlags.All);
        }

        //-------------------------------------------------------------------------------
        //    Others
        //-------------------------------------------------------------------------------

        public MainPage()
        {
            // InitPage runs first so that contentPage and the icon colors exist. The panel methods
            // then run in the drawing order of the root layout, from the game views at the bottom
            // to the popup on top: parameters, pause, won, levels, rate, shop, popup.
            InitPage();
            InitPanelGame(); ;
            InitPanelParameters();
            InitPanelPause();
            InitPanelWon();
            InitPanelLevels();
            InitPanelRate();
            InitPanelShop();
            InitPanelPopup();
            // Messaging is set up after every panel exists. The callbacks read the view fields
            // only when a message is delivered.
            InitMessaging();
            // ScreenSizeCommand is bound before the content is attached, so the command is
            // available to the first size change.
            SetBinding(ScreenSizeProperty, new Binding("ScreenSizeCommand", BindingMode.Default));
            // Build the page.
            var contentView = new ContentView
            {
                Content = contentPage
            };

            // The size handler is attached to the wrapper view rather than to contentPage. It
            // reads the page's Width and Height, not the sender's.
            contentView.SizeChanged += OnPageSizeChanged;

            // Setting Content last attaches the whole view tree to the page in one step.
            Content = contentView;
        }

        /// <summary>
        /// Runs its body only on the first size change. areSizesInitialized keeps later changes,
        /// such as a rotation, from sending the size again or resizing views.
        /// </summary>
        private void OnPageSizeChanged(object sender, EventArgs args)
        {
            if (!areSizesInitialized)
            {
                // Width and Height are sent as strings formatted with the current culture, so the
                // receiving command has to parse them with that same culture.
                ScreenSizeCommand.Execute(new string[] { Width.ToString(), Height.ToString() });

                // Example: with a page height of 800, the tutorial strip gets 80, the popup title
                // 96, and each popup image and the popup button 80.
                panelTutorial.HeightRequest = Height * 0.1;

                panelPopup.textTitle.HeightRequest = Height * 0.12;
                panelPopup.imagePopup1.HeightRequest = Height * 0.1;
                panelPopup.imagePopup2.HeightRequest = Height * 0.1;
                panelPopup.buttonPopup.HeightRequest = Height * 0.1;
                // The popup button is the only view that also gets a MinimumHeightRequest.
                panelPopup.buttonPopup.MinimumHeightRequest = Height * 0.1;

                areSizesInitialized = true;
            }
        }

        /// <summary>
        /// Handles the hardware back button. While the parameters, pause, popup or won panel is
        /// visible, it lets the application's model handle back and returns true, so the platform
        /// does nothing more. Otherwise it returns false and the platform's default back handling
        /// applies. The levels, rate and shop dialogs are not part of this check.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // The model is reached through Application.Current cast to App, not through this
            // page's own model field.
            if (panelParameters.IsVisible || panelPause.IsVisible || panelPopup.IsVisible || panelWon.IsVisible)
            {
                (Application.Current as App).model.OnButtonBack();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Subscribes this page to named messages whose sender type is object. A message reaches
        /// these callbacks only when sent with MessagingCenter.Send&lt;object&gt;, because the
        /// sender type is part of the match. MessagingCenter runs callbacks on the sending thread,
        /// and each callback here changes views, so these messages must be sent from the UI thread.
        /// </summary>
        private void InitMessaging()
        {
            //-------------------------------------------------------------------------------
            //    Parameters
            //-------------------------------------------------------------------------------

            MessagingCenter.Subscribe<object>(this, "PanelParametersHideFromRight",
              sender =>
              {
                  // The parameters grid slides out to the right and back in from the right, in
                  // response to two separate messages.
                  panelParameters.HideFromRight();
              });

            MessagingCenter.Subscribe<object>(this, "PanelParametersShowFromRight",
              sender =>
              {
                  panelParameters.ShowFromRight();
              });

            //-------------------------------------------------------------------------------
            //    Pause
            //-------------------------------------------------------------------------------

            MessagingCenter.Subscribe<object>(this, "PanelPauseShowFromLeft",
              sender =>
              {
                  // The pause panel slides in from the left, and the won panel from the top. Both
                  // leave through their own Fade messages.
                  panelPause.ShowFromLeft();
              });

            MessagingCenter.Subscribe<object>(this, "PanelWonShowFromTop",
              sender =>
              {
                  panelWon.ShowFromTop();
              });

            MessagingCenter.Subscribe<object>(this, "PanelPauseFade",
              sender =>
              {
                  panelPause.Fade();
              });

            MessagingCenter.Subscribe<object>(this, "PanelWonFade",
              sender =>
              {
                  panelWon.Fade();
              });

            MessagingCenter.Subscribe<object>(this, "TextTutorialShowFromLeft",
              sender =>
              {
                  // The tutorial text slides in from the left and out to the right, while
                  // panelTutorial's own visibility stays bound to PanelTutorialVisible.
                  textTutorial.ShowFromLeft();
              });

            MessagingCenter.Subscribe<object>(this, "TextTutorialHideFromRight",
              sender =>
              {
                  textTutorial.HideFromRight();
              });

            MessagingCenter.Subscribe<object>(this, "ButtonShopParametersDeactivate",
              sender =>
              {
                  // One message deactivates both purchase-related buttons in the parameters panel.
                  buttonShopParameters.Deactivate();
                  buttonRestorePurchase.Deactivate();
              });
            
            MessagingCenter.Subscribe<object>(this, "CollectionLevelsScroll",
            sender =>
            {
                // Scrolls the levels list to the index stored under playLevel in Preferences, or
                // to 0 when nothing is stored. Group index -1 marks an ungrouped list, MakeVisible
                // scrolls only as far as needed, and false turns off the animation. The stored
                // value is used directly as an item index into LevelsData.
                collectionLevels.ScrollTo(Preferences.Get("playLevel", 0), -1, ScrollToPosition.MakeVisible, false);
            });

            MessagingCenter.Subscribe<object>(this, "ImageThumbAnimate",
            sender =>
            {
                // The thumb moves by 6 % of the page height, for example 48 on a page 800 high,
                // with 500 as the second argument.
                imageThumb.SwipeDemoUpDown(Height * 0.06, 500);
            });


        }
    }
}
