/*
 * Lays out a dialog on a star-weighted grid of seven columns and four rows. A translucent frame
 * covers the whole grid, a frame in the title bar color covers the title and content rows, a box
 * in the background color covers the content row, and title text sits in the middle column. Sizes
 * are percentages that become star weights around a centered dialog. InitDialog has to run first,
 * since the constructor places the controls it creates. When the margin rows are non-zero, a
 * button bound to ButtonDialogOffCommand is added last, above the rest.
 */
using System;
using Xamarin.Forms;

namespace MyXamarinFunctions
{
    class MyDialog: MyGrid
    {
        public MyDialog(string titleBarColor, string backgroundColor,
            string textTitleSource, string textColor,
            int titleHeight = 12, int contentHeight = 60, int contentWidth = 80,
            string visible = "", bool roundCorners = true, int textSize = 4) : base("", "")
        {
            InitDialog(titleBarColor, backgroundColor, textTitleSource, textColor, roundCorners, textSize);

            // Splits the leftover width between both sides using Math.Round's round-half-to-even
            // rule: contentWidth 80 gives 10, and 79 gives 10.5, which rounds to 10.
            int sideWidth = Convert.ToInt32 (Math.Round((100 - contentWidth) * 0.5));
            ColumnDefinitionCollection columnDefinitions = new ColumnDefinitionCollection ();
            columnDefinitions.Add(new ColumnDefinition { Width = new GridLength (sideWidth, GridUnitType.Star) });
            columnDefinitions.Add(new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
            columnDefinitions.Add(new ColumnDefinition { Width = new GridLength (18, GridUnitType.Star) });
            // The middle column takes 62 minus the side width, so the five dialog columns sum to
            // 100 minus one side width; with side 10 the weights are 10,1,18,52,18,1,10.
            columnDefinitions.Add(new ColumnDefinition { Width = new GridLength (62 - sideWidth, GridUnitType.Star) });
            columnDefinitions.Add(new ColumnDefinition { Width = new GridLength (18, GridUnitType.Star) });
            columnDefinitions.Add(new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
            columnDefinitions.Add(new ColumnDefinition { Width = new GridLength (sideWidth, GridUnitType.Star) });
            ColumnDefinitions = columnDefinitions;

            // With the defaults, 100-12-60 leaves 28, so margins is 14 and the rows are
            // 14,12,60,14; the last row absorbs any rounding so the heights total 100.
            int margins = Convert.ToInt32 (Math.Round((100 - titleHeight - contentHeight) * 0.5));
            RowDefinitionCollection rowDefinitions = new RowDefinitionCollection ();
            rowDefinitions.Add(new RowDefinition { Height = new GridLength (margins, GridUnitType.Star) });
            rowDefinitions.Add(new RowDefinition { Height = new GridLength (titleHeight, GridUnitType.Star) });
            rowDefinitions.Add(new RowDefinition { Height = new GridLength (contentHeight, GridUnitType.Star) });
            rowDefinitions.Add(new RowDefinition { Height = new GridLength (100 - margins - titleHeight - contentHeight, GridUnitType.Star) });
            RowDefinitions = rowDefinitions;

            if (frameOutside != null) {
                // Spans are given as left, right, top and bottom, with exclusive ends: the outer
                // frame covers everything, while the title box covers only the content row.
                Children.Add (frameOutside, 0, 7, 0, 4);
            }
            if (frameDialog != null) {
                Children.Add (frameDialog, 1, 6, 1, 3);
            }
            if (boxTitle != null) {
                Children.Add (boxTitle, 1, 6, 2, 3);
            }
            if (textTitle != null) {
                Children.Add (textTitle, 3, 4, 1, 2);
            }
            if (margins > 0) {
                buttonDialogOff = new MyButton("ButtonDialogOffCommand", "");
                Children.Add (buttonDialogOff, 0, 7, 0, 4);
            }

            if (visible != "") {
                SetBinding(MyGrid.IsVisibleProperty, new Binding(visible));
            }
            else {
                IsVisible = true;
            }
        }

        void InitDialog(string titleBarColor, string backgroundColor, string textTitleSource, string textColor, bool roundCorners, int textSize)
        {
            //Title
            frameDialog = new MyFrame(titleBarColor, roundCorners, true, "");

            frameOutside = new MyFrame(Constants_MyXamarinFunctions.STRING_COLOR_BLACK_TRANSPARENT, false, false, "");

            if (roundCorners) {
                // Rounding only the bottom corners keeps the box square where it meets the title
                // bar.
                boxTitle = new MyBox(backgroundColor, true) { CornerRadius = new CornerRadius(0, 0, 15, 15) };
            } else {
                boxTitle = new MyBox (backgroundColor);
            }
            textTitle = new MyText(textTitleSource, textColor, true, "", "", 1, "", true, textSize);
        }

        public MyFrame frameDialog;
        public MyFrame frameOutside;

        public MyBox boxTitle;
        public MyText textTitle;

        public MyButton buttonDialogOff;
    }
}
