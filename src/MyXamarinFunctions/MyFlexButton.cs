/*
 * Builds a tappable control on a star-weighted grid from an optional background box, image, text
 * and right-hand image. A MyButton is added last across the whole grid and carries the command.
 * The layout is a single inner cell when image or text is missing, image left of text, or image
 * above text, each sized as percentages of 100. Handlers on Pressed and Released shrink the
 * control, rebind the pressed colors and play a sound, then undo the scale and colors on release.
 * Deactivate applies the pressed colors for good, and the shared deactivated flag makes both
 * handlers do nothing afterwards.
 */
using Xamarin.Forms;

namespace MyXamarinFunctions
{
    class MyFlexButton : MyGrid
    {
        public MyFlexButton (string imageSource = "", string contentColor = "", string textSource = "", bool centered = true, string fontFamily = "", string buttonCommand = "", 
            string backgroundColor = "", bool roundedCorners = true, string visible = "", 
            bool pressedScale = true, string pressedBackgroundColor = "", string pressedContentColor = "",
            int marginTop = 2, int marginLeft = 2,
            int imageWidth = 15, int imageHeight = 66,
            int imageTextSpace = 5,
            bool colorImage = true, bool soundButton = true, string imageRightSource = "", bool imageTopPosition = false,int textSize = 3) : base("", "")
        {
            // Star width kept for the right-hand image; only the image-left layout reserves it.
            int rightCorrection = 0;

            // The pressed colors double as the colors Deactivate applies.
            deactivatedBackgroundColor = pressedBackgroundColor;
            deactivatedContentColor = pressedContentColor;

            //Create Button
            button = new MyButton (buttonCommand, "");

            //Create Box
            if (backgroundColor != "") {
                // The box exists only when backgroundColor is non-empty, so pressed and
                // deactivated background colors have no effect without it.
                box = new MyBox (backgroundColor, roundedCorners);
            }

            //Create Image
            if (imageSource != "") {
                // With colorImage false the image is created without contentColor.
                if (colorImage) {
                    image = new MyImage (imageSource, contentColor, "");
                }
                else {
                    image = new MyImage (imageSource, "", "");
                }
            }

            //Create Image Right
            if (imageRightSource != "") {
                imageRight = new MyImage (imageRightSource, "", "");
                rightCorrection = 25;
            }
            else {
                rightCorrection = 0;
            }

            //Create Text
            if (textSource != "") {
                text = new MyText (textSource, contentColor, centered, fontFamily, "", 1, "", true, textSize);
            }

            //Set Visibility
            if (visible != "") {
                SetBinding (MyGrid.IsVisibleProperty, new Binding (visible));
            }
            else {
                IsVisible = true;
            }

            //Arrange structure - MiddleLeft, BottomLeft
            if(image == null || text == null)
            {
                //Create Structure
                ColumnDefinitionCollection columnDefinitions = new ColumnDefinitionCollection ();
                columnDefinitions.Add(new ColumnDefinition { Width = new GridLength (marginLeft, GridUnitType.Star) });
                // Margins sit on both sides, so the middle weight is 100 minus twice the margin:
                // the defaults give columns and rows of 2,96,2.
                columnDefinitions.Add(new ColumnDefinition { Width = new GridLength (100-marginLeft-marginLeft, GridUnitType.Star) });
                columnDefinitions.Add(new ColumnDefinition { Width = new GridLength (marginLeft, GridUnitType.Star) });
                ColumnDefinitions = columnDefinitions;
                RowDefinitionCollection rowDefinitions = new RowDefinitionCollection ();
                rowDefinitions.Add(new RowDefinition { Height = new GridLength (marginTop, GridUnitType.Star) });
                rowDefinitions.Add(new RowDefinition { Height = new GridLength (100-marginTop-marginTop, GridUnitType.Star) });
                rowDefinitions.Add(new RowDefinition { Height = new GridLength (marginTop, GridUnitType.Star) });
                RowDefinitions = rowDefinitions;

                //Set children
                if (box != null) {
                    // Box and button span all three rows and columns, so the margins act as
                    // padding inside the box.
                    Children.Add (box, 0, 3, 0, 3);
                }
                if (image != null) {
                    // Image and text share one cell, which works because in this branch at most
                    // one of them exists.
                    Children.Add (image, 1, 2, 1, 2);
                }
                if (text != null) {
                    Children.Add (text, 1, 2, 1, 2);
                }
                if (button != null) {
                    Children.Add (button, 0, 3, 0, 3);
                }
            }
            //Arrange structure with image to the left
            else
            {
                if (imageTopPosition == false) {
                    //Create Structure
                    ColumnDefinitionCollection columnDefinitions = new ColumnDefinitionCollection ();
                    columnDefinitions.Add(new ColumnDefinition { Width = new GridLength (marginLeft, GridUnitType.Star) });
                    columnDefinitions.Add(new ColumnDefinition { Width = new GridLength (imageWidth, GridUnitType.Star) });
                    columnDefinitions.Add(new ColumnDefinition { Width = new GridLength (imageTextSpace, GridUnitType.Star) });
                    // The text column takes whatever is left: the defaults give 2,15,5,76,0,2, and
                    // a right image gives 2,15,5,51,25,2.
                    columnDefinitions.Add(new ColumnDefinition { Width = new GridLength (100-marginLeft-marginLeft-imageWidth-imageTextSpace-rightCorrection, GridUnitType.Star) });
                    columnDefinitions.Add(new ColumnDefinition { Width = new GridLength (rightCorrection, GridUnitType.Star) });
                    columnDefinitions.Add(new ColumnDefinition { Width = new GridLength (marginLeft, GridUnitType.Star) });
                    ColumnDefinitions = columnDefinitions;
                    RowDefinitionCollection rowDefinitions = new RowDefinitionCollection ();
                    rowDefinitions.Add(new RowDefinition { Height = new GridLength (marginTop, GridUnitType.Star) });
                    rowDefinitions.Add(new RowDefinition { Height = new GridLength (100-marginTop-marginTop, GridUnitType.Star) });
                    rowDefinitions.Add(new RowDefinition { Height = new GridLength (marginTop, GridUnitType.Star) });
                    RowDefinitions = rowDefinitions;

                    //Set children
                    if (box != null) {
                        Children.Add (box, 0, 6, 0, 3);
                    }
                    if (image != null) {
                        Children.Add (image, 1, 2, 1, 2);
                    }
                    if (text != null) {
                        Children.Add (text, 3, 4, 1, 2);
                    }
                    if(imageRight!= null) {
                        // The right image spans all three rows, ignoring the top and bottom
                        // margins.
                        Children.Add (imageRight, 4, 5, 0, 3);
                    }
                    if (button != null) {
                        // Added after the content, the button lies above it across all six
                        // columns.
                        Children.Add (button, 0, 6, 0, 3);
                    }

                }
                else {
                    //Create Structure
                    ColumnDefinitionCollection columnDefinitions = new ColumnDefinitionCollection ();
                    columnDefinitions.Add(new ColumnDefinition { Width = new GridLength (marginLeft, GridUnitType.Star) });
                    columnDefinitions.Add(new ColumnDefinition { Width = new GridLength (100-marginLeft-marginLeft, GridUnitType.Star) });
                    columnDefinitions.Add(new ColumnDefinition { Width = new GridLength (marginLeft, GridUnitType.Star) });
                    ColumnDefinitions = columnDefinitions;
                    RowDefinitionCollection rowDefinitions = new RowDefinitionCollection ();
                    rowDefinitions.Add(new RowDefinition { Height = new GridLength (marginTop, GridUnitType.Star) });
                    rowDefinitions.Add(new RowDefinition { Height = new GridLength (imageHeight, GridUnitType.Star) });
                    rowDefinitions.Add(new RowDefinition { Height = new GridLength (imageTextSpace, GridUnitType.Star) });
                    // The text row takes the remainder: the defaults give rows 2,66,5,25,2.
                    rowDefinitions.Add(new RowDefinition { Height = new GridLength (100-marginTop-marginTop-imageHeight-imageTextSpace, GridUnitType.Star) });
                    rowDefinitions.Add(new RowDefinition { Height = new GridLength (marginTop, GridUnitType.Star) });
                    RowDefinitions = rowDefinitions;

                    //Set children
                    if (box != null) {
                        Children.Add (box, 0, 3, 0, 5);
                    }
                    if (image != null) {
                        Children.Add (image, 1, 2, 1, 2);
                    }
                    if (text != null) {
                        // Text sits in row 3, below the spacer row that follows the image.
                        Children.Add (text, 1, 2, 3, 4);
                    }
                    if (button != null) {
                        Children.Add (button, 0, 3, 0, 5);
                    }
                }
            }

            //Set Command
            if (button != null) {
                // Colors are applied with SetBinding, so pressed color arguments are treated as
                // binding paths, not parsed as hex.
                button.Pressed += (a, c) => {
                    if(deactivated==false)
                    {
                        //Scale
                        if (pressedScale == true) {
                            // Shrinks the whole control, not only the box, while it is pressed.
                            this.Scale = 0.95;
                        }
                        //Color Image
                        if(pressedContentColor != "")
                        {
                            // Image and text are null-checked because either may be absent from
                            // this control.
                            if(image != null)
                                image.SetBinding (MyImage.TintColorProperty, new Binding (pressedContentColor));
                            if(text != null)
                                text.SetBinding (Label.TextColorProperty, new Binding (pressedContentColor));
                        }
                        //Color Background
                        if(pressedBackgroundColor != "")
                        {
                            if(box!=null)
                                box.SetBinding (MyBox.BackgroundColorProperty, new Binding (pressedBackgroundColor));
                        }
                        //Sound
                        if (soundButton == true)
                        {
                            // Sound plays only on press; Released has no matching call.
                            Tools.PlaySoundButton ();
                        }
                    }
                };
                // Release binds back to the original contentColor and backgroundColor paths, and
                // only when the matching pressed color was given, so no binding is added
                // otherwise.
                button.Released += (a, c) => {
                    // After Deactivate this handler does nothing, so scale and colors stay as they
                    // are.
                    if(deactivated==false)
                    {
                        //Scale
                        if (pressedScale == true) {
                            this.Scale = 1;
                        }
                        //Color Image
                        if(pressedContentColor != "")
                        {
                            if(image != null)
                                image.SetBinding (MyImage.TintColorProperty, new Binding (contentColor));
                            if(text != null)
                                text.SetBinding (Label.TextColorProperty, new Binding (contentColor));
                        }
                        //Color Background
                        if(pressedBackgroundColor != "")
                        {
                            if(box!=null)
                                box.SetBinding (MyBox.BackgroundColorProperty, new Binding (backgroundColor));
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Marks the control inactive and applies the pressed colors, when given, as its lasting
        /// look; the button's command binding is left in place.
        /// </summary>
        public void Deactivate()
        {
            // Nothing in this class clears the flag, so deactivation lasts for the life of the
            // control.
            deactivated = true;

            //Color Image
            if(deactivatedContentColor != "")
            {
                if(image != null)
                    image.SetBinding (MyImage.TintColorProperty, new Binding (deactivatedContentColor));
                if(text != null)
                    text.SetBinding (Label.TextColorProperty, new Binding (deactivatedContentColor));
            }
            //Color Background
            if(deactivatedBackgroundColor != "")
            {
                if(box!=null)
                    box.SetBinding (MyBox.BackgroundColorProperty, new Binding (deactivatedBackgroundColor));
            }
        }

        public MyButton button;

        public MyBox box;
        public MyImage image;
        public MyImage imageRight;
        public MyText text;

        /// <summary>
        /// Shared by both handlers and Deactivate; when true, the press and release handlers skip
        /// all scaling, recoloring and sound.
        /// </summary>
        bool deactivated = false;
        readonly string deactivatedBackgroundColor;
        readonly string deactivatedContentColor;
    }
}
