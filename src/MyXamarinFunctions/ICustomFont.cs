using SkiaSharp;

namespace MyXamarinFunctions
{
    /// <summary>
    /// Platform service, got from DependencyService, that loads a font file shipped with the app.
    /// </summary>
    public interface ICustomFont
    {
        SKTypeface GetCustomFont(string fontName);
    }
}
