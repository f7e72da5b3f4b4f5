/*
 * A BoxView set up from strings: background and visibility can each be bound to a path or given
 * directly, and corners use the shared radius or stay square.
 */
using Xamarin.Forms;

namespace MyXamarinFunctions
{

    public class MyBox : BoxView
    {
        public MyBox(string backgroundColor, bool roundedCorners = false, string visible = "")
        {
            IsVisible = true;
            Margin = 0;

            // Text containing "Source" is a binding path and "transparent" a named literal; an
            // empty string leaves the default background.
            if (backgroundColor.Contains ("Source")) {
                SetBinding (BoxView.BackgroundColorProperty, new Binding (backgroundColor));
            } else if (backgroundColor != "") {
                if (backgroundColor == "transparent") {
                    BackgroundColor = Color.Transparent;
                } else {
                    BackgroundColor = Color.FromHex (backgroundColor);
                }
            }

            if(roundedCorners)
            {
                CornerRadius = Constants_MyXamarinFunctions.ROUNDED_CORNERS;
            }
            else
            {
                CornerRadius = 0;
            }

            // Empty keeps the box visible; otherwise visibility follows the bound path.
            if (visible != "") {
                SetBinding(BoxView.IsVisibleProperty, new Binding(visible));
            }
            else {
                IsVisible = true;
            }
        }
    }

}
