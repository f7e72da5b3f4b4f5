/*
 * Creates a Xamarin.Forms button with a transparent background and no margin or padding. Its
 * Command is bound to the given path only when that path contains "Command". IsVisible is bound
 * only when a visibility path is given; otherwise the button stays visible.
 */
using System;
using Xamarin.Forms;

namespace MyXamarinFunctions
{
    /// <summary>
    /// MyButton.
    /// </summary>
    public class MyButton : Button
    {
        /// <summary>
        /// MyButton constructor.
        /// </summary>
		/// <param name="buttonCommand">Button command.</param>
		/// <param name="visible">Visible.</param>
        public MyButton(string buttonCommand = "", string visible = "")
        {
            BackgroundColor = Color.Transparent;
            IsVisible = true;
            Margin = 0;
            Padding = 0;

            if (buttonCommand.Contains("Command"))
            {
                SetBinding(CommandProperty, new Binding(buttonCommand));
            }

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
