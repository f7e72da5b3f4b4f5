/*
 * Dialog built on MyGrid, with a backdrop frame over the whole grid and a centred dialog that has
 * a title row and a content row. InitDialog creates the frames, the content box and the title
 * text, and it runs before the layout code that places those fields. The texts, images and button
 * in the content stack take their content, colors, visibility and command from fixed binding
 * paths. Those paths resolve against the popup's BindingContext, which the children inherit.
 * contentWidth sets how much width goes to the outer columns.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace MyXamarinFunctions
{
    class MyPopup : MyGrid
    {
        public MyFrame frameDialog;
        public MyFrame frameOutside;
        public MyBox boxTitle;
        public MyStackLayout stackContent;
        public MyText textPopup0;
        public MyText textPopup1;
        public MyText textPopup2;
        public MyText textTitle;
        public MyImage imagePopup1;
        public MyImage imagePopup2;
        public MyFlexButton buttonPopup;
        public MyPopup(string titleBarColor, string backgroundColor, string textTitleSource, string textTitleColor, int contentWidth = 80, string visible = "", bool roundCorners = true, int textSize = 4)
        {
            InitDialog(titleBarColor, backgroundColor, textTitleSource, textTitleColor, roundCorners, textSize);

            buttonPopup = new MyFlexButton("","ColorSource1", "ButtonPopupSource", true, "", "ButtonPopupCommand", "ColorSource4", true, "", true, "ColorSource5", "", 2, 2, 15, 66, 5, true, true, "", false, 4);

            imagePopup1 = new MyImage("ImagePopup1Source", "ColorSource5", "ImagePopup1Visible");
            imagePopup2 = new MyImage("ImagePopup2Source", "ColorSource5", "ImagePopup2Visible");
            textPopup0 = new MyText("TextPopup0Source", "ColorSource3", true, "", "", 1, "TextPopup0Visible", true, 3);
            textPopup1 = new MyText("TextPopup1Source", "ColorSource3", true, "", "", 1, "TextPopup1Visible", true, 3);
            textPopup2 = new MyText("TextPopup2Source", "ColorSource3", true, "", "", 1, "TextPopup2Visible", true, 3);

            stackContent = new MyStackLayout()
            {
                Margin = new Thickness(15, 30, 15, 30),
                Spacing = 30
            };
            stackContent.Children.Add(textPopup0);
            stackContent.Children.Add(imagePopup1);
            stackContent.Children.Add(textPopup1);
            stackContent.Children.Add(imagePopup2);
            stackContent.Children.Add(textPopup2);
            stackContent.Children.Add(buttonPopup);

            // This is half of the width that contentWidth leaves over, used as the star weight of
            // the two outer columns. For the default 80: (100 - 80) * 0.5 = 10. Math.Round rounds
            // halves to even, so 75 gives 12, not 13.
            int halfExtraWidth = (int)Math.Round((100 - contentWidth) * 0.5);

            // The star weights add up to halfExtraWidth + 100. For the default they are 10, 1, 18,
            // 52, 18, 1, 10 out of 110, so the dialog (columns 1 to 5) gets 90/110 of the width
            // and its content (columns 2 to 4) gets 88/110.
            ColumnDefinitionCollection columns = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = new GridLength(halfExtraWidth, GridUnitType.Star ) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star ) },
                new ColumnDefinition { Width = new GridLength(18, GridUnitType.Star ) },
                new ColumnDefinition { Width = new GridLength(62-halfExtraWidth, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(18, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star ) },
                new ColumnDefinition { Width = new GridLength(halfExtraWidth, GridUnitType.Star ) }
            };
            ColumnDefinitions = columns;
            // The two Auto rows size to the title and the content, and the Star rows above and
            // below share what is left, which centres the dialog vertically.
            RowDefinitionCollection rows = new RowDefinitionCollection
            {
                new RowDefinition { Height = new GridLength(1, GridUnitType.Star ) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto ) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto ) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Star ) }
            };
            RowDefinitions = rows;

            // Children.Add takes left, right, top and bottom, with right and bottom exclusive, and
            // children added later draw on top. The backdrop covers all 7 columns and 4 rows and
            // the dialog frame covers rows 1 and 2. The content box lies over the frame in row 2,
            // so the frame's titleBarColor shows only in the title row.
            if (frameOutside != null) { Children.Add(frameOutside, 0, 7, 0, 4); }
            if (frameDialog != null) { Children.Add(frameDialog, 1, 6, 1, 3); }
            if (boxTitle != null) { Children.Add(boxTitle, 1, 6, 2, 3); }
            if (textTitle != null) { Children.Add(textTitle, 2, 5, 1, 2); }
            Children.Add(stackContent, 2, 5, 2, 3);

            if (visible != "")
            {
                SetBinding(IsVisibleProperty, new Binding(visible));
            }
            else
            {
                IsVisible = true;
            }

        }
        private void InitDialog(string titleBarColor, string backgroundColor, string textTitleSource, string textTitleColor, bool roundCorners, int textSize)
        {
            frameDialog = new MyFrame(titleBarColor, roundCorners, true, "");
            frameOutside = new MyFrame(Constants_MyXamarinFunctions.STRING_COLOR_BLACK_TRANSPARENT, false, false, "");

            //Content box
            if (roundCorners)
            {
                // The top corners stay square where the box meets the title row, and the bottom
                // corners get a radius of 15.
                boxTitle = new MyBox(backgroundColor, true, "")
                {
                    CornerRadius = new CornerRadius(0, 0, 15, 15) //roundTitle
                };
            }
            else
            {
                boxTitle = new MyBox(backgroundColor, false, "");
            }


            //Title
            textTitle = new MyText(textTitleSource, textTitleColor, true, "", "", 1, "", true, textSize);
        }
    }
}
