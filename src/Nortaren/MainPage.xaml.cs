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
    public class MainPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Bindable so the level command can come from the binding context; the constructor path in
        /// InitPanelLevels binds it to "ButtonLevelCommand".
        /// </summary>
        public static readonly BindableProperty ButtonLevelCommandProperty = BindableProperty.Create(propertyName: "ButtonLevelCommand",
            returnType: typeof(ICommand),
            declaringType: typeof(MainPage),
            defaultValue: default(ICommand),
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Runs a command with a null parameter, and does nothing when the command is null or its
        /// CanExecute returns false.
        /// </summary>
        public static void Execute(ICommand command)
        {
            if (command == null)
                return;
            if (command.CanExecute(null))
                command.Execute(null);
        }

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
        /// Sends the tapped level's number to the level command, then clears the selection so the
        /// same row can be picked again. In single selection mode, choosing the item that is
        /// already selected raises no event.
        /// </summary>
        private void OnCollectionViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Null when the selection is empty, which also happens when the timer below clears it.
            // The command then receives an array whose only entry is null.
            var parameter = (e.CurrentSelection.FirstOrDefault() as LevelData)?.NumberSource;
            // The clear is deferred by 300 ms rather than done inline. Clearing raises
            // SelectionChanged again, so this handler runs a second time.
            Device.StartTimer(TimeSpan.FromMilliseconds(300), () =>
            {
                collectionLevels.SelectedItem = null; // Deselect current item
                return false; // Dont repeat timer
            });
            // The parameter is wrapped in a one-element string array, matching the string-array
            // form used for ScreenSizeCommand.
            ButtonLevelCommand.Execute(new string[] {parameter});
        }

        //-------------------------------------------------------------------------------
        //    Screen Size Parameters
        //-------------------------------------------------------------------------------

        private bool areSizesInitialized = false;

        public Model model;

        /// <summary>
        /// The registered name is "ScreenSizeCommand", while the field is named ScreenSizeProperty;
        /// the constructor binds through this field.
        /// </summary>
        public static readonly BindableProperty ScreenSizeProperty = BindableProperty.Create(propertyName: "ScreenSizeCommand",
            returnType: typeof(ICommand),
            declaringType: typeof(MainPage),
            defaultValue: default(ICommand),
            defaultBindingMode: BindingMode.OneWay);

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
        private string colorIconsReleased;
        private string colorIconsPressed;

        /// <summary>
        /// Must run before every other Init method. They all add to contentPage, and InitPanelGame
        /// and InitPanelWon read the two icon colour names set here.
        /// </summary>
        private void InitPage()
        {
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
        private TargetsView panelTargets;
        // Content Panel
        private MyXamarinFunctions.MyGrid panelTutorial;
        private MyXamarinFunctions.MyText textTutorial;

        /// <summary>
        /// Builds the in-game layer. Its children are added to contentPage first, so every panel
        /// added by later Init calls is drawn on top of it.
        /// </summary>
        private void InitPanelGame()
        {
            buttonCancel = new MyXamarinFunctions.MyFlexButton(
                    NameSource: "cancel", ColorSource: colorIconsReleased,
                    TextSource: "", IsTextVisible: true, ColorTextSource: "",
                    CommandSource: "ButtonCancelCommand", ColorPressedSource: "",
                    IsVisible: true, IsVisibleSource: "ButtonCancelVisible",
                    IsImageHighLighted: true, ColorBackgroundSource: "",
                    ColorNameSource: colorIconsPressed, PaddingWidth: 2, PaddingHeight: 2,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 3);

            buttonRedo = new MyXamarinFunctions.MyFlexButton(
                    NameSource: "redo",  ColorSource: colorIconsReleased,
                    TextSource: "", IsTextVisible: true, ColorTextSource: "",
                    CommandSource: "ButtonRedoCommand", ColorPressedSource: "",
                    IsVisible: true, IsVisibleSource: "ButtonRedoVisible",
                    IsImageHighLighted: true, ColorBackgroundSource: "",
                    ColorNameSource: colorIconsPressed, PaddingWidth: 2, PaddingHeight: 2,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 3);

            buttonGoal = new MyXamarinFunctions.MyFlexButton(
                    NameSource: "goal",  ColorSource: colorIconsReleased,
                    TextSource: "", IsTextVisible: true, ColorTextSource: "",
                    CommandSource: "ButtonGoalCommand", ColorPressedSource: "",
                    IsVisible: true, IsVisibleSource: "",
                    IsImageHighLighted: true, ColorBackgroundSource: "",
                    ColorNameSource: colorIconsPressed, PaddingWidth: 15, PaddingHeight: 2,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 3);

            buttonHint = new MyXamarinFunctions.MyFlexButton(
                    NameSource: "hint",  ColorSource: colorIconsReleased,
                    TextSource: "", IsTextVisible: true, ColorTextSource: "",
                    CommandSource: "ButtonHintCommand", ColorPressedSource: "",
                    IsVisible: true, IsVisibleSource: "ButtonHintVisible",
                    IsImageHighLighted: true, ColorBackgroundSource: "",
                    ColorNameSource: colorIconsPressed, PaddingWidth: 15, PaddingHeight: 2,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: false, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 3);

            buttonParameters = new MyXamarinFunctions.MyFlexButton(
                    NameSource: "parameters",  ColorSource: colorIconsReleased,
                    TextSource: "", IsTextVisible: true, ColorTextSource: "",
                    CommandSource: "ButtonParametersCommand", ColorPressedSource: "",
                    IsVisible: true, IsVisibleSource: "",
                    IsImageHighLighted: true, ColorBackgroundSource: "",
                    ColorNameSource: colorIconsPressed, PaddingWidth: 2, PaddingHeight: 2,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 3);

            buttonPause = new MyXamarinFunctions.MyFlexButton(
                    NameSource: "pause",  ColorSource: colorIconsReleased,
                    TextSource: "", IsTextVisible: true, ColorTextSource: "",
                    CommandSource: "ButtonPauseCommand", ColorPressedSource: "",
                    IsVisible: true, IsVisibleSource: "",
                    IsImageHighLighted: true, ColorBackgroundSource: "",
                    ColorNameSource: colorIconsPressed, PaddingWidth: 2, PaddingHeight: 2,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 3);

            // Starts hidden, and the binding on the next line takes over visibility from
            // "PanelLowBarVisible".
            frameLowBar = new MyXamarinFunctions.MyFrame(ColorSource: "ColorSource4", IsVisible: false, IsVisibleSource: "");
            frameLowBar.SetBinding(IsVisibleProperty, new Binding(path: "PanelLowBarVisible", mode: BindingMode.Default));

            frameTopBar = new MyXamarinFunctions.MyFrame(ColorSource: "ColorSource4", IsVisible: false, IsVisibleSource: "");

            // The first two rows size to their content, and the star values given to Auto rows are
            // ignored. The remaining height is split 1:10:1, so the targets row gets 10/12 of it.
            gridBottomGame = new MyXamarinFunctions.MyGrid(ColorSource: "", IsVisibleSource: "")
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

            imageThumb = new MyXamarinFunctions.MyImage(NameSource: "thumb_left", ColorNameSource: "ColorSource5", IsVisibleSource: "ImageThumbVisible");

            textDifficultyGame = new MyXamarinFunctions.MyText(TextSource: "TextDifficultySource", ColorSource: "ColorSource2", IsVisible: true, IsVisibleSource: "",
                ColorBorderSource: "", Transparency: 1, IsTransparentSource: "", Bold: true, FontSize: 4);

            textRemainingHints = new MyXamarinFunctions.MyText(TextSource: "TextRemainingHintsSource", ColorSource: "ColorSource5", IsVisible: true, IsVisibleSource: "",
                ColorBorderSource: "", Transparency: 1, IsTransparentSource: "TextRemainingHintsVisible", Bold: false, FontSize: 3)
            {
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Start
            };

            textRemainingTargets = new MyXamarinFunctions.MyText(TextSource: "TextRemainingTargetsSource", ColorSource: "ColorSource5", IsVisible: true, IsVisibleSource: "",
                ColorBorderSource: "", Transparency: 1, IsTransparentSource: "", Bold: false, FontSize: 3)
            {
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Start
            };

            textTimer = new MyXamarinFunctions.MyText(TextSource: "TextTimerSource", ColorSource: "ColorSource2", IsVisible: true, IsVisibleSource: "",
                ColorBorderSource: "", Transparency: 1, IsTransparentSource: "", Bold: true, FontSize: 2);

            textTimerMalus = new MyXamarinFunctions.MyText(TextSource: "TextTimerMalusSource", ColorSource: "ColorSource5", IsVisible: false, IsVisibleSource: "",
                ColorBorderSource: "", Transparency: 1, IsTransparentSource: "", Bold: true, FontSize: 2);

            textTutorial = new MyXamarinFunctions.MyText(TextSource: "TextTutorialSource", ColorSource: "ColorSource1", IsVisible: true, IsVisibleSource: "",
                ColorBorderSource: "", Transparency: 1, IsTransparentSource: "", Bold: true, FontSize: 3);

            panelBoard = new BoardView();

            panelTargets = new TargetsView()
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // The 4/92/4 columns leave a 4 % margin on each side of the tutorial text, which sits
            // in the middle column.
            panelTutorial = new MyXamarinFunctions.MyGrid(ColorSource: "", IsVisibleSource: "")
            {
                ColumnDefinitions = new ColumnDefinitionCollection {
                        new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(92, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) }
                },
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            panelTutorial.SetBinding(IsVisibleProperty, new Binding(path: "PanelTutorialVisible", mode: BindingMode.Default));
            panelTutorial.SetBinding(Grid.BackgroundColorProperty, "ColorSource5");
            panelTutorial.Children.Add(textTutorial, 1, 0);

            // Each rectangle passes two horizontal and two vertical percentages plus a scale of
            // 100, and AbsoluteLayoutFlags.All makes it proportional to the page. A child added
            // later draws over the ones added before it.
            contentPage.Children.Add(frameTopBar, MyXamarinFunctions.Tools.ConvertRectanglePercentage(0, 100, 89, 100, 100), AbsoluteLayoutFlags.All);
            contentPage.Children.Add(buttonPause, MyXamarinFunctions.Tools.ConvertRectanglePercentage(1, 19, 92, 97, 100), AbsoluteLayoutFlags.All);
            contentPage.Children.Add(buttonParameters, MyXamarinFunctions.Tools.ConvertRectanglePercentage(81, 99, 92, 97, 100), AbsoluteLayoutFlags.All);
            contentPage.Children.Add(textDifficultyGame, MyXamarinFunctions.Tools.ConvertRectanglePercentage(20, 80, 93, 99, 100), AbsoluteLayoutFlags.All);
            contentPage.Children.Add(textTimer, MyXamarinFunctions.Tools.ConvertRectanglePercentage(20, 80, 90, 93, 100), AbsoluteLayoutFlags.All);
            contentPage.Children.Add(textTimerMalus, MyXamarinFunctions.Tools.ConvertRectanglePercentage(59, 80, 90, 93, 100), AbsoluteLayoutFlags.All);
            contentPage.Children.Add(panelBoard, MyXamarinFunctions.Tools.ConvertRectanglePercentage(2, 98, 34, 87, 100), AbsoluteLayoutFlags.All);
            contentPage.Children.Add(gridBottomGame, MyXamarinFunctions.Tools.ConvertRectanglePercentage(0, 100, 0, 22, 100), AbsoluteLayoutFlags.All);
            
            // The low bar spans 22 to 32 on the vertical scale. Its buttons use the same range,
            // narrowed by barMargin, which is 0, so they fill the bar's height.
            const double heightLowBar = 10;
            const double beginLowBar = 22;
            // Equals 22 + 10 = 32.
            var endLowBar = beginLowBar + heightLowBar;
            const double barMargin = 0;
            // Horizontal slots are 20 wide with 4 gaps: 4-24, 28-48, 52-72 and 76-96.
            contentPage.Children.Add(frameLowBar, MyXamarinFunctions.Tools.ConvertRectanglePercentage(0, 100, beginLowBar, endLowBar, 100), AbsoluteLayoutFlags.All);
            contentPage.Children.Add(buttonCancel, MyXamarinFunctions.Tools.ConvertRectanglePercentage(4, 24, beginLowBar + barMargin, endLowBar - barMargin, 100), AbsoluteLayoutFlags.All);
            contentPage.Children.Add(buttonRedo, MyXamarinFunctions.Tools.ConvertRectanglePercentage(28, 48, beginLowBar + barMargin, endLowBar - barMargin, 100), AbsoluteLayoutFlags.All);
            // Shares its rectangle with buttonGoal, which is added after it and so draws on top.
            contentPage.Children.Add(textRemainingTargets, MyXamarinFunctions.Tools.ConvertRectanglePercentage(52, 72, beginLowBar + barMargin, endLowBar - barMargin, 100), AbsoluteLayoutFlags.All);
            contentPage.Children.Add(buttonGoal, MyXamarinFunctions.Tools.ConvertRectanglePercentage(52, 72, beginLowBar + barMargin, endLowBar - barMargin, 100), AbsoluteLayoutFlags.All);
            // Shares its rectangle with buttonHint, which is added after it and so draws on top.
            contentPage.Children.Add(textRemainingHints, MyXamarinFunctions.Tools.ConvertRectanglePercentage(76, 96, beginLowBar + barMargin, endLowBar - barMargin, 100), AbsoluteLayoutFlags.All);
            contentPage.Children.Add(buttonHint, MyXamarinFunctions.Tools.ConvertRectanglePercentage(76, 96, beginLowBar + barMargin, endLowBar - barMargin, 100), AbsoluteLayoutFlags.All);
            // Row 1 is the second Auto row, and row 3 below is the 10-star row.
            gridBottomGame.Children.Add(panelTutorial, 0 , 1, 1, 2);
            gridBottomGame.Children.Add(panelTargets, 0, 1, 3, 4);
            // Added last in this method, so the thumb image draws above the board and the bars.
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
        /// Builds the levels dialog. It must run after InitPanelGame because the level list's
        /// selection handler and the bound command are wired here.
        /// </summary>
        private void InitPanelLevels()
        {
            panelLevels = new MyXamarinFunctions.MyDialog(ColorSource: "ColorSource3", ColorsBarSource: "ColorSource1",
                TextTitleSource: "TextLevelsSource", ColorTitleSource: "ColorSource1", BarHeight: 12, ContentHeight: 88, BackgroundHeight: 100,
                IsVisibleSource: "PanelLevelsVisible", IsVisible: false, BorderWidth: 4);

            buttonBackLevels = new MyXamarinFunctions.MyFlexButton(
                NameSource: "back",  ColorSource: "ColorSource1",
                TextSource: "", IsTextVisible: true, ColorTextSource: "",
                CommandSource: "ButtonBackCommand", ColorPressedSource: "",
                IsVisible: true, IsVisibleSource: "",
                IsImageHighLighted: true, ColorBackgroundSource: "",
                ColorNameSource: "ColorSource5", PaddingWidth: 2, PaddingHeight: 25,
                CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 3);

            // Column 2 and row 1 of the dialog are where the back button sits in the levels, rate
            // and shop dialogs.
            panelLevels.Children.Add(buttonBackLevels, 2, 3, 1, 2);

            buttonDifficulty1 = new MyXamarinFunctions.MyFlexButton(
                    NameSource: "",  ColorSource: "ColorSource1",
                    TextSource: "4x4", IsTextVisible: true, ColorTextSource: "",
                    CommandSource: "ButtonDifficulty1Command", ColorPressedSource: "ColorButtonDifficulty1Source",
                    IsVisible: false, IsVisibleSource: "",
                    IsImageHighLighted: true, ColorBackgroundSource: "ColorSource5",
                    ColorNameSource: "", PaddingWidth: 2, PaddingHeight: 2,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 3);

            buttonDifficulty2 = new MyXamarinFunctions.MyFlexButton(
                    NameSource: "",  ColorSource: "ColorSource1",
                    TextSource: "5x5", IsTextVisible: true, ColorTextSource: "",
                    CommandSource: "ButtonDifficulty2Command", ColorPressedSource: "ColorButtonDifficulty2Source",
                    IsVisible: false, IsVisibleSource: "",
                    IsImageHighLighted: true, ColorBackgroundSource: "ColorSource5",
                    ColorNameSource: "", PaddingWidth: 2, PaddingHeight: 2,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 3);

            buttonDifficulty3 = new MyXamarinFunctions.MyFlexButton(
                    NameSource: "",  ColorSource: "ColorSource1",
                    TextSource: "6x6", IsTextVisible: true, ColorTextSource: "",
                    CommandSource: "ButtonDifficulty3Command", ColorPressedSource: "ColorButtonDifficulty3Source",
                    IsVisible: false, IsVisibleSource: "",
                    IsImageHighLighted: true, ColorBackgroundSource: "ColorSource5",
                    ColorNameSource: "", PaddingWidth: 2, PaddingHeight: 2,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 3);

            buttonDifficulty4 = new MyXamarinFunctions.MyFlexButton(
                    NameSource: "",  ColorSource: "ColorSource1",
                    TextSource: "7x7", IsTextVisible: true, ColorTextSource: "",
                    CommandSource: "ButtonDifficulty4Command", ColorPressedSource: "ColorButtonDifficulty4Source",
                    IsVisible: false, IsVisibleSource: "",
                    IsImageHighLighted: true, ColorBackgroundSource: "ColorSource5",
                    ColorNameSource: "", PaddingWidth: 2, PaddingHeight: 2,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 3);

            buttonDifficulty5 = new MyXamarinFunctions.MyFlexButton(
                    NameSource: "",  ColorSource: "ColorSource1",
                    TextSource: "8x8", IsTextVisible: true, ColorTextSource: "",
                    CommandSource: "ButtonDifficulty5Command", ColorPressedSource: "ColorButtonDifficulty5Source",
                    IsVisible: false, IsVisibleSource: "",
                    IsImageHighLighted: true, ColorBackgroundSource: "ColorSource5",
                    ColorNameSource: "", PaddingWidth: 2, PaddingHeight: 2,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 3);

            buttonDifficulty6 = new MyXamarinFunctions.MyFlexButton(
                    NameSource: "",  ColorSource: "ColorSource1",
                    TextSource: "9x9", IsTextVisible: true, ColorTextSource: "",
                    CommandSource: "ButtonDifficulty6Command", ColorPressedSource: "ColorButtonDifficulty6Source",
                    IsVisible: false, IsVisibleSource: "",
                    IsImageHighLighted: true, ColorBackgroundSource: "ColorSource5",
                    ColorNameSource: "", PaddingWidth: 2, PaddingHeight: 2,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 3);
            
            frameLevelsStatistics = new MyXamarinFunctions.MyFrame(ColorSource: "ColorSource3", IsVisible: false, IsVisibleSource: "");

            textLevelsAchievement = new MyXamarinFunctions.MyText(TextSource: "TextAchievementSource", ColorSource: "ColorSource1", IsVisible: true, IsVisibleSource: "",
                ColorBorderSource: "", Transparency: 1, IsTransparentSource: "", Bold: true, FontSize: 2);

            textLevelsAverage = new MyXamarinFunctions.MyText(TextSource: "TextAverageSource", ColorSource: "ColorSource1", IsVisible: true, IsVisibleSource: "",
                ColorBorderSource: "", Transparency: 1, IsTransparentSource: "", Bold: true, FontSize: 2);

            textLevelsBest = new MyXamarinFunctions.MyText(TextSource: "TextBestSource", ColorSource: "ColorSource1", IsVisible: true, IsVisibleSource: "",
                ColorBorderSource: "", Transparency: 1, IsTransparentSource: "", Bold: true, FontSize: 2);

            // MeasureFirstItem sizes every row from the first row's measurement. The fixed
            // HeightRequest of 70 in the template keeps the rows consistent with it.
            collectionLevels = new CollectionView
            {
                SelectionMode = SelectionMode.Single,
                ItemSizingStrategy = ItemSizingStrategy.MeasureFirstItem
            };
            collectionLevels.SelectionChanged += OnCollectionViewSelectionChanged;
            // Only a one-way binding from "LevelsData"; the list never writes back.
            collectionLevels.SetBinding(ItemsView.ItemsSourceProperty, path: "LevelsData", mode: BindingMode.OneWay);
            SetBinding(ButtonLevelCommandProperty, new Binding("ButtonLevelCommand", BindingMode.Default));
            
            collectionLevels.ItemTemplate = new DataTemplate(() =>
            {
                // The column stars add up to 100, so each value is a percentage of the row width.
                // The odd columns hold content and the 1 % columns between them are spacers.
                var gridLevels = new MyXamarinFunctions.MyGrid(ColorSource: "", IsVisibleSource: "")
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

                var imageLevel = new MyXamarinFunctions.MyImage(NameSource: "ImageSource", ColorNameSource: "ColorContentSource", IsVisibleSource: "");
                var textLevelNumber = new MyXamarinFunctions.MyText(TextSource: "NumberSource", ColorSource: "ColorContentSource", IsVisible: true, IsVisibleSource: "",
                    ColorBorderSource: "", Transparency: 1, IsTransparentSource: "", Bold: false, FontSize: 3);
                var textLevelTime = new MyXamarinFunctions.MyText(TextSource: "RecordTimeSource", ColorSource: "ColorContentSource", IsVisible: true, IsVisibleSource: "",
                    ColorBorderSource: "", Transparency: 1, IsTransparentSource: "", Bold: true, FontSize: 3);
                var imageReplayLevel = new MyXamarinFunctions.MyImage(NameSource: "restart", ColorNameSource: "ColorContentSource", IsVisibleSource: "ReplayVisible");
                var imageStar1Level = new MyXamarinFunctions.MyImage(NameSource: "star_gold", ColorNameSource: "ColorContentSource", IsVisibleSource: "Star1Visible");
                var imageStar2Level = new MyXamarinFunctions.MyImage(NameSource: "star_gold", ColorNameSource: "ColorContentSource", IsVisibleSource: "Star2Visible");
                var imageStar3Level = new MyXamarinFunctions.MyImage(NameSource: "star_gold", ColorNameSource: "ColorContentSource", IsVisibleSource: "Star3Visible");

                // Content goes into columns 1, 3, 5, 7, 9, 11 and 13. Each one is bound to the
                // item, not the page, through the "...Source" and "...Visible" names.
                gridLevels.Children.Add(imageLevel, 1, 2, 0, 1);
                gridLevels.Children.Add(textLevelNumber, 3, 4, 0, 1);
                gridLevels.Children.Add(textLevelTime, 5, 6, 0, 1);
                gridLevels.Children.Add(imageReplayLevel, 7, 8, 0, 1);
                gridLevels.Children.Add(imageStar1Level, 9, 10, 0, 1);
                gridLevels.Children.Add(imageStar2Level, 11, 12, 0, 1);
                gridLevels.Children.Add(imageStar3Level, 13, 14, 0, 1);

                gridLevels.HeightRequest = 70;

                gridLevels.SetBinding(IsVisibleProperty, path: "LevelDataVisible", mode: BindingMode.Default);

                return gridLevels;
            });
            
            // Six 100-star columns separated by 1-star gaps give a total of 605. Each difficulty
            // button gets one 100-wide column, and the statistics texts span several.
            contentLevels = new MyXamarinFunctions.MyGrid(ColorSource: "", IsVisibleSource: "")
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

            // The frame spans all 11 columns of row 0, behind the three statistics texts added
            // after it.
            contentLevels.Children.Add(frameLevelsStatistics, 0, 11, 0, 1);
            contentLevels.Children.Add(textLevelsAchievement, 0, 3, 0, 1);
            contentLevels.Children.Add(textLevelsBest, 3, 8, 0, 1);
            contentLevels.Children.Add(textLevelsAverage, 8, 11, 0, 1);
            contentLevels.Children.Add(buttonDifficulty1, 0, 1, 2, 3);
            contentLevels.Children.Add(buttonDifficulty2, 2, 3, 2, 3);
            contentLevels.Children.Add(buttonDifficulty3, 4, 5, 2, 3);
            contentLevels.Children.Add(buttonDifficulty4, 6, 7, 2, 3);
            contentLevels.Children.Add(buttonDifficulty5, 8, 9, 2, 3);
            contentLevels.Children.Add(buttonDifficulty6, 10, 11, 2, 3);
            // The list spans the full width of row 1, which takes 85 of the 108 row stars.
            contentLevels.Children.Add(collectionLevels, 0, 11, 1, 2);

            panelLevels.Children.Add(contentLevels, 1, 6, 2, 3);

            // Covers the whole page. It is hidden at first because the dialog was created with
            // IsVisible false.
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
        /// Builds the settings grid. This panel is the one shown and hidden from the right by the
        /// "PanelParameters..." messages.
        /// </summary>
        private void InitPanelParameters()
        {
            // The title is plain localized text, upper-cased here, and not a binding path.
            textParametersTitle = new MyXamarinFunctions.MyText(TextSource: MyXamarinFunctions.Lang.Get.Parameters.ToUpper(), ColorSource: "ColorSource1", IsVisible: true, IsVisibleSource: "",
                ColorBorderSource: "ColorSource3", Transparency: 1, IsTransparentSource: "", Bold: true, FontSize: 4);

            buttonBackParameters = new MyXamarinFunctions.MyFlexButton(
                    NameSource: "back",  ColorSource: "ColorSource1",
                    TextSource: "", IsTextVisible: true, ColorTextSource: "",
                    CommandSource: "ButtonBackParametersCommand", ColorPressedSource: "",
                    IsVisible: true, IsVisibleSource: "",
                    IsImageHighLighted: true, ColorBackgroundSource: "",
                    ColorNameSource: "ColorSource5", PaddingWidth: 2, PaddingHeight: 2,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 3);

            buttonShopParameters = new MyXamarinFunctions.MyFlexButton
            (
                NameSource: "shop",  ColorSource: "ColorSource4",
                TextSource: MyXamarinFunctions.Lang.Get.Premium,
                IsTextVisible: false, ColorTextSource: "",
                CommandSource: "ButtonShopParametersCommand", ColorPressedSource: "ColorSource1",
                IsVisible: false, IsVisibleSource: "",
                IsImageHighLighted: false, ColorBackgroundSource: "ColorSource2",
                ColorNameSource: "", PaddingWidth: 20, PaddingHeight: 0,
                CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false,
                ImageRotationSource: 3
            );
            
            buttonRestorePurchase = new MyXamarinFunctions.MyFlexButton(
                    NameSource: "restart",  ColorSource: "ColorSource4",
                    TextSource: MyXamarinFunctions.Lang.Get.RestorePurchase, IsTextVisible: false, ColorTextSource: "",
                    CommandSource: "ButtonRestorePurchaseCommand", ColorPressedSource: "ColorSource1",
                    IsVisible: false, IsVisibleSource: "",
                    IsImageHighLighted: false, ColorBackgroundSource: "ColorSource2",
                    ColorNameSource: "", PaddingWidth: 20, PaddingHeight: 0,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 3);

            buttonRateParameters = new MyXamarinFunctions.MyFlexButton(
                    NameSource: "rate",  ColorSource: "ColorSource4",
                    TextSource: MyXamarinFunctions.Lang.Get.Rate, IsTextVisible: false, ColorTextSource: "",
                    CommandSource: "ButtonRateParametersCommand", ColorPressedSource: "ColorSource1",
                    IsVisible: false, IsVisibleSource: "",
                    IsImageHighLighted: false, ColorBackgroundSource: "ColorSource2",
                    ColorNameSource: "", PaddingWidth: 20, PaddingHeight: 0,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 3);
            
            buttonTheme = new MyXamarinFunctions.MyFlexButton(
                    NameSource: "theme",  ColorSource: "ColorSource4",
                    TextSource: MyXamarinFunctions.Lang.Get.Theme, IsTextVisible: false, ColorTextSource: "",
                    CommandSource: "ButtonThemeCommand", ColorPressedSource: "ColorSource1",
                    IsVisible: false, IsVisibleSource: "",
                    IsImageHighLighted: false, ColorBackgroundSource: "ColorSource2",
                    ColorNameSource: "", PaddingWidth: 20, PaddingHeight: 0,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 3);

            buttonSound = new MyXamarinFunctions.MyFlexButton(
                NameSource: "sound",
                ColorSource: "ColorSource4",
                TextSource: MyXamarinFunctions.Lang.Get.Sound,
                IsTextVisible: false,
                ColorTextSource: "",
                CommandSource: "ButtonSoundCommand",
                ColorPressedSource: "ColorSource1",
                IsVisible: false,
                IsVisibleSource: "",
                IsImageHighLighted: false, ColorBackgroundSource: "ColorSource2",
                ColorNameSource: "",
                PaddingWidth: 20, PaddingHeight: 0,
                CornerRadius: 15,
                Transparency: 66, ShadowRadius: 5,
                IsImageVisible: true, IsFlowDirectionRightToLeft: false, ColorShadowSource: "ImageSwitchSoundSource",
                ImageVisibleSource: false,
                ImageRotationSource: 3
            );

            buttonVibrations = new MyXamarinFunctions.MyFlexButton(
                NameSource: "vibration",
                ColorSource: "ColorSource4",
                TextSource: MyXamarinFunctions.Lang.Get.Vibration,
                IsTextVisible: false,
                ColorTextSource: "",
                CommandSource: "ButtonVibrationsCommand",
                ColorPressedSource: "ColorSource1",
                IsVisible: false,
                IsVisibleSource: "",
                IsImageHighLighted: false, ColorBackgroundSource: "ColorSource2",
                ColorNameSource: "",
                PaddingWidth: 20, PaddingHeight: 0,
                CornerRadius: 15,
                Transparency: 66, ShadowRadius: 5,
                IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "ImageSwitchVibrationsSource",
                ImageVisibleSource: false,
                ImageRotationSource: 3
            );
            
            buttonSleepingMode = new MyXamarinFunctions.MyFlexButton(
                    NameSource: "sleeping_mode",  ColorSource: "ColorSource4",
                    TextSource: MyXamarinFunctions.Lang.Get.SleepingMode, IsTextVisible: false, ColorTextSource: "",
                    CommandSource: "ButtonSleepingModeCommand", ColorPressedSource: "ColorSource1",
                    IsVisible: false, IsVisibleSource: "",
                    IsImageHighLighted: false, ColorBackgroundSource: "ColorSource2",
                    ColorNameSource: "", PaddingWidth: 20, PaddingHeight: 0,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "ImageSwitchSleepingModeSource", ImageVisibleSource: false, ImageRotationSource: 3);
            
            buttonNotifications = new MyXamarinFunctions.MyFlexButton(
                    NameSource: "notifications",  ColorSource: "ColorSource4",
                    TextSource: MyXamarinFunctions.Lang.Get.Notifications, IsTextVisible: false, ColorTextSource: "",
                    CommandSource: "ButtonNotificationsCommand", ColorPressedSource: "ColorSource1",
                    IsVisible: false, IsVisibleSource: "",
                    IsImageHighLighted: false, ColorBackgroundSource: "ColorSource2",
                    ColorNameSource: "", PaddingWidth: 20, PaddingHeight: 0,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "ImageSwitchNotificationsSource", ImageVisibleSource: false, ImageRotationSource: 3);
            
            buttonTutorial = new MyXamarinFunctions.MyFlexButton(
                    NameSource: "tutorial",  ColorSource: "ColorSource4",
                    TextSource: MyXamarinFunctions.Lang.Get.Tutorial, IsTextVisible: false, ColorTextSource: "",
                    CommandSource: "ButtonTutorialCommand", ColorPressedSource: "ColorSource1",
                    IsVisible: false, IsVisibleSource: "",
                    IsImageHighLighted: false, ColorBackgroundSource: "ColorSource2",
                    ColorNameSource: "", PaddingWidth: 20, PaddingHeight: 0,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 3);

            buttonSumba = new MyXamarinFunctions.MyFlexButton(
                    NameSource: "sumba",  ColorSource: "ColorSource4",
                    TextSource: MyXamarinFunctions.Lang.Get.Sumba, IsTextVisible: false, ColorTextSource: "",
                    CommandSource: "ButtonSumbaCommand", ColorPressedSource: "ColorSource1",
                    IsVisible: false, IsVisibleSource: "",
                    IsImageHighLighted: false, ColorBackgroundSource: "ColorSource2",
                    ColorNameSource: "", PaddingWidth: 20, PaddingHeight: 0,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: false, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 3);
            
            // The column stars add up to 100. The rows are a 140-star title row, then nine 83-star
            // button rows separated by 3-star gaps, 911 stars in all.
            panelParameters = new MyXamarinFunctions.MyGrid(ColorSource: "ColorSource3", IsVisibleSource: "PanelParametersVisible")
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
                        new RowDefinition { Height = new GridLength(83, GridUnitType.Star) }
                }
            };

            // The panel is added to the page before its children are placed.
            contentPage.Children.Add(panelParameters, MyXamarinFunctions.Tools.ConvertRectanglePercentage(0, 100, 0, 100, 100), AbsoluteLayoutFlags.All);
            // The title spans all five columns. The back button is placed in column 1 of the same
            // row, over the title.
            panelParameters.Children.Add(textParametersTitle, 0, 5, 0, 1);
            panelParameters.Children.Add(buttonBackParameters, 1, 2, 0, 1);
            // The buttons take the odd rows 1 to 17 and span the full width.
            panelParameters.Children.Add(buttonShopParameters, 0, 5, 1, 2);
            panelParameters.Children.Add(buttonRestorePurchase, 0, 5, 3, 4);
            panelParameters.Children.Add(buttonRateParameters, 0, 5, 5, 6);
            panelParameters.Children.Add(buttonTheme, 0, 5, 7, 8);
            panelParameters.Children.Add(buttonSound, 0, 5, 9, 10);
            panelParameters.Children.Add(buttonVibrations, 0, 5, 11, 12);
            panelParameters.Children.Add(buttonSleepingMode, 0, 5, 13, 14);
            panelParameters.Children.Add(buttonNotifications, 0, 5, 15, 16);
            panelParameters.Children.Add(buttonTutorial, 0, 5, 17, 18);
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
        /// Builds the pause dialog. Its first four difficulty buttons and their commands are shared
        /// with the levels panel.
        /// </summary>
        private void InitPanelPause()
        {
            panelPause = new MyXamarinFunctions.MyDialog(ColorSource: "ColorSource3", ColorsBarSource: "ColorSource1",
                TextTitleSource: "NORTAREN", ColorTitleSource: "ColorSource5", BarHeight: 12, ContentHeight: 88, BackgroundHeight: 100,
                IsVisibleSource: "PanelPauseVisible", IsVisible: true, BorderWidth: 5);
            
            // Uses the same "ButtonDifficulty1Command" as buttonDifficulty1 in the levels panel,
            // so both start the same board size.
            buttonNew1 = new MyXamarinFunctions.MyFlexButton(NameSource: "", ColorSource: "ColorSource1",
                    TextSource: "4x4", IsTextVisible: true, ColorTextSource: "",
                    CommandSource: "ButtonDifficulty1Command", ColorPressedSource: "ColorSource4",
                    IsVisible: true, IsVisibleSource: "",
                    IsImageHighLighted: true, ColorBackgroundSource: "ColorSource5",
                    ColorNameSource: "", PaddingWidth: 10, PaddingHeight: 10,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 3);

            buttonNew2 = new MyXamarinFunctions.MyFlexButton(NameSource: "", ColorSource: "ColorSource1",
                    TextSource: "5x5", IsTextVisible: true, ColorTextSource: "",
                    CommandSource: "ButtonDifficulty2Command", ColorPressedSource: "ColorSource4",
                    IsVisible: true, IsVisibleSource: "",
                    IsImageHighLighted: true, ColorBackgroundSource: "ColorSource5",
                    ColorNameSource: "", PaddingWidth: 10, PaddingHeight: 10,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 3);

            buttonNew3 = new MyXamarinFunctions.MyFlexButton(NameSource: "", ColorSource: "ColorSource1",
                    TextSource: "6x6", IsTextVisible: true, ColorTextSource: "",
                    CommandSource: "ButtonDifficulty3Command", ColorPressedSource: "ColorSource4",
                    IsVisible: true, IsVisibleSource: "",
                    IsImageHighLighted: true, ColorBackgroundSource: "ColorSource5",
                    ColorNameSource: "", PaddingWidth: 10, PaddingHeight: 10,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 3);

            buttonNew4 = new MyXamarinFunctions.MyFlexButton(NameSource: "", ColorSource: "ColorSource1",
                    TextSource: "7x7", IsTextVisible: true, ColorTextSource: "",
                    CommandSource: "ButtonDifficulty4Command", ColorPressedSource: "ColorSource4",
                    IsVisible: true, IsVisibleSource: "",
                    IsImageHighLighted: true, ColorBackgroundSource: "ColorSource5",
                    ColorNameSource: "", PaddingWidth: 10, PaddingHeight: 10,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 3);

            buttonNew5 = new MyXamarinFunctions.MyFlexButton(NameSource: "", ColorSource: "ColorSource1",
                    TextSource: "8x8", IsTextVisible: true, ColorTextSource: "",
                    CommandSource: "ButtonDifficulty5Command", ColorPressedSource: "ColorSource4",
                    IsVisible: true, IsVisibleSource: "",
                    IsImageHighLighted: true, ColorBackgroundSource: "ColorSource5",
                    ColorNameSource: "", PaddingWidth: 10, PaddingHeight: 10,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 3);

            buttonNew6 = new MyXamarinFunctions.MyFlexButton(NameSource: "", ColorSource: "ColorSource1",
                    TextSource: "9x9", IsTextVisible: true, ColorTextSource: "",
                    CommandSource: "ButtonDifficulty6Command", ColorPressedSource: "ColorSource4",
                    IsVisible: true, IsVisibleSource: "",
                    IsImageHighLighted: true, ColorBackgroundSource: "ColorSource5",
                    ColorNameSource: "", PaddingWidth: 10, PaddingHeight: 10,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 3);

            buttonResume = new MyXamarinFunctions.MyFlexButton(NameSource: "play", ColorSource: "ColorSource1",
                    TextSource: MyXamarinFunctions.Lang.Get.Resume, IsTextVisible: true, ColorTextSource: "",
                    CommandSource: "ButtonResumeCommand", ColorPressedSource: "ColorSource4",
                    IsVisible: true, IsVisibleSource: "",
                    IsImageHighLighted: true, ColorBackgroundSource: "ColorSource5",
                    ColorNameSource: "", PaddingWidth: 10, PaddingHeight: 10,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 3);

            buttonRestart = new MyXamarinFunctions.MyFlexButton(NameSource: "restart", ColorSource: "ColorSource1",
                    TextSource: MyXamarinFunctions.Lang.Get.Retry, IsTextVisible: true, ColorTextSource: "",
                    CommandSource: "ButtonRestartCommand", ColorPressedSource: "ColorSource4",
                    IsVisible: true, IsVisibleSource: "",
                    IsImageHighLighted: true, ColorBackgroundSource: "ColorSource5",
                    ColorNameSource: "", PaddingWidth: 10, PaddingHeight: 10,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 3);

            textCurrentBoard = new MyXamarinFunctions.MyText(TextSource: MyXamarinFunctions.Lang.Get.CurrentBoard.ToUpper(), ColorSource: "ColorSource3", IsVisible: true, IsVisibleSource: "",
                ColorBorderSource: "", Transparency: 1, IsTransparentSource: "", Bold: true, FontSize: 3);

            textNewBoard = new MyXamarinFunctions.MyText(TextSource: MyXamarinFunctions.Lang.Get.NewBoard.ToUpper(), ColorSource: "ColorSource3", IsVisible: true, IsVisibleSource: "",
                ColorBorderSource: "", Transparency: 1, IsTransparentSource: "", Bold: true, FontSize: 3);
            
            // Columns are 5/40/10/40/5 and the rows add up to 100. The size buttons sit in pairs
            // in columns 1 and 3, and the headings and full-width buttons span columns 1 to 3.
            contentPause = new MyXamarinFunctions.MyGrid(ColorSource: "", IsVisibleSource: "")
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

            // The content goes into column span 2-5 and row 2 of the dialog. The rate, shop and
            // won dialogs use the same cell.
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
        /// Builds the rating dialog. Its back button reuses "ButtonBackCommand" from the levels
        /// dialog.
        /// </summary>
        private void InitPanelRate()
        {
            panelRate = new MyXamarinFunctions.MyDialog(ColorSource: "ColorSource3", ColorsBarSource: "ColorSource1",
                TextTitleSource: MyXamarinFunctions.Lang.Get.Rate.ToUpper(), ColorTitleSource: "ColorSource1", BarHeight: 12, ContentHeight: 40, BackgroundHeight: 80,
                IsVisibleSource: "PanelRateVisible", IsVisible: true, BorderWidth: 4);

            buttonBackRate = new MyXamarinFunctions.MyFlexButton(
                NameSource: "back",  ColorSource: "ColorSource1",
                TextSource: "", IsTextVisible: true, ColorTextSource: "",
                CommandSource: "ButtonBackCommand", ColorPressedSource: "",
                IsVisible: true, IsVisibleSource: "",
                IsImageHighLighted: true, ColorBackgroundSource: "",
                ColorNameSource: "ColorSource5", PaddingWidth: 2, PaddingHeight: 25,
                CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 3);

            panelRate.Children.Add(buttonBackRate, 2, 3, 1, 2);

            buttonRate = new MyXamarinFunctions.MyFlexButton(
                    NameSource: "thumb_up", ColorSource: "ColorSource1",
                    TextSource: MyXamarinFunctions.Lang.Get.Rate.ToUpper(), IsTextVisible: true, ColorTextSource: "",
                    CommandSource: "ButtonRateCommand", ColorPressedSource: "ColorSource4",
                    IsVisible: true, IsVisibleSource: "",
                    IsImageHighLighted: true, ColorBackgroundSource: "ColorSource5",
                    ColorNameSource: "", PaddingWidth: 2, PaddingHeight: 10,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 3);

            // The code point is outside the Basic Multilingual Plane, so it needs
            // char.ConvertFromUtf32 to produce a two-char string; a single char literal cannot
            // hold it.
            textRate = new MyXamarinFunctions.MyText(TextSource: MyXamarinFunctions.Lang.Get.Rate1 + "\n\n" + MyXamarinFunctions.Lang.Get.Rate2 + " " + char.ConvertFromUtf32(0x1F64F), ColorSource: "ColorSource4", IsVisible: true, IsVisibleSource: "",
                ColorBorderSource: "", Transparency: 1, IsTransparentSource: "", Bold: true, FontSize: 3);

            // A single column with rows 1/40/1/13/1, 56 stars in all. The text takes row 1 and the
            // button row 3.
            contentRate = new MyXamarinFunctions.MyGrid(ColorSource: "", IsVisibleSource: "")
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
        /// The popup is added after every other panel, so it draws above all of them.
        /// </summary>
        private void InitPanelPopup()
        {
            panelPopup = new MyXamarinFunctions.MyPopup(ColorSource: "ColorSource3", ColorLine: "ColorSource1",
                TextTitleSource: "TextPopupTitleSource", ColorTitleSource: "ColorSource1",
                BackgroundHeight: 80,
                IsVisibleSource: "PanelPopupVisible", IsVisible: true, BorderWidth: 4);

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
        /// Builds the premium shop dialog. It has its own back command, "ButtonBackShopCommand".
        /// </summary>
        private void InitPanelShop()
        {
            panelShop = new MyXamarinFunctions.MyDialog(ColorSource: "ColorSource3", ColorsBarSource: "ColorSource1",
                TextTitleSource: MyXamarinFunctions.Lang.Get.Premium.ToUpper(), ColorTitleSource: "ColorSource1", BarHeight: 12, ContentHeight: 60, BackgroundHeight: 80,
                IsVisibleSource: "PanelShopVisible", IsVisible: true, BorderWidth: 4);

            buttonBackShop = new MyXamarinFunctions.MyFlexButton(
                NameSource: "back",  ColorSource: "ColorSource1",
                TextSource: "", IsTextVisible: true, ColorTextSource: "",
                CommandSource: "ButtonBackShopCommand", ColorPressedSource: "",
                IsVisible: true, IsVisibleSource: "",
                IsImageHighLighted: true, ColorBackgroundSource: "",
                ColorNameSource: "ColorSource5", PaddingWidth: 2, PaddingHeight: 25,
                CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 3);

            panelShop.Children.Add(buttonBackShop, 2, 3, 1, 2);

            buttonBuy = new MyXamarinFunctions.MyFlexButton(
                    NameSource: "",  ColorSource: "ColorSource1",
                    TextSource: "ButtonBuySource", IsTextVisible: true, ColorTextSource: "",
                    CommandSource: "ButtonBuyCommand", ColorPressedSource: "ColorSource4",
                    IsVisible: true, IsVisibleSource: "",
                    IsImageHighLighted: true, ColorBackgroundSource: "ColorSource5",
                    ColorNameSource: "", PaddingWidth: 2, PaddingHeight: 2,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 3);

            textShop1 = new MyXamarinFunctions.MyText(TextSource: MyXamarinFunctions.Lang.Get.RemoveAds, ColorSource: "ColorSource4", IsVisible: false, IsVisibleSource: "",
                ColorBorderSource: "", Transparency: 1, IsTransparentSource: "", Bold: true, FontSize: 3);

            textShop2 = new MyXamarinFunctions.MyText(TextSource: MyXamarinFunctions.Lang.Get.UnlockDifficulties, ColorSource: "ColorSource4", IsVisible: false, IsVisibleSource: "",
                ColorBorderSource: "", Transparency: 1, IsTransparentSource: "", Bold: true, FontSize: 3);

            textShop3 = new MyXamarinFunctions.MyText(TextSource: MyXamarinFunctions.Lang.Get.UnlockGrids, ColorSource: "ColorSource4", IsVisible: false, IsVisibleSource: "",
                ColorBorderSource: "", Transparency: 1, IsTransparentSource: "", Bold: true, FontSize: 3);

            textShop4 = new MyXamarinFunctions.MyText(TextSource: MyXamarinFunctions.Lang.Get.UnlockHints, ColorSource: "ColorSource4", IsVisible: false, IsVisibleSource: "",
                ColorBorderSource: "", Transparency: 1, IsTransparentSource: "", Bold: true, FontSize: 3);

            imageShop1 = new MyXamarinFunctions.MyImage(NameSource: "ads", ColorNameSource: "ColorSource4", IsVisibleSource: "");
            imageShop2 = new MyXamarinFunctions.MyImage(NameSource: "difficulty", ColorNameSource: "ColorSource4", IsVisibleSource: "");
            imageShop3 = new MyXamarinFunctions.MyImage(NameSource: "grid", ColorNameSource: "ColorSource4", IsVisibleSource: "");
            imageShop4 = new MyXamarinFunctions.MyImage(NameSource: "hint", ColorNameSource: "ColorSource4", IsVisibleSource: "");

            // Icons go in column 1 (15 %) and texts in column 3 (73 %) across four 10-star rows.
            // The buy button spans columns 1 to 3 in the 7-star row 9.
            contentShop = new MyXamarinFunctions.MyGrid(ColorSource: "", IsVisibleSource: "")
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
        /// Builds the victory dialog. It shows the same difficulty and timer paths as the game bar,
        /// along with stars and follow-up actions.
        /// </summary>
        private void InitPanelWon()
        {
            panelWon = new MyXamarinFunctions.MyDialog(ColorSource: "ColorSource3", ColorsBarSource: "ColorSource1",
                TextTitleSource: MyXamarinFunctions.Lang.Get.YouWon.ToUpper() + "!", ColorTitleSource: "ColorSource1", BarHeight: 12, ContentHeight: 75, BackgroundHeight: 90,
                IsVisibleSource: "PanelWonVisible", IsVisible: true, BorderWidth: 5);

            buttonChangeLevel = new MyXamarinFunctions.MyFlexButton(
                    NameSource: "",  ColorSource: "ColorSource1",
                    TextSource: MyXamarinFunctions.Lang.Get.ChangeLevel, IsTextVisible: true, ColorTextSource: "",
                    CommandSource: "ButtonChangeLevelCommand", ColorPressedSource: "ColorSource4",
                    IsVisible: true, IsVisibleSource: "ButtonChangeLevelVisible",
                    IsImageHighLighted: true, ColorBackgroundSource: "",
                    ColorNameSource: "", PaddingWidth: 2, PaddingHeight: 2,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 4);

            buttonNextGame = new MyXamarinFunctions.MyFlexButton(
                    NameSource: "",  ColorSource: "ColorSource1",
                    TextSource: "ButtonNextGameWonSource", IsTextVisible: true, ColorTextSource: "",
                    CommandSource: "ButtonNextGameCommand", ColorPressedSource: "ColorSource4",
                    IsVisible: true, IsVisibleSource: "",
                    IsImageHighLighted: true, ColorBackgroundSource: "",
                    ColorNameSource: "", PaddingWidth: 2, PaddingHeight: 2,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: false, ImageRotationSource: 4);
            
            buttonRateWon = new MyXamarinFunctions.MyFlexButton(
                    NameSource: "rate",  ColorSource: "ColorSource1",
                    TextSource: MyXamarinFunctions.Lang.Get.Rate, IsTextVisible: true, ColorTextSource: "",
                    CommandSource: "ButtonRateWonCommand", ColorPressedSource: "ColorSource4",
                    IsVisible: true, IsVisibleSource: "",
                    IsImageHighLighted: true, ColorBackgroundSource: "",
                    ColorNameSource: colorIconsPressed, PaddingWidth: 2, PaddingHeight: 2,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: true, ImageRotationSource: 2);

            buttonShare = new MyXamarinFunctions.MyFlexButton(
                    NameSource: "share",  ColorSource: "ColorSource1",
                    TextSource: MyXamarinFunctions.Lang.Get.Share, IsTextVisible: true, ColorTextSource: "",
                    CommandSource: "ButtonShareCommand", ColorPressedSource: "ColorSource4",
                    IsVisible: true, IsVisibleSource: "",
                    IsImageHighLighted: true, ColorBackgroundSource: "",
                    ColorNameSource: colorIconsPressed, PaddingWidth: 2, PaddingHeight: 2,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: true, ImageRotationSource: 2);

            buttonShop = new MyXamarinFunctions.MyFlexButton(
                    NameSource: "shop",  ColorSource: "ColorSource1",
                    TextSource: MyXamarinFunctions.Lang.Get.Shop, IsTextVisible: true, ColorTextSource: "",
                    CommandSource: "ButtonShopCommand", ColorPressedSource: "ColorSource4",
                    IsVisible: true, IsVisibleSource: "",
                    IsImageHighLighted: true, ColorBackgroundSource: "",
                    ColorNameSource: colorIconsPressed, PaddingWidth: 2, PaddingHeight: 2,
                    CornerRadius: 15, Transparency: 66, ShadowRadius: 5,
                    IsImageVisible: true, IsFlowDirectionRightToLeft: true, ColorShadowSource: "", ImageVisibleSource: true, ImageRotationSource: 2);

            imageDifficulty = new MyXamarinFunctions.MyImage(NameSource: "difficulty", ColorNameSource: "ColorSource3", IsVisibleSource: "");
            imageReplayGame = new MyXamarinFunctions.MyImage(NameSource: "restart", ColorNameSource: "ColorSource5", IsVisibleSource: "ImageReplayVisible");
            // Aligned to the end of its cell, while imageStar3 is aligned to the start, which
            // pulls the three stars toward the centre.
            imageStar1 = new MyXamarinFunctions.MyImage(NameSource: "ImageStar1Source", ColorNameSource: "ColorSource5", IsVisibleSource: "")
            {
                HorizontalOptions = LayoutOptions.End
            };
            imageStar2 = new MyXamarinFunctions.MyImage(NameSource: "ImageStar2Source", ColorNameSource: "ColorSource5", IsVisibleSource: "");
            imageStar3 = new MyXamarinFunctions.MyImage(NameSource: "ImageStar3Source", ColorNameSource: "ColorSource5", IsVisibleSource: "")
            {
                HorizontalOptions = LayoutOptions.Start
            };
            imageTime = new MyXamarinFunctions.MyImage(NameSource: "chronometer", ColorNameSource: "ColorSource3", IsVisibleSource: "");
            
            textDifficultyWon = new MyXamarinFunctions.MyText(TextSource: "TextDifficultySource", ColorSource: "ColorSource3", IsVisible: true, IsVisibleSource: "",
                ColorBorderSource: "", Transparency: 1, IsTransparentSource: "", Bold: true, FontSize: 4);

            textTime = new MyXamarinFunctions.MyText(TextSource: "TextTimerSource", ColorSource: "ColorSource3", IsVisible: true, IsVisibleSource: "",
                ColorBorderSource: "", Transparency: 1, IsTransparentSource: "", Bold: true, FontSize: 4);

            frameWonStatistics = new MyXamarinFunctions.MyFrame(ColorSource: "ColorSource3", IsVisible: false, IsVisibleSource: "");

            textWonAchievement = new MyXamarinFunctions.MyText(TextSource: "TextAchievementSource", ColorSource: "ColorSource2", IsVisible: true, IsVisibleSource: "",
                ColorBorderSource: "", Transparency: 1, IsTransparentSource: "", Bold: true, FontSize: 2);

            textWonAverage = new MyXamarinFunctions.MyText(TextSource: "TextAverageSource", ColorSource: "ColorSource2", IsVisible: true, IsVisibleSource: "",
                ColorBorderSource: "", Transparency: 1, IsTransparentSource: "", Bold: true, FontSize: 2);

            textWonBest = new MyXamarinFunctions.MyText(TextSource: "TextBestSource", ColorSource: "ColorSource2", IsVisible: true, IsVisibleSource: "",
                ColorBorderSource: "", Transparency: 1, IsTransparentSource: "", Bold: true, FontSize: 2);

            // Columns alternate 3-star gaps with 13-star content and total 99. Three-column spans
            // such as 1-4, 5-8 and 9-12 each cover two content columns and one gap.
            contentWon = new MyXamarinFunctions.MyGrid(ColorSource: "", IsVisibleSource: "")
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

            contentWon.Children.Add(textWonAchievement, 1, 4, 0, 1);
            contentWon.Children.Add(textWonAverage, 5, 8, 0, 1);
            contentWon.Children.Add(textWonBest, 9, 12, 0, 1);
            contentWon.Children.Add(imageDifficulty, 1, 2, 2, 3);
            // Spans the same row as imageDifficulty and is added after it, so the text draws over
            // the icon's cell. The time row works the same way.
            contentWon.Children.Add(textDifficultyWon, 1, 12, 2, 3);
            contentWon.Children.Add(imageTime, 1, 2, 4, 5);
            contentWon.Children.Add(textTime, 1, 12, 4, 5);
            // The replay icon sits in a single column inside the span covered by textTime.
            contentWon.Children.Add(imageReplayGame, 8, 9, 4, 5);
            contentWon.Children.Add(imageStar1, 1, 4, 6, 7);
            contentWon.Children.Add(imageStar2, 5, 8, 6, 7);
            contentWon.Children.Add(imageStar3, 9, 12, 6, 7);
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
            // The order sets both the dependencies and the drawing order. Page fields come first,
            // then the game layer, then the panels, with the popup added last and so on top.
            InitPage();
            InitPanelGame(); ;
            InitPanelParameters();
            InitPanelPause();
            InitPanelWon();
            InitPanelLevels();
            InitPanelRate();
            InitPanelShop();
            InitPanelPopup();
            // Subscribes only after every panel exists, because the handlers reach panel fields
            // directly.
            InitMessaging();
            // The size command is bound here, but it is only invoked once the first SizeChanged
            // gives real dimensions.
            SetBinding(ScreenSizeProperty, new Binding("ScreenSizeCommand", BindingMode.Default));
            // Build the page.
            var contentView = new ContentView
            {
                Content = contentPage
            };

            // The handler reads the page's own Width and Height, not the content view's.
            contentView.SizeChanged += OnPageSizeChanged;

            Content = contentView;
        }

        /// <summary>
        /// Runs its body only once, on the first size change. Later rotations or resizes leave
        /// these heights unchanged.
        /// </summary>
        private void OnPageSizeChanged(object sender, EventArgs args)
        {
            if (!areSizesInitialized)
            {
                // The width and height are sent as strings made with the current culture, so the
                // receiver must parse them using the same culture.
                ScreenSizeCommand.Execute(new string[] { Width.ToString(), Height.ToString() });

                // Heights are fractions of the page height. For a page 800 high, the tutorial is
                // 80, the popup title 96 and the popup images and button 80.
                panelTutorial.HeightRequest = Height * 0.1;

                panelPopup.textTitle.HeightRequest = Height * 0.12;
                panelPopup.imagePopup1.HeightRequest = Height * 0.1;
                panelPopup.imagePopup2.HeightRequest = Height * 0.1;
                panelPopup.buttonPopup.HeightRequest = Height * 0.1;
                panelPopup.buttonPopup.MinimumHeightRequest = Height * 0.1;

                areSizesInitialized = true;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press after the model handles it. When none of
            // these four panels is showing, false lets the platform perform its default back
            // action.
            if (panelParameters.IsVisible || panelPause.IsVisible || panelPopup.IsVisible || panelWon.IsVisible)
            {
                (Application.Current as App).model.OnButtonBack();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Maps message names to panel animations. Senders use a plain object type, so any sender
        /// with a matching name triggers them.
        /// </summary>
        private void InitMessaging()
        {
            //-------------------------------------------------------------------------------
            //    Parameters
            //-------------------------------------------------------------------------------

            MessagingCenter.Subscribe<object>(this, "PanelParametersHideFromRight",
              sender =>
              {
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
                  textTutorial.ShowFromLeft();
              });

            MessagingCenter.Subscribe<object>(this, "TextTutorialHideFromRight",
              sender =>
              {
                  textTutorial.HideFromRight();
              });

            // Both purchase-related buttons are deactivated together.
            MessagingCenter.Subscribe<object>(this, "ButtonShopParametersDeactivate",
              sender =>
              {
                  buttonShopParameters.Deactivate();
                  buttonRestorePurchase.Deactivate();
              });
            
            MessagingCenter.Subscribe<object>(this, "CollectionLevelsScroll",
            sender =>
            {
                // The saved "playLevel" value, 0 if unset, is used as the list index. A group
                // index of -1 means the list is ungrouped, and passing false jumps without
                // animation.
                collectionLevels.ScrollTo(Preferences.Get("playLevel", 0), -1, ScrollToPosition.MakeVisible, false);
            });

            MessagingCenter.Subscribe<object>(this, "ImageThumbAnimate",
            sender =>
            {
                // The swipe distance is 6 % of the page height, e.g. 48 for a page 800 high, and
                // 500 is passed as the second argument.
                imageThumb.SwipeDemoUpDown(Height * 0.06, 500);
            });


        }
    }
}
