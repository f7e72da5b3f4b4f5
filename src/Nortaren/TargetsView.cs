/*
 * Draws a board's numbered targets as a grid of rounded tiles on a SkiaSharp canvas and reports
 * which tile a touch is released on. The board, five colours, a refresh flag and a command arrive
 * through bindings made in the constructor. A change to the board, colours or flag goes through
 * InvalidateSurfaceOnChange, which requests a repaint. OnPaintSurface derives the grid layout from
 * the board size and the surface pixels and stores it in fields. OnTouch and the two rectangle
 * helpers reuse those fields, so hit testing follows the last painted layout.
 */
using MyXamarinFunctions;
using System;
using System.Windows.Input;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace Nortaren
{
    class TargetsView : SKCanvasView
    {
        #region Constructor
        public TargetsView() : base()
        {
            EnableTouchEvents = true;

            // The gap between neighbouring tiles is a tenth of a tile's width or height.
            targetMargin = 0.1f;
            // The paths name properties on the view's BindingContext. No source is given, so the
            // values follow whatever context the view has.
            SetBinding(ActiveBoardProperty, new Binding("ActiveBoard"));
            SetBinding(Color1Property, new Binding("ColorSource1"));
            SetBinding(Color2Property, new Binding("ColorSource2"));
            SetBinding(Color3Property, new Binding("ColorSource3"));
            SetBinding(Color4Property, new Binding("ColorSource4"));
            SetBinding(Color5Property, new Binding("ColorSource5"));
            SetBinding(RefreshViewProperty, new Binding("RefreshView"));
            SetBinding(TargetCommandProperty, new Binding("TargetCommand"));

            paintText = new SKPaint
            {
                IsAntialias = true,
                IsStroke = false,
                FakeBoldText = true,
                TextAlign = SKTextAlign.Center
            };
            // The typeface is loaded once per view from the ICustomFont service. That service must
            // be registered before the first TargetsView is built.
            var customFont = DependencyService.Get<ICustomFont>();
            paintText.Typeface = customFont.GetCustomFont("Rubik-Medium.ttf");
        }
        #endregion

        #region OnPaint
        protected override void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            // Only board sizes 4 to 9 have a layout. For any other size the method returns before
            // the layout fields are written, so they keep the values of the last valid paint.
            if (ActiveBoard == null || ActiveBoard.size < 4 || ActiveBoard.size > 9) { return; }

            boardSize = ActiveBoard.size;

            surfaceWidth = e.Info.Width;
            surfaceHeight = e.Info.Height;

            // Each size maps to a fixed grid of columns by rows: 4 to 4×2, 5 to 6×2, 6 to 9×2, 7
            // to 8×3, 8 to 11×3 and 9 to 10×4. Targets are placed row by row, so index j sits in
            // column j % nbColumns and row floor(j / nbColumns). With size 5, index 7 is column 1
            // of row 1.
            switch (boardSize)
            {
                case 4:
                    nbColumns = 4;
                    nbRows = 2;
                    break;

                case 5:
                    nbColumns = 6;
                    nbRows = 2;
                    break;

                case 6:
                    nbColumns = 9;
                    nbRows = 2;
                    break;

                case 7:
                    nbColumns = 8;
                    nbRows = 3;
                    break;

                case 8:
                    nbColumns = 11;
                    nbRows = 3;
                    break;

                case 9:
                    nbColumns = 10;
                    nbRows = 4;
                    break;
            }

            // n tiles plus n−1 gaps of targetMargin tile lengths fill the surface exactly. With a
            // 420 px surface and 2 rows, 420 / 2.1 gives 200 px tiles and a 20 px gap, and 200 +
            // 20 + 200 = 420.
            targetHeight = (float)surfaceHeight / (nbRows + (nbRows - 1) * targetMargin);
            targetWidth = (float)surfaceWidth / (nbColumns + (nbColumns - 1) * targetMargin);

            interTargetHeightMargin = targetMargin * targetHeight;
            interTargetWidthMargin = targetMargin * targetWidth;

            // The paints of the last draw are released before new ones are made.
            color1?.Dispose();
            color3?.Dispose();
            color5?.Dispose();
            color1 = new SKPaint
            {
                Color = Color1.ToSKColor()
            };

            color3 = new SKPaint
            {
                Color = Color3.ToSKColor()
            };

            color5 = new SKPaint
            {
                Color = Color5.ToSKColor()
            };

            canvas = e.Surface.Canvas;
            canvas.Clear();

            // Two thirds of the smaller tile side lets labels fit in both tall and wide tiles.
            paintText.TextSize = (float)Math.Min((float)targetHeight * 0.67f, (float)targetWidth * 0.67f);
            var bounds = new SKRect();
            paintText.MeasureText("99", ref bounds);

            // MidY of the two-digit sample is the middle of the glyphs relative to the baseline,
            // and it is negative because glyphs rise above it. Subtracting it from the tile's
            // vertical centre lowers the baseline so the digits sit centred.
            var offset = bounds.MidY;

            // The background uses Color1. Used tiles are filled with the same paint, so only their
            // text and strike line stand out.
            canvas.DrawRect(new SKRect(0, 0, surfaceWidth, surfaceHeight), color1);

            for (int j = 0; j < ActiveBoard.targets.Length; j++)
            {
                // The error target takes precedence over the used or unused state and is drawn in
                // Color5 with Color1 text.
                if (j == ActiveBoard.errorTarget)
                {
                    canvas.DrawRoundRect(new SKRoundRect(GetPositionFrameTarget(j), 45, 45), color5);
                    paintText.Color = Color1.ToSKColor();
                    // x is the tile centre, column × (tile width + gap) + half a tile. y is the
                    // tile top plus half a tile height, minus the glyph offset.
                    canvas.DrawText(ActiveBoard.targets[j].value.ToString(), (float)targetWidth * (j % nbColumns + 0.5f) + interTargetWidthMargin * (j % nbColumns), (targetHeight + interTargetHeightMargin) * (float)Math.Floor((double)j / nbColumns) + (float)targetHeight / 2f - offset, paintText);
                }
                else
                {
                    var pos = GetPositionFrameTarget(j);
                    // An unused target gets a Color3 tile with Color1 text. A used one falls to
                    // the else branch: background-coloured tile, Color2 text and a Color5
                    // diagonal.
                    if (ActiveBoard.targets[j].IsUnused())
                    {
                        canvas.DrawRoundRect(new SKRoundRect(pos, 45, 45), color3);
                        paintText.Color = Color1.ToSKColor();
                        canvas.DrawText(ActiveBoard.targets[j].value.ToString(), (float)targetWidth * (j % nbColumns + 0.5f) + interTargetWidthMargin * (j % nbColumns), (targetHeight + interTargetHeightMargin) * (float)Math.Floor((double)j / nbColumns) + (float)targetHeight / 2f - offset, paintText);
                    }
                    else
                    {
                        canvas.DrawRoundRect(new SKRoundRect(pos, 45, 45), color1);
                        paintText.Color = Color2.ToSKColor();
                        canvas.DrawText(ActiveBoard.targets[j].value.ToString(), (float)targetWidth * (j % nbColumns + 0.5f) + interTargetWidthMargin * (j % nbColumns), (targetHeight + interTargetHeightMargin) * (float)Math.Floor((double)j / nbColumns) + (float)targetHeight / 2f - offset, paintText);
                        // DrawLine uses this stroke width. The error tile drawn with the same
                        // paint is filled, so its shape does not change.
                        color5.StrokeWidth = pos.Height * 0.1f;
                        var strokeDisp = pos.Height * 0.1f;
                        // The diagonal runs from bottom-left to top-right, inset from each corner
                        // by a tenth of the tile height.
                        canvas.DrawLine(new SKPoint(pos.Left + strokeDisp, pos.Bottom - strokeDisp), new SKPoint(pos.Right - strokeDisp, pos.Top + strokeDisp), color5);
                    }

                }
            }
        }

        /// <summary>
        /// Shared change callback of the bindable properties. InvalidateSurface schedules a new
        /// OnPaintSurface, so a changed board, colour or refresh flag is redrawn.
        /// </summary>
        static void InvalidateSurfaceOnChange(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (TargetsView)bindable;
            if (oldValue != newValue)
                view.InvalidateSurface();
        }
        #endregion

        #region Touch
        /// <summary>
        /// Only the Released action selects a target. Each target whose hit rectangle holds the
        /// point runs TargetCommand with its index in a one-element string array. Marking every
        /// event handled keeps the view receiving the rest of the gesture, including the release.
        /// </summary>
        protected override void OnTouch(SKTouchEventArgs e)
        {
            if (e.ActionType == SKTouchAction.Released)
            {
                for (int i = 0; i < ActiveBoard.targets.Length; i++)
                {
                    if (GetPositionButtonTarget(i).Contains(e.Location))
                    {
                        TargetCommand.Execute(new string[] { i.ToString() });
                    }
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// The hit rectangle is the tile frame grown by half a gap on each side, so neighbouring
        /// hit areas meet in the middle of the gap. With 200 px tiles and a 20 px gap, row 1's
        /// frame spans 220 to 420 and its hit area 210 to 430, meeting row 0's at 210.
        /// </summary>
        protected SKRect GetPositionButtonTarget(int t)
        {
            return new SKRect(
                (float)targetWidth * (t % nbColumns) + interTargetWidthMargin * (t % nbColumns) - interTargetWidthMargin * 0.5f,
                (targetHeight + interTargetHeightMargin) * (float)Math.Floor((double)t / nbColumns) - interTargetHeightMargin * 0.5f,
                (float)targetWidth * (t % nbColumns + 1) + interTargetWidthMargin * (t % nbColumns) + interTargetWidthMargin * 0.5f,
                (float)targetHeight * (float)((double)Math.Floor((double)t / nbColumns) + 1) + interTargetHeightMargin * (float)Math.Floor((double)t / nbColumns) + interTargetHeightMargin * 0.5f);
        }
        /// <summary>
        /// The left and top are column or row × (tile + gap), and the frame extends one tile from
        /// there. The bottom expression equals top + tile height.
        /// </summary>
        protected SKRect GetPositionFrameTarget(int t)
        {
            return new SKRect(
                (float)targetWidth * (t % nbColumns) + interTargetWidthMargin * (t % nbColumns),
                (targetHeight + interTargetHeightMargin) * (float)Math.Floor((double)t / nbColumns),
                (float)targetWidth * (t % nbColumns + 1) + interTargetWidthMargin * (t % nbColumns),
                (float)targetHeight * (float)((double)Math.Floor((double)t / nbColumns) + 1) + interTargetHeightMargin * (float)Math.Floor((double)t / nbColumns));
        }

        protected int GetTargetIndex()
        {
            return 0;
        }
        #endregion

        #region Fields
        /// <summary>
        /// Layout written by OnPaintSurface and read by the touch handler and rectangle helpers.
        /// </summary>
        float targetHeight;
        float interTargetHeightMargin;
        float targetWidth;
        float interTargetWidthMargin;
        readonly float targetMargin;
        int boardSize;
        int nbColumns;
        int nbRows;
        int surfaceHeight;
        int surfaceWidth;

        SKCanvas canvas;

        /// <summary>
        /// These paints are rebuilt on every paint from the bindable colours. Color2 is applied
        /// only as a text colour on paintText.
        /// </summary>
        SKPaint color1;
        SKPaint color3;
        SKPaint color5;

        /// <summary>
        /// Created once in the constructor. Its colour and size are changed during each paint.
        /// </summary>
        readonly SKPaint paintText;
        #endregion

        #region Bindable Properties
        public ICommand TargetCommand
        {
            get { return (ICommand)GetValue(TargetCommandProperty); }
            set { SetValue(TargetCommandProperty, value); }
        }

        /// <summary>
        /// Registered without a change callback, so rebinding the command does not repaint.
        /// </summary>
        public static readonly BindableProperty TargetCommandProperty =
            BindableProperty.Create(nameof(TargetCommand), typeof(ICommand), typeof(TargetsView));

        /// <summary>
        /// Does nothing for a null command. Otherwise it runs the command with a null parameter,
        /// and only when CanExecute(null) is true.
        /// </summary>
        public static void Execute(ICommand command)
        {
            if (command == null)
            {
                return;
            }
            if (command.CanExecute(null))
            {
                command.Execute(null);
            }
        }

        public Color Color1
        {
            get { return (Color)GetValue(Color1Property); }
            set { SetValue(Color1Property, value); }
        }

        /// <summary>
        /// Each colour defaults to white and repaints the view when changed.
        /// </summary>
        public static readonly BindableProperty Color1Property =
           BindableProperty.Create(nameof(Color1), typeof(Color), typeof(TargetsView), Color.White,
               validateValue: (_, value) => value != null,
               propertyChanged: InvalidateSurfaceOnChange);
        public Color Color2
        {
            get { return (Color)GetValue(Color2Property); }
            set { SetValue(Color2Property, value); }
        }

        public static readonly BindableProperty Color2Property =
           BindableProperty.Create(nameof(Color2), typeof(Color), typeof(TargetsView), Color.White,
               validateValue: (_, value) => value != null,
               propertyChanged: InvalidateSurfaceOnChange);

        public Color Color3
        {
            get { return (Color)GetValue(Color3Property); }
            set { SetValue(Color3Property, value); }
        }

        public static readonly BindableProperty Color3Property =
           BindableProperty.Create(nameof(Color3), typeof(Color), typeof(TargetsView), Color.White,
               validateValue: (_, value) => value != null,
               propertyChanged: InvalidateSurfaceOnChange);

        public Color Color4
        {
            get { return (Color)GetValue(Color4Property); }
            set { SetValue(Color4Property, value); }
        }

        public static readonly BindableProperty Color4Property =
           BindableProperty.Create(nameof(Color4), typeof(Color), typeof(TargetsView), Color.White,
               validateValue: (_, value) => value != null,
               propertyChanged: InvalidateSurfaceOnChange);

        public Color Color5
        {
            get { return (Color)GetValue(Color5Property); }
            set { SetValue(Color5Property, value); }
        }

        public static readonly BindableProperty Color5Property =
           BindableProperty.Create(nameof(Color5), typeof(Color), typeof(TargetsView), Color.White,
               validateValue: (_, value) => value != null,
               propertyChanged: InvalidateSurfaceOnChange);

        public Board ActiveBoard
        {
            get { return (Board)GetValue(ActiveBoardProperty); }
            set { SetValue(ActiveBoardProperty, value); }
        }

        /// <summary>
        /// The default Board is created once, when the property is registered, and serves every
        /// TargetsView. A null assignment fails validation.
        /// </summary>
        public static readonly BindableProperty ActiveBoardProperty =
            BindableProperty.Create(nameof(ActiveBoard), typeof(Board), typeof(TargetsView), new Board(),
                validateValue: (_, value) => value != null,
                propertyChanged: InvalidateSurfaceOnChange);

        public bool RefreshView
        {
            get { return (bool)GetValue(RefreshViewProperty); }
            set { SetValue(RefreshViewProperty, value); }
        }

        /// <summary>
        /// A change of this flag repaints the view even when the board and colours stay the same.
        /// </summary>
        public static readonly BindableProperty RefreshViewProperty =
            BindableProperty.Create(nameof(RefreshView), typeof(bool), typeof(TargetsView), false, validateValue: (_, value) => value != null, propertyChanged: InvalidateSurfaceOnChange);
        #endregion
    }
}
