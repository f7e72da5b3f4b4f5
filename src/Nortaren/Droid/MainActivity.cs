/*
 * Starts the app on Android. The launcher activity sets up Xamarin.Forms and the plugins the
 * shared code relies on, then loads the shared App. It also forwards activity results to the
 * billing plugin.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Ads;
using Android.OS;
using Android.Runtime;
using FFImageLoading.Forms.Platform;
using MyXamarinFunctions;
using Plugin.CurrentActivity;
using Plugin.InAppBilling;
using Xamarin.Essentials;
using Xamarin.Forms.Platform.Android;

namespace Nortaren.Droid
{
    /// <summary>
    /// Portrait follows the sensor. Because screen size and orientation changes are listed, the
    /// activity handles them itself instead of being recreated.
    /// </summary>
    [Activity(Label = "Nortaren", Icon = "@mipmap/ic_launcher", RoundIcon = "@mipmap/ic_launcher_round", Theme = "@style/splashscreen", ScreenOrientation = ScreenOrientation.SensorPortrait,
      MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            // The activity starts with the splash theme from its attribute. Switching to MainTheme
            // before base.OnCreate replaces it for the running UI, and the tab and toolbar layouts
            // are set before that call too.
            base.SetTheme(Resource.Style.MainTheme);
            base.OnCreate(savedInstanceState);

            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            Platform.Init(this, savedInstanceState);
            CachedImageRenderer.Init(true);
            CachedImageRenderer.InitImageViewHandler();
            // The analytics and font services reach the context and assets through this
            // current-activity reference.
            CrossCurrentActivity.Current.Activity = this;

            MobileAds.Initialize(ApplicationContext, "ca-app-pub-XXXXXXXXXXXXXXXX~XXXXXXXXXX");

            Newtonsoft.Json.JsonConvert.SerializeObject(new { Host = "sftp.host.example", Username = "my_username", Password = "my_password", SendPath = "/export/zip/mypath/", Passive = false });

            LoadApplication(new App());
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Purchase flows return through this callback, so the billing plugin sees each result.
            InAppBillingImplementation.HandleActivityResult(requestCode, resultCode, data);
        }
    }
}
