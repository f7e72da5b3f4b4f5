/*
 * Grid with zero margin, padding and spacing that takes its background and visibility from fixed
 * values or from bindings, and has fire-and-forget slide, bounce, fade and shake animations. Each
 * animation is async void, so callers cannot await it. Most first jump to a start position with a
 * zero-length TranslateTo and then animate back to the resting place. Their horizontal and
 * vertical distances come from the main page's width and height.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace MyXamarinFunctions
{
    public class MyGrid : Grid
    {
        public MyGrid(string backgroundColor = "" , string visible = "")
        {
            Margin = 0;
            Padding = 0;
            ColumnSpacing = 0;
            RowSpacing = 0;

            // A value containing "Source" is used as a binding path on the BindingContext. Any
            // other non-empty value must be a hex color, and an empty one means transparent.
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
        }
        public async void HideFromRight() //View slide off screen to the right
        {
            // Any earlier offset is cleared first, so the slide always starts from the resting
            // place. Afterwards the grid stays translated by the page width, outside the visible
            // area.
            await this.TranslateTo(0, 0, 0);
            await this.TranslateTo(Application.Current.MainPage.Width, 0, 200, Easing.Linear);
        }
        public async void ShowFromLeft() //View slide in screen from the left
        {
            await this.TranslateTo(-Application.Current.MainPage.Width, 0, 0);
            await this.TranslateTo(0, 0, 200, Easing.Linear);
        }
        public async void ShowFromRight() //View slide in screen from the right
        {
            await this.TranslateTo(Application.Current.MainPage.Width, 0, 0);
            await this.TranslateTo(0, 0, 200, Easing.Linear);
        }
        public async void ShowFromTop() //View slide in screen from the top
        {
            await this.TranslateTo(0, -Application.Current.MainPage.Height, 0);
            await this.TranslateTo(0, 0, 200, Easing.Linear);
        }
        public async void ShowFromBottom() //View slide in screen from the bottom
        {
            await this.TranslateTo(0, Application.Current.MainPage.Height, 0);
            await this.TranslateTo(0, 0, 200, Easing.Linear);
        }
        public async void BounceFromUp() //View slide in screen with bounce from the top
        {
            await this.TranslateTo(0, -Application.Current.MainPage.Height / 2, 0);
            await this.TranslateTo(0, 0, 800, Easing.BounceOut);
        }
        public async void Fade() //View fade effect
        {
            // Opacity snaps back to 1 in zero time, so the view is visible again once the 800 ms
            // fade-out ends.
            await this.FadeTo(0, 800);
            await this.FadeTo(1, 0);
        }
        public async void Shake() //View shake effect
        {
            uint timeout = 50;

            await this.TranslateTo(-15, 0, timeout);
            await this.TranslateTo(15, 0, timeout);
            await this.TranslateTo(-10, 0, timeout);
            await this.TranslateTo(10, 0, timeout);
            await this.TranslateTo(-5, 0, timeout);
            await this.TranslateTo(5, 0, timeout);

            // The last step leaves the view 5 units to the right, so the offset is cleared
            // directly.
            TranslationX = 0;
        }
    }
}
