/*
 * Draws a square number-grid board taken from a bound Board with SkiaSharp, and turns finger
 * gestures on it into bound commands. The constructor binds every bindable property to a path on
 * the BindingContext. Changes to the colour, board or refresh properties request a redraw. Each
 * OnPaintSurface recomputes the layout fields (cell length, gap, contour, offsets) from the
 * surface size and the board size, then paints the background, cells, separators, intersections
 * and numbers in that order. OnTouch and the rectangle helpers hit-test against those fields, so
 * touch positions are interpreted with the geometry of the most recent paint. A gesture either
 * swipes from one cell to an orthogonal neighbour or taps a border button, and only its Released
 * event runs a command.
 */
using System;
using System.Windows.Input;
using MyXamarinFunctions;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Nortaren
{
    
    /// <summary>
    /// Painting and touch handling share the layout fields below: OnPaintSurface writes them, and
    /// GetCellI, GetCellJ and the rectangle helpers read them. Before the first paint they are all
    /// zero.
    /// </summary>
    class BoardView : SKCanvasView
    {

        /// <summary>
        /// The three command properties have no default value, so they stay null until the binding
        /// supplies a command; OnTouch calls Execute on them directly.
        /// </summary>
        public static readonly BindableProperty 
            ButtonBlockHorizontalCommandProperty = BindableProperty.Create(
            propertyName: "ButtonBlockHorizontalCommand", 
            returnType: typeof(ICommand),
            declaringType: typeof(BoardView),
            defaultBindingMode: BindingMode.OneWay); 
        
        public static readonly BindableProperty 
            ButtonBlockVerticalCommandProperty = BindableProperty.Create(
            propertyName: "ButtonBlockVerticalCommand", 
            returnType: typeof(ICommand),
            declaringType: typeof(BoardView),
            defaultBindingMode: BindingMode.OneWay);
        
        public static readonly BindableProperty 
            SwipeCellCommandProperty = BindableProperty.Create(
            propertyName: "SwipeCellCommand", 
            returnType: typeof(ICommand),
            declaringType: typeof(BoardView),
            defaultBindingMode: BindingMode.OneWay);
        
        /// <summary>
        /// Color1 paints the whole surface background, used cells with a number, borders inside a
        /// combo, and the numbers of unused cells.
        /// </summary>
        public static readonly BindableProperty 
            Color1Property = BindableProperty.Create(
            propertyName: "Color1", 
            returnType: typeof(Color), 
            declaringType: typeof(BoardView),
            defaultValue: Color.White,
            defaultBindingMode: BindingMode.OneWay,
            validateValue: (_, value) => value != null,
            propertyChanged: InvalidateSurfaceOnChange);

        /// <summary>
        /// Color2 is read only as the text colour for numbers in used cells.
        /// </summary>
        public static readonly BindableProperty 
            Color2Property = BindableProperty.Create(
            propertyName: "Color2", 
            returnType: typeof(Color), 
            declaringType: typeof(BoardView),
            defaultValue: Color.White,
            defaultBindingMode: BindingMode.OneWay,
            validateValue: (_, value) => value != null,
            propertyChanged: InvalidateSurfaceOnChange);

        /// <summary>
        /// Color3 fills cells whose IsUsed() is false.
        /// </summary>
        public static readonly BindableProperty 
            Color3Property = BindableProperty.Create(
            propertyName: "Color3", 
            returnType: typeof(Color), 
            declaringType: typeof(BoardView),
            defaultValue: Color.White,
            defaultBindingMode: BindingMode.OneWay,
            validateValue: (_, value) => value != null,
            propertyChanged: InvalidateSurfaceOnChange);
        
        /// <summary>
        /// Color4 paints the outer contour, cells with value -1, plain separators and every
        /// intersection square.
        /// </summary>
        public static readonly BindableProperty 
            Color4Property = BindableProperty.Create(
            propertyName: "Color4", 
            returnType: typeof(Color), 
            declaringType: typeof(BoardView),
            defaultValue: Color.White,
            defaultBindingMode: BindingMode.OneWay,
            validateValue: (_, value) => value != null,
            propertyChanged: InvalidateSurfaceOnChange);
        
        /// <summary>
        /// Color5 marks the error combo and conflicting set blocks, and colours the highlighted
        /// tutorial numbers.
        /// </summary>
        public static readonly BindableProperty 
            Color5Property = BindableProperty.Create(
            propertyName: "Color5", 
            returnType: typeof(Color), 
            declaringType: typeof(BoardView),
            defaultValue: Color.White,
            defaultBindingMode: BindingMode.OneWay,
            validateValue: (_, value) => value != null,
            propertyChanged: InvalidateSurfaceOnChange);

        /// <summary>
        /// The default Board is created once, when the static field is initialised, so every view
        /// whose binding has not yet supplied a board refers to that same instance.
        /// </summary>
        public static readonly BindableProperty 
            ActiveBoardProperty = BindableProperty.Create(
            propertyName: "ActiveBoard", 
            returnType: typeof(Board), 
            declaringType: typeof(BoardView),
            defaultValue: new Board(),
            defaultBindingMode: BindingMode.OneWay,
            validateValue: (_, value) => value != null,
            propertyChanged: InvalidateSurfaceOnChange);

        /// <summary>
        /// The bool value is not read anywhere in drawing. Its only effect is the change callback,
        /// so a view model can flip it to force a repaint after changing the same Board object in
        /// place, which would not change ActiveBoard itself.
        /// </summary>
        public static readonly BindableProperty 
            RefreshViewProperty = BindableProperty.Create(
            propertyName: "RefreshView", 
            returnType: typeof(bool), 
            declaringType: typeof(BoardView),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay,
            validateValue: (_, value) => value != null,
            propertyChanged: InvalidateSurfaceOnChange);
        
        public BoardView()
        {
            
            // SKCanvasView raises OnTouch only when this is enabled.
            EnableTouchEvents = true;

            // None of these bindings sets a Source, so each one resolves against the view's
            // BindingContext. The paths are the property names the view model must expose.
            SetBinding(
                targetProperty: ActiveBoardProperty, 
                binding: new Binding(path: "ActiveBoard"));
            
            SetBinding(
                targetProperty: ButtonBlockHorizontalCommandProperty,
                binding: new Binding("ButtonBlockHorizontalCommand"));
            
            SetBinding(
                targetProperty: ButtonBlockVerticalCommandProperty,
                binding: new Binding("ButtonBlockVerticalCommand"));
            
            SetBinding(
                targetProperty: Color1Property,
                binding: new Binding(path: "ColorSource1"));

            SetBinding(
                targetProperty: Color2Property,
                binding: new Binding(path: "ColorSource2"));

            SetBinding(
                targetProperty: Color3Property,
                binding: new Binding(path: "ColorSource3"));
            
            SetBinding(
                targetProperty: Color4Property,
                binding: new Binding(path: "ColorSource4"));
            
            SetBinding(
                targetProperty: Color5Property,
                binding: new Binding(path: "ColorSource5"));

            SetBinding(
                targetProperty: RefreshViewProperty,
                binding: new Binding(path: "RefreshView"));

            SetBinding(
                targetProperty: SwipeCellCommandProperty,
                binding: new Binding(path: "SwipeCellCommand"));
			
            
            // One text paint lives for the whole life of the view. OnPaintSurface changes its size
            // and colour for each number it draws.
            paintText = new SKPaint
            {
                IsAntialias = true,
                IsStroke = false,
                FakeBoldText = true,
                TextAlign = SKTextAlign.Center
            };
            // Get returns the platform implementation registered with DependencyService. Its
            // result is used without a null check, so a registration must exist before a BoardView
            // is built.
            MyXamarinFunctions.ICustomFont serv = DependencyService.Get<MyXamarinFunctions.ICustomFont>();
            paintText.Typeface = serv.GetCustomFont("Rubik-Medium.ttf");
        }

        /// <summary>
        /// Recomputes the layout for the current surface, then paints in layers. Later layers are
        /// drawn over earlier ones, so the order of the blocks matters.
        /// </summary>
        protected override void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            // the canvas and properties
                      
            if (ActiveBoard == null)
            {
                // Returning here also skips the layout step, so the fields keep the values of the
                // last successful paint, and touches keep using them.
                return;
            }

            boardSize = ActiveBoard.size;
            surfaceWidth = e.Info.Width;
            surfaceHeight = e.Info.Height;
            // The board is the largest square that fits the surface. Example: a 1080 x 1920
            // surface and a 5 x 5 board give size 1080, tempCellLength 216, gap 8.64 and contour
            // 12.96.
            size = Math.Min(surfaceHeight, surfaceWidth);
            tempCellLength = size / (float) boardSize;
            interCellsThickness = tempCellLength * 0.04f;
            contourSize = interCellsThickness * 1.5f;
            // Cell length is what remains after two contours and boardSize-1 gaps, split evenly.
            // In the example this is (1080 - 25.92 - 34.56) / 5 = 203.904, and 2 x 12.96 + 5 x
            // 203.904 + 4 x 8.64 adds back up to 1080.
            cellLength =
                (size - contourSize * 2 - interCellsThickness * (boardSize - 1))
                / boardSize;
            // Border buttons are two thirds of a cell long and one third of a cell plus one gap
            // thick. In the example these are 135.936 and 76.608.
            blockLength = cellLength * 2 / 3;
            blockThickness = cellLength * 1f / 3 + interCellsThickness;
            // The spare length on the longer axis is split evenly, which centres the square. In
            // the example offsetHeight is 420 and offsetWidth is 0. Math.Max keeps the offsets at
            // zero or above.
            offsetHeight = Math.Max(0, ((float) surfaceHeight - size) * 0.5f);
            offsetWidth = Math.Max(0, ((float) surfaceWidth - size) * 0.5f);

            // Paints are rebuilt on every draw so that a colour change through binding shows on
            // the next paint. Color2 is only used for text, so it gets no fill paint. The paints of
            // the last draw are released first.
            color1?.Dispose();
            color3?.Dispose();
            color4?.Dispose();
            color5?.Dispose();
            color1 = new SKPaint {Color = Color1.ToSKColor()};
            color3 = new SKPaint {Color = Color3.ToSKColor()};
            color4 = new SKPaint {Color = Color4.ToSKColor()};
            color5 = new SKPaint {Color = Color5.ToSKColor()};

            // The canvas is kept in a field, but only this method draws with it.
            canvas = e.Surface.Canvas;
            
            // Background of the cells

            canvas.DrawRect(
                rect: new SKRect(0, 0, surfaceWidth, surfaceHeight),
                paint: color1);
            // These four strips form the contour frame around the board square, each contourSize
            // thick.
            canvas.DrawRect(
                rect: new SKRect(offsetWidth, offsetHeight, offsetWidth + contourSize,
                    offsetHeight + size), paint: color4);
            canvas.DrawRect(
                rect: new SKRect(offsetWidth, offsetHeight, offsetWidth + size,
                    offsetHeight + contourSize), paint: color4);
            canvas.DrawRect(
                rect: new SKRect(offsetWidth + size - contourSize, offsetHeight,
                    offsetWidth + size, offsetHeight + size), paint: color4);
            canvas.DrawRect(
                rect: new SKRect(offsetWidth, offsetHeight + size - contourSize,
                    offsetWidth + size, offsetHeight + size), paint: color4);

            // Filling of cells
            
            for (int i = 0; i < boardSize; i++)
            {
                for (int j = 0; j < boardSize; j++)
                {
                    // A cell takes the first match in this priority: part of the error combo
                    // (Color5), unused (Color3), value -1 (Color4), and otherwise Color1.
                    if (ActiveBoard.errorCombo !=null
                        && ActiveBoard.errorCombo.IsCellInCombo(i, j)  )
                    {
                        canvas.DrawRect(
                            rect: GetPositionCell(i, j),
                            paint: color5);
                        continue;
                    }

                    // This check comes before the value test, so an unused cell with value -1 is
                    // still painted Color3.
                    if (!ActiveBoard.cells[i, j].IsUsed())
                    {
                        canvas.DrawRect(
                            rect: GetPositionCell(i, j),
                            paint: color3);
                        continue;
                    }

                    // Value -1 cells are filled like the contour. The number pass below also skips
                    // them, so they show as solid blocks.
                    if (ActiveBoard.cells[i, j].value == -1)
                    {
                        canvas.DrawRect(
                            rect: GetPositionCell(i, j),
                            paint: color4);
                        continue;
                    }

                    // A used cell with a real value gets the background colour, so its number
                    // stands on a plain field.
                    canvas.DrawRect(
                        rect: GetPositionCell(i, j),
                        paint: color1);
                }
            }
            
            // Horizontal Block grid
            for (int i = 0; i < boardSize-1; i++)
            {
                for (int j = 0; j < boardSize; j++)
                {
                    if (ActiveBoard.errorCombo != null
                        && ActiveBoard.errorCombo.IsBlockInCombo(i, j, true))
                    {
                        canvas.DrawRect(
                            rect: GetPositionGridHorizontal(i, j),
                            paint: color5);
                        continue;
                    }


                    // A separator between a used and an unused cell is always drawn as a border,
                    // before any block or combo test.
                    if ( ActiveBoard.cells[i,j].used!=ActiveBoard.cells[i+1,j].used)
                    {
                        canvas.DrawRect(
                            rect: GetPositionGridHorizontal(i, j),
                            paint: color4);
                        continue;
                    }
                    // IsBlockAlreadySet is read as an index, where -1 means not set. A set block
                    // between two cells of different combos is marked with Color5.
                    if (ActiveBoard.IsBlockAlreadySet(new Block(i, j, true))>-1
                        && !ActiveBoard.IsSameCombo(i,j,i+1,j))
                    {
                        canvas.DrawRect(
                            rect: GetPositionGridHorizontal(i, j),
                            paint: color5);
                        continue;
                    }
                    // Two cells of the same combo get a separator in the background colour, so
                    // they look merged.
                    if (ActiveBoard.IsSameCombo(i,j,i+1,j))
                    {
                        canvas.DrawRect(
                            rect: GetPositionGridHorizontal(i, j),
                            paint: color1);
                        continue;
                    }
                    
                    // Every other separator keeps the plain border colour.
                    canvas.DrawRect(
                        rect: GetPositionGridHorizontal(i, j),
                        paint: color4);
                }
            }
            
            // Vertical Block grid
            for (int i = 0; i < boardSize; i++)
            {
                for (int j = 0; j < boardSize - 1; j++)
                {
                    if (ActiveBoard.errorCombo != null
                        && ActiveBoard.errorCombo.IsBlockInCombo(i, j, false))
                    {
                        canvas.DrawRect(
                            rect: GetPositionGridVertical(i, j),
                            paint: color5);
                        continue;
                    }
                    
                    if ( ActiveBoard.cells[i,j].used!=ActiveBoard.cells[i,j+1].used)
                    {
                        canvas.DrawRect(
                            rect: GetPositionGridVertical(i, j),
                            paint: color4);
                        continue;
                    }
                    if (ActiveBoard.IsBlockAlreadySet(new Block(i, j, false))>-1
                        && !ActiveBoard.IsSameCombo(i,j,i,j+1))
                    {
                        canvas.DrawRect(
                            rect: GetPositionGridVertical(i, j),
                            paint: color5);
                        continue;
                    }
                    if (ActiveBoard.IsSameCombo(i,j,i,j+1))
                    {
                        canvas.DrawRect(
                            rect: GetPositionGridVertical(i, j),
                            paint: color1);
                        continue;
                    }
                    
                    canvas.DrawRect(
                        rect: GetPositionGridVertical(i, j),
                        paint: color4);
                }
            }
            
            // cells
            for (int i = 0; i < boardSize - 1; i++)
            {
                for (int j = 0; j < boardSize - 1; j++)
                {
                    // This square is the intersection where four cells meet, at the crossing of
                    // the gap under row i and the gap right of column j. Both branches paint
                    // Color4, so every intersection gets that colour whatever the state of its
                    // cells.
                    if (ActiveBoard.cells[i, j].IsUsed()
                        || ActiveBoard.cells[i+1, j].IsUsed()
                        || ActiveBoard.cells[i, j+1].IsUsed()
                        || ActiveBoard.cells[i+1, j+1].IsUsed())
                    {
                        canvas.DrawRect(
                            rect: new SKRect(offsetWidth + contourSize + cellLength * (j + 1) + interCellsThickness * j,
                                offsetHeight + contourSize + cellLength * (i + 1) + interCellsThickness * i,
                                offsetWidth + contourSize + (cellLength + interCellsThickness) * (j + 1),
                                offsetHeight + contourSize + (cellLength + interCellsThickness) * (i + 1)), 
                            paint: color4);
                    }
                    else
                    {
                        canvas.DrawRect(
                            rect: new SKRect(offsetWidth + contourSize + cellLength * (j + 1) + interCellsThickness * j,
                                offsetHeight + contourSize + cellLength * (i + 1) + interCellsThickness * i,
                                offsetWidth + contourSize + (cellLength + interCellsThickness) * (j + 1),
                                offsetHeight + contourSize + (cellLength + interCellsThickness) * (i + 1)), 
                            paint: color4);
                    }
                }
            }
            
            //Numbers inside cells


            paintText.TextSize = cellLength * 0.45f;
            // The vertical middle of "99" at the base text size serves as a shared baseline
            // correction. MidY lies above the baseline (negative), so subtracting it from the cell
            // centre moves the baseline down and centres the digits.
            SKRect bounds1 = new SKRect();
            paintText.MeasureText("99", ref bounds1);
            float center = bounds1.MidY;

            for (int i = 0; i < boardSize; i++)
            {
                for (int j = 0; j < boardSize; j++)
                {
                    // Cells with value -1 carry no number.
                    if (ActiveBoard.cells[i,j].value ==-1 )
                    {
                        continue;
                    }

                    // During the first tutorial steps on difficulty 0, the numbers in cells (0,0)
                    // and (1,0) are drawn larger and in Color5. The preference keys default to 0
                    // when they are absent.
                    if (ActiveBoard.ongoingTutorial
                        && Preferences.Get("currentDifficulty", 0) ==0
                        && Preferences.Get("tutorialState", 0)<3
                        && ( (i==0 && j==0) || (i==1 && j==0)))
                    {
                        paintText.Color = Color5.ToSKColor();
                        paintText.TextSize = cellLength * 0.6f;
                    }
                    else
                    {
                        // The size is reset on every cell because the tutorial branch leaves the
                        // shared paint at the larger size.
                        paintText.TextSize = cellLength * 0.45f;
                        // Numbers in unused cells use Color1 so they contrast with the Color3
                        // fill. Numbers in used cells use Color2.
                        if (!ActiveBoard.cells[i,j].IsUsed())
                        {
                            paintText.Color = Color1.ToSKColor();
                        }
                        else
                        {
                            paintText.Color = Color2.ToSKColor(); 
                        }
                    }
                    // With SKTextAlign.Center, x is the horizontal centre of column j. y is the
                    // centre of row i, corrected by center.
                    canvas.DrawText(
                                text: ActiveBoard.cells[i, j].value.ToString(),
                                x: offsetWidth + contourSize + cellLength * (j + 0.5f) + interCellsThickness * j,
                                y: offsetHeight + contourSize
                                    + cellLength * (i + 0.5f) + interCellsThickness * i - center,
                                paint: paintText);
                }
            }
            
        }
        
        /// <summary>
        /// This is the shared change callback of the colour, board and refresh properties.
        /// InvalidateSurface schedules a new OnPaintSurface, which redraws everything.
        /// </summary>
        static void InvalidateSurfaceOnChange(BindableObject bindable, object oldValue, object newValue)
        {
            var boardView = (BoardView) bindable;
            // oldValue and newValue are boxed objects, so != compares them as references.
            if (oldValue != newValue)
            {
                boardView.InvalidateSurface();
            }
        }


        /// <summary>
        /// This is a small gesture state machine. Moved events build swipeCombo (start cell, then
        /// end cell) and may update pressedBlock. Pressed picks the border button under the finger.
        /// Released decides between the swipe command and the button command, then resets the swipe
        /// state.
        /// </summary>
        protected override void OnTouch(SKTouchEventArgs e)
        {


            if (e.ActionType == SKTouchAction.Moved)
            {
                
                // The first Moved event over the board fixes the start cell, with i2 and j2 at -1
                // meaning no end cell yet. x1 and y1 are stored even when the finger is outside
                // the board, and the next Moved then tries again and overwrites them.
                if (swipeCombo == null)
                {
                    int ii = GetCellI(e.Location.Y);
                    int jj = GetCellJ(e.Location.X);
                    if (ii < boardSize && ii>=0 && jj < boardSize && jj>=0)
                    {
                        swipeCombo = new Combo(ii, jj, -1, -1);
                    }
                    x1 = e.Location.X;
                    y1 = e.Location.Y;
                }
                else if (swipeCombo.i2==-1)
                {
                    // The end cell is the first other valid cell the finger enters, diagonal ones
                    // included. After that this branch no longer runs, so the end cell stays fixed
                    // for the rest of the gesture.
                    int ii = GetCellI(e.Location.Y);
                    int jj = GetCellJ(e.Location.X);
                    if (ii < boardSize && ii >= 0 && jj < boardSize && jj >= 0)
                    {
                        if (ii != swipeCombo.i1 || jj != swipeCombo.j1)
                        {
                            swipeCombo = new Combo(swipeCombo.i1, swipeCombo.j1, ii, jj);
                        }
                    }
                }
                
                // Moving over a border button also replaces pressedBlock, so the button a drag
                // passes over last becomes the candidate for Released.
                for (int i = 0; i < boardSize - 1; i++)
                {
                    for (int j = 0; j < boardSize; j++)
                    {
                        if (GetPositionButtonBlockHorizontal(i, j).Contains(e.Location))
                        {
                            pressedBlock = new Block(i, j, true);
                            return;
                        }
                    }
                }
                
                for (int i = 0; i < boardSize; i++)
                {
                    for (int j = 0; j < boardSize - 1; j++)
                    {
                        if (GetPositionButtonBlockVertical(i, j).Contains(e.Location))
                        {
                            pressedBlock = new Block(i, j, false);
                            return;
                        }
                    }
                }
                
                // Moved returns here without setting Handled.
                return;
            }
            
            // On Pressed, the border button under the finger is remembered, and Released runs its
            // command once. Horizontal buttons are checked before vertical ones, so an overlap
            // resolves to horizontal.
            if (e.ActionType == SKTouchAction.Pressed)
            {
                for (int i = 0; i < boardSize - 1; i++)
                {
                    for (int j = 0; j < boardSize; j++)
                    {
                        if (GetPositionButtonBlockHorizontal(i, j).Contains(e.Location))
                        {
                            pressedBlock = new Block(i, j, true);
                            return;
                        }
                    }
                }
                
                for (int i = 0; i < boardSize; i++)
                {
                    for (int j = 0; j < boardSize - 1; j++)
                    {
                        if (GetPositionButtonBlockVertical(i, j).Contains(e.Location))
                        {
                            pressedBlock = new Block(i, j, false);
                            return;
                        }
                    }
                }
            }
                    
            if (e.ActionType == SKTouchAction.Released)
            {
                // A swipe counts only if the end cell is an orthogonal neighbour (Manhattan
                // distance 1) and the finger moved at least 0.7 cell lengths on one axis from
                // where the swipe started. With cellLength 203.904 that threshold is about 142.7
                // pixels.
                if (swipeCombo!=null && swipeCombo.i2>-1 && swipeCombo.j2>-1
                    && Math.Abs(swipeCombo.i1 - swipeCombo.i2) + Math.Abs(swipeCombo.j1 - swipeCombo.j2) == 1
                    && (Math.Abs(x1
                                 - e.Location.X)>=cellLength*0.7
                                || Math.Abs(y1 - e.Location.Y)>=cellLength*0.7))
                {
                    // The command parameter is a string array in the order start row, start
                    // column, end row, end column.
                    SwipeCellCommand.Execute(new string[] {swipeCombo.i1.ToString(),swipeCombo.j1.ToString(),swipeCombo.i2.ToString(),swipeCombo.j2.ToString()});
                }
                // If no swipe target was reached and the finger lifts inside the remembered
                // button, that button's command runs. pressedBlock is cleared only on this path.
                if (pressedBlock != null)
                {
                    // Any end cell at all blocks the button path, even a diagonal one or a swipe
                    // too short to run the command.
                    if (swipeCombo == null || swipeCombo.i2 == -1)
                    {
                        if (pressedBlock.horizontal)
                        {
                            // The button command runs only if the finger lifts inside the same
                            // button rectangle it was remembered for, so sliding off a button
                            // cancels the tap.
                            if (GetPositionButtonBlockHorizontal(pressedBlock.i, pressedBlock.j).Contains(e.Location))
                            {
                                ButtonBlockHorizontalCommand.Execute(
                                    new string[]
                                        {pressedBlock.i.ToString(), pressedBlock.j.ToString()});
                            }
                        }

                        if (!pressedBlock.horizontal)
                        {
                            if (GetPositionButtonBlockVertical(pressedBlock.i, pressedBlock.j)
                                .Contains(e.Location))
                            {
                                ButtonBlockVerticalCommand.Execute(
                                    new string[]
                                        {pressedBlock.i.ToString(), pressedBlock.j.ToString()});
                            }
                        }

                        pressedBlock = null;
                    }
                }

                // The swipe state is cleared on every release, and -1 marks that no swipe is in
                // progress.
                swipeCombo = null;
                x1 = -1;
                y1 = -1;
            }
            
            // This is reached by Released, by Pressed when no button was hit, and by other action
            // types. Moved, and a Pressed that hits a button, return before it.
            e.Handled = true;
          
        }

        /// <summary>
        /// Maps a y coordinate to a row. Rows are bands one cell plus one gap tall, starting half a
        /// gap above the first cell, so each gap is split between its two neighbouring rows.
        /// Example: with offsetHeight 420 the bands start at 428.64 with pitch 212.544, so y = 700
        /// gives (700 - 428.64) / 212.544 = 1.28, which is row 1. Anything at or outside 428.64 or
        /// 1491.36 gives -1.
        /// </summary>
        protected int GetCellI(float y)
        {
            float cellLengthSummed = cellLength + interCellsThickness;
            if (y <= offsetHeight + contourSize - interCellsThickness*0.5f || y >= offsetHeight + contourSize - interCellsThickness*0.5f + cellLengthSummed*boardSize)
            {
                return -1;
            }            
            return (int) ((y - (offsetHeight + contourSize - interCellsThickness*0.5f)) / cellLengthSummed);
        }
        /// <summary>
        /// This is the column counterpart of GetCellI, using offsetWidth and x with the same
        /// half-gap bands and -1 outside the board.
        /// </summary>
        protected int GetCellJ(float x)
        {
            float cellLengthSummed = cellLength + interCellsThickness;
            if (x <= offsetWidth + contourSize - interCellsThickness*0.5f || x >= offsetWidth + contourSize - interCellsThickness*0.5f + cellLengthSummed*boardSize)
            {
                return -1;
            }
            return (int) ((x - (offsetWidth + contourSize - interCellsThickness*0.5f)) / cellLengthSummed);
        }

        /// <summary>
        /// This is the tap area of the horizontal border button below cell (i, j). It is
        /// blockLength wide and centred in column j, and blockThickness tall, centred on the gap,
        /// so it reaches a sixth of a cell into the cells above and below.
        /// </summary>
        protected SKRect GetPositionButtonBlockHorizontal(int i, int j)
        {
            return new SKRect(
                offsetWidth + contourSize + (cellLength - blockLength) * 0.5f + cellLength * j +
                interCellsThickness * j,
                offsetHeight + contourSize + cellLength * (i + 1) + interCellsThickness * i -
                blockThickness * 0.5f + interCellsThickness * 0.5f,
                offsetWidth + contourSize + (cellLength - blockLength) * 0.5f + cellLength * j +
                interCellsThickness * j + blockLength,
                offsetHeight + contourSize + cellLength * (i + 1) + interCellsThickness * i +
                blockThickness * 0.5f + interCellsThickness * 0.5f);
        }

        /// <summary>
        /// This is the tap area of the vertical border button right of cell (i, j). It is the
        /// transpose of the horizontal button: centred on the gap between columns j and j+1,
        /// blockLength tall and centred in row i.
        /// </summary>
        protected SKRect GetPositionButtonBlockVertical(int i, int j)
        {
            return new SKRect(
                offsetWidth + contourSize + cellLength * (j + 1) + interCellsThickness * j -
                blockThickness * 0.5f + interCellsThickness * 0.5f,
                offsetHeight + contourSize + (cellLength - blockLength) * 0.5f + cellLength * i +
                interCellsThickness * i,
                offsetWidth + contourSize + cellLength * (j + 1) + interCellsThickness * j +
                blockThickness * 0.5f + interCellsThickness * 0.5f,
                offsetHeight + contourSize + (cellLength - blockLength) * 0.5f + cellLength * i +
                interCellsThickness * i + blockLength);
        }

        /// <summary>
        /// This is cell (i, j) inset by (blockThickness - gap) / 2, which is one sixth of
        /// cellLength, on every side. That equals how far each border button reaches into a cell,
        /// so this rectangle meets the button rectangles without overlapping them.
        /// </summary>
        protected SKRect GetPositionButtonCell(int i, int j)
        {
            return new SKRect(
                offsetWidth + contourSize + cellLength * j + interCellsThickness * j +
                (blockThickness - interCellsThickness) * 0.5f,
                offsetHeight + contourSize + cellLength * i + interCellsThickness * i +
                (blockThickness - interCellsThickness) * 0.5f,
                offsetWidth + contourSize + cellLength * (j + 1) + interCellsThickness * j -
                (blockThickness - interCellsThickness) * 0.5f,
                offsetHeight + contourSize + cellLength * (i + 1) + interCellsThickness * i -
                (blockThickness - interCellsThickness) * 0.5f);
        }

        /// <summary>
        /// This is the full square of cell (i, j). Each earlier cell along an axis adds one
        /// cellLength and one gap.
        /// </summary>
        protected SKRect GetPositionCell(int i, int j)
        {
            return new SKRect(
                offsetWidth + contourSize + cellLength * j + interCellsThickness * j,
                offsetHeight + contourSize + cellLength * i + interCellsThickness * i,
                offsetWidth + contourSize + cellLength * (j + 1) + interCellsThickness * j,
                offsetHeight + contourSize + cellLength * (i + 1) + interCellsThickness * i);
        }

        /// <summary>
        /// This is the gap strip under cell (i, j): as wide as the cell and exactly one gap tall.
        /// </summary>
        protected SKRect GetPositionGridHorizontal(int i, int j)
        {
            return new SKRect(
                offsetWidth + contourSize + cellLength * (j) + interCellsThickness * j,
                offsetHeight + contourSize + cellLength * (i + 1) + interCellsThickness * i,
                offsetWidth + contourSize + cellLength * (j + 1) + interCellsThickness * j,
                offsetHeight + contourSize + cellLength * (i + 1) + interCellsThickness * (i + 1));
        }
        
        /// <summary>
        /// This is the gap strip right of cell (i, j): one gap wide and as tall as the cell.
        /// </summary>
        protected SKRect GetPositionGridVertical(int i, int j)
        {
            return new SKRect(
                offsetWidth + contourSize + cellLength * (j + 1) + interCellsThickness * j,
                offsetHeight + contourSize + cellLength * i + interCellsThickness * i,
                offsetWidth + contourSize + cellLength * (j + 1) + interCellsThickness * (j+1),
                offsetHeight + contourSize + cellLength * (i + 1) + interCellsThickness * i);
        }

        /// <summary>
        /// This helper runs a command with a null parameter. It does nothing when the command is
        /// null or when CanExecute(null) is false.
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

        /// <summary>
        /// These are the CLR wrappers over the bindable properties. Setting one goes through
        /// SetValue, so validation and change callbacks apply exactly as they do for a binding
        /// update.
        /// </summary>
        public ICommand ButtonBlockHorizontalCommand
        {
            get => (ICommand) GetValue(ButtonBlockHorizontalCommandProperty);
            set => SetValue(ButtonBlockHorizontalCommandProperty, value);
        }
        public ICommand ButtonBlockVerticalCommand
        {
            get => (ICommand) GetValue(ButtonBlockVerticalCommandProperty);
            set => SetValue(ButtonBlockVerticalCommandProperty, value);
        }
        public ICommand SwipeCellCommand
        {
            get => (ICommand) GetValue(SwipeCellCommandProperty);
            set => SetValue(SwipeCellCommandProperty, value);
        }
        public Color Color1
        {
            get => (Color) GetValue(Color1Property);
            set => SetValue(Color1Property, value);
        }

        public Color Color2
        {
            get => (Color) GetValue(Color2Property);
            set => SetValue(Color2Property, value);
        }

        public Color Color3
        {
            get => (Color) GetValue(Color3Property);
            set => SetValue(Color3Property, value);
        }
        
        public Color Color4
        {
            get => (Color) GetValue(Color4Property);
            set => SetValue(Color4Property, value);
        }
        
        public Color Color5
        {
            get => (Color) GetValue(Color5Property);
            set => SetValue(Color5Property, value);
        }

        public Board ActiveBoard
        {
            get => (Board) GetValue(ActiveBoardProperty);
            set => SetValue(ActiveBoardProperty, value);
        }

        public bool RefreshView
        {
            get => (bool) GetValue(RefreshViewProperty);
            set => SetValue(RefreshViewProperty, value);
        }

        /// <summary>
        /// blockLength and blockThickness are the long and short sides of a border button,
        /// recomputed on every paint.
        /// </summary>
        private float blockLength;
        private float blockThickness;

        /// <summary>
        /// cellLength is the side of one cell square with gaps and contour excluded.
        /// </summary>
        private float cellLength;

        /// <summary>
        /// contourSize is the thickness of the frame around the board, one and a half gaps.
        /// </summary>
        private float contourSize;

        private SKCanvas canvas;
        /// <summary>
        /// These fill paints are owned by this view. Each paint disposes the previous set before
        /// creating a new one.
        /// </summary>
        private SKPaint color1;
        private SKPaint color3;
        private SKPaint color4;
        private SKPaint color5;

        /// <summary>
        /// interCellsThickness is the gap between neighbouring cells, 4% of tempCellLength.
        /// </summary>
        private float interCellsThickness;

        /// <summary>
        /// offsetHeight and offsetWidth locate the top-left corner of the board square inside the
        /// surface.
        /// </summary>
        private float offsetHeight;

        private float offsetWidth;

        private readonly SKPaint paintText;

        /// <summary>
        /// size is the side of the board square in surface pixels.
        /// </summary>
        private float size;

        /// <summary>
        /// tempCellLength is the cell length before gaps are subtracted, used only to scale the gap
        /// thickness.
        /// </summary>
        private float tempCellLength;

        /// <summary>
        /// boardSize is copied from ActiveBoard on each paint. OnTouch bounds its loops and cell
        /// checks with it, so a board resized without a repaint is still hit-tested with the old
        /// size.
        /// </summary>
        private int boardSize;
        private int surfaceHeight;
        private int surfaceWidth;
        
        /// <summary>
        /// pressedBlock is the border button picked by Pressed or Moved and waiting for Released.
        /// It is null when none is picked.
        /// </summary>
        private Block pressedBlock;
        
        /// <summary>
        /// swipeCombo is null until the finger moves over a cell. Its i2 stays -1 until a second
        /// cell is reached.
        /// </summary>
        private Combo swipeCombo;

        /// <summary>
        /// x1 and y1 are the surface point where swipe tracking started, used for the 0.7-cell
        /// distance test. They are -1 between gestures.
        /// </summary>
        private float x1;
        private float y1;
    }    
}
