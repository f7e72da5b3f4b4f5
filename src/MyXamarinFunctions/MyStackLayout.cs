/*
 * Stack layout with zero margin, padding and spacing whose background and visibility follow the
 * same rules as MyGrid. A value containing "Source" becomes a binding, another non-empty color is
 * parsed as hex, and empty means transparent or always visible. The vertical flag chooses vertical
 * or horizontal stacking.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace MyXamarinFunctions
{
    public class MyStackLayout : StackLayout
    {
        public MyStackLayout(string backgroundColor = "", string visible = "", bool vertical = true)
        {
            Margin = 0;
            Padding = 0;
            Spacing = 0;

            // backgroundColor must not be null, since Contains is called on it.
            if (backgroundColor.Contains("Source"))
            {
                SetBinding(BackgroundColorProperty, new Binding(backgroundColor));
            }
            else if (backgroundColor != "")
            {
                BackgroundColor = Color.FromHex(backgroundColor);
            }
            else
            {
                BackgroundColor = Color.Transparent;
            }

            if (visible != "")
            {
                SetBinding(IsVisibleProperty, new Binding(visible));
            }
            else
            {
                IsVisible = true;
            }
            
            if (vertical)
            {
                Orientation = StackOrientation.Vertical;
            }
            else
            {
                Orientation = StackOrientation.Horizontal;
            }
        }
    }
    
}
