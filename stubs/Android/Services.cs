// Stand-ins for the Android services that MainActivity and the Droid services call: Google Mobile
// Ads, Firebase Analytics (prints each event), Plugin.CurrentActivity, FFImageLoading's renderer,
// the billing plugin's activity hook and Xamarin.Essentials' platform set-up.
using System;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Gms.Ads
{
    public static class MobileAds
    {
        /// <summary>
        /// Empty here, so no ads SDK starts.
        /// </summary>
        public static void Initialize(Context context, string applicationId)
        {
        }
    }
}

namespace Firebase.Analytics
{
    public class FirebaseAnalytics
    {
        static readonly FirebaseAnalytics instance = new FirebaseAnalytics();

        public static FirebaseAnalytics GetInstance(Context context)
        {
            return instance;
        }

        public void LogEvent(string name, Bundle parameters)
        {
            Console.WriteLine("[analytics] " + name + (parameters == null ? "" : " " + parameters));
        }
    }
}

namespace Plugin.CurrentActivity
{
    public class CurrentActivity
    {
        public Activity Activity { get; set; }

        public Context AppContext
        {
            get { return Activity?.ApplicationContext; }
        }
    }

    public static class CrossCurrentActivity
    {
        public static CurrentActivity Current { get; } = new CurrentActivity();
    }
}

namespace FFImageLoading.Forms.Platform
{
    public static class CachedImageRenderer
    {
        public static void Init(bool? enableFastRenderer)
        {
        }

        public static void InitImageViewHandler()
        {
        }
    }
}

namespace Plugin.InAppBilling
{
    public static class InAppBillingImplementation
    {
        public static void HandleActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }
    }
}

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static void Init(Activity activity, Bundle bundle)
        {
        }
    }
}
