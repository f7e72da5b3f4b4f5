/*
 * Loads a font file from the Android assets as a SkiaSharp typeface for drawing, and is exposed to
 * shared code through the dependency service.
 */
using MyXamarinFunctions;
using Plugin.CurrentActivity;
using SkiaSharp;
using System;
using System.IO;

[assembly: Xamarin.Forms.Dependency(typeof(Nortaren.Droid.CustomFont))]
namespace Nortaren.Droid
{
    public class CustomFont : ICustomFont
    {
        public SKTypeface GetCustomFont(string fontName)
        {
            using (Stream stream = CrossCurrentActivity.Current.Activity.Assets.Open(fontName))
            {
                MemoryStream memStream = new MemoryStream();
                stream.CopyTo(memStream);
                memStream.Flush();
                // The asset is copied to memory and rewound, so the typeface reads from the start
                // even after the asset stream is closed.
                memStream.Position = 0;
                return SKTypeface.FromStream(memStream);
            }
        }
    }
}
