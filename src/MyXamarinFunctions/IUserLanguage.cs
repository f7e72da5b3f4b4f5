namespace MyXamarinFunctions
{
    /// <summary>
    /// Platform service, got from DependencyService, that gives the device's two-letter language.
    /// </summary>
    public interface IUserLanguage
    {
        string GetUserLanguage();
    }
}
