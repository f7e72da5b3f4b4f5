/*
 * Xamarin.Forms application that creates one shared model as the binding context, shows the main
 * page, pauses the timer and saves timer and game state on sleep, and resumes the timer on return.
 */
using Xamarin.Forms;

namespace Nortaren
{
	public class App : Application
	{
        public MainPage mainPage;
        public Model model;

        public App()
        {
            model = new Model();

            BindingContext = model;

            mainPage = new MainPage();

            // Set Navigation Bar color
            mainPage.SetValue(NavigationPage.BarBackgroundColorProperty, Color.FromHex("222222"));
            
            MainPage = mainPage;
        }

		protected override void OnStart ()
		{
        }

		protected override void OnSleep ()
		{
            model.PauseGameTimer();
            model.SaveTimer();
            model.SaveGame();
		}

		protected override void OnResume ()
		{
            // Only the timer restarts here; the state saved in OnSleep is not reloaded on resume.
            model.ResumeGameTimer();
        }
        
    }
}
