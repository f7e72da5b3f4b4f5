using System;
using Xamarin.Forms;

namespace MyXamarinFunctions
{
    /// <summary>
    /// MyFrame.
    /// </summary>
    public class MyFrame : Frame
    {
        /// <summary>
        /// MyFrame constructor.
        /// </summary>
		/// <param name="backgroundColor">Background color.</param>
		/// <param name="roundedCorners">If set to <c>true</c> rounded corners.</param>
		/// <param name="hasShadow">If set to <c>true</c> has shadow.</param>
		/// <param name="visible">Visible.</param>
        public MyFrame(string backgroundColor, bool roundedCorners = false, bool hasShadow = false, string visible = "")
        {
			IsVisible = true;
			Margin = 0;
			Padding = 0;

            // A value containing "Source" is treated as a binding path; any other non-empty value
            // must be a hex colour, or Color.FromHex cannot parse it.
            if (backgroundColor.Contains("Source"))
            {
                SetBinding(BackgroundColorProperty, new Binding(backgroundColor));
            }
            else if (backgroundColor != "")
            {
                BackgroundColor = Color.FromHex(backgroundColor);
            }

            if (roundedCorners)
            {
                // 15 is the fixed radius for rounded frames; false gives square corners.
                CornerRadius = 15;
            }
            else
            {
                CornerRadius = 0;
            }

            HasShadow = hasShadow;

            // An empty string means always visible; any other value is taken as a binding path.
            if (visible == "")
            {
                IsVisible = true;
            }
            else
            {
                SetBinding(IsVisibleProperty, new Binding(visible));
            }
        }
    }
}
