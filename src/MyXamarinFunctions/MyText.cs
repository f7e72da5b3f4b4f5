/*
 * Builds a Label whose text, text color, background and visibility are either set directly or
 * bound to a property path. Text, text color and background are bound when their string contains
 * "Source", and visibility is bound when its string is non-empty. Font size is bound to one of
 * five named size paths when textSize is 1 to 5, and an empty font family falls back to
 * Tools.GetFontFamily(1). Two async methods slide the label off to the right or in from the left
 * by the main page width.
 */
using System;
using Xamarin.Forms;

namespace MyXamarinFunctions
{
    /// <summary>
    /// MyText.
    /// </summary>
    public class MyText : Label
    {
        /// <summary>
        /// MyText constructor.
        /// </summary>
		/// <param name="textSource">Text source.</param>
		/// <param name="textColor">Text color.</param>
		/// <param name="centered">If set to <c>true</c> centered.</param>
		/// <param name="fontFamily">Font family.</param>
		/// <param name="backgroundColor">Background color.</param>
		/// <param name="lineHeight">Line height.</param>
		/// <param name="visible">Visible.</param>
		/// <param name="wrap">If set to <c>true</c> wrap.</param>
		/// <param name="textSize">Text size.</param>
        public MyText(string textSource, string textColor = "000000", bool centered = true, string fontFamily = "", string backgroundColor = "", double lineHeight = 1, string visible = "", bool wrap = true, int textSize = 3)
        {
			Margin = 0;
			HorizontalOptions = LayoutOptions.FillAndExpand;
			VerticalOptions = LayoutOptions.FillAndExpand;
			VerticalTextAlignment = TextAlignment.Center;

			// Any string containing "Source" is treated as a binding path, so literal text that
			// happens to include that word, such as "Open Source", is bound instead of shown.
			if (textSource.Contains("Source"))
            {
                SetBinding(TextProperty, new Binding(textSource));
            }
            else
            {
                Text = textSource;
            }

            if (textColor.Contains("Source"))
            {
                SetBinding(TextColorProperty, new Binding(textColor));
            }
            else
            {
                // The raw string goes to Color.FromHex; the default "000000" gives black.
                TextColor = Color.FromHex(textColor);
            }

            // A textSize outside 1 to 5 matches no case and leaves FontSize at the Label default
            // with no binding.
            switch (textSize)
            {
                case 1:
                    SetBinding(FontSizeProperty, new Binding("TextSizeExtraSmall"));
                    break;
                case 2:
                    SetBinding(FontSizeProperty, new Binding("TextSizeSmall"));
                    break;
                case 3:
                    SetBinding(FontSizeProperty, new Binding("TextSizeMedium"));
                    break;
                case 4:
                    SetBinding(FontSizeProperty, new Binding("TextSizeLarge"));
                    break;
                case 5:
                    SetBinding(FontSizeProperty, new Binding("TextSizeExtraLarge"));
                    break;
            }

            if (centered)
            {
                HorizontalTextAlignment = TextAlignment.Center;
            }
            else
            {
                HorizontalTextAlignment = TextAlignment.Start;
            }

            if (fontFamily != "")
            {
                FontFamily = fontFamily;
            }
            else
            {
                FontFamily = Tools.GetFontFamily(1);
            }

            // Unlike text and text color, an empty background string leaves BackgroundColor
            // untouched instead of calling FromHex.
            if (backgroundColor.Contains("Source"))
            {
                SetBinding(BackgroundColorProperty, new Binding(backgroundColor));
            }
            else if (backgroundColor != "")
            {
                BackgroundColor = Color.FromHex(backgroundColor);
            }

            LineHeight = lineHeight;

            if (visible != "")
            {
                SetBinding(IsVisibleProperty, new Binding(visible));
            }
            else
            {
                IsVisible = true;
            }

            if (wrap){
            	LineBreakMode = LineBreakMode.WordWrap;
            }else{
            	LineBreakMode = LineBreakMode.NoWrap;
            }
        }

        /// <summary>
        /// HideFromRight.
        /// </summary>
        public async void HideFromRight()
        {
            // The 1 ms move to the origin clears any earlier offset, so the slide starts from the
            // layout position. The next move shifts the label right by the full page width over
            // 500 ms. As async void, this returns to the caller before the slide ends.
            await this.TranslateTo(0, 0, 1);
            await this.TranslateTo(Application.Current.MainPage.Width, 0, 500, Easing.Linear);
        }

        /// <summary>
        /// ShowFromLeft.
        /// </summary>
        public async void ShowFromLeft()
        {
            // Jumps one page width to the left in 0 ms, then slides back to the layout position
            // over 500 ms. As async void, this returns to the caller before the slide finishes.
            await this.TranslateTo(-Application.Current.MainPage.Width, 0, 0);
            await this.TranslateTo(0, 0, 500, Easing.Linear);
        }
    }
}
