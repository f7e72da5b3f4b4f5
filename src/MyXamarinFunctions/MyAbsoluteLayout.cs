/*
 * An AbsoluteLayout whose background is bound to the argument as a path when it contains "Source",
 * parsed as hex when it is otherwise non-empty, or transparent when empty.
 */
using Xamarin.Forms;

namespace MyXamarinFunctions
{
    class MyAbsoluteLayout : AbsoluteLayout
    {
        public MyAbsoluteLayout (string backgroundColor = "")
        {
            if(backgroundColor.Contains("Source"))
            {
                SetBinding (AbsoluteLayout.BackgroundColorProperty, new Binding (backgroundColor));
            }
            else if(backgroundColor != "")
            {
                BackgroundColor = Color.FromHex (backgroundColor);
            }
            else
            {
                BackgroundColor = Color.Transparent;
            }
        }
    }
}
