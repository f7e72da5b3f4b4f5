using System.Globalization;
using MyXamarinFunctions;

[assembly: Xamarin.Forms.Dependency(typeof(Nortaren.Droid.UserLanguage))]
namespace Nortaren.Droid
{
    /// <summary>
    /// The device's user interface language as a two-letter code, such as "en" or "fr".
    /// </summary>
    public class UserLanguage : IUserLanguage
    {
        public string GetUserLanguage()
        {
            return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
        }
    }
}
