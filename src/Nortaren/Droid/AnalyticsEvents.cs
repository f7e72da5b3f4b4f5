/*
 * Logs analytics events to Firebase on Android and is exposed to shared code through the
 * dependency service. The two shorter overloads funnel into the dictionary overload, which turns
 * the parameters into a Bundle.
 */
using Android.Content;
using Android.OS;
using Android.Util;
using Firebase.Analytics;
using MyXamarinFunctions;
using Plugin.CurrentActivity;
using System.Collections.Generic;

[assembly: Xamarin.Forms.Dependency(typeof(Nortaren.Droid.AnalyticsEvents))]
namespace Nortaren.Droid
{

    public class AnalyticsEvents : IAnalyticsEvents
    {
        public void SendEvent(string eventId)
        {
            SendEvent(eventId, null);
        }

        public void SendEvent(string eventId, string paramName, string value)
        {
            SendEvent(eventId, new Dictionary<string, string> { { paramName, value } });
        }

        public void SendEvent(string eventId, IDictionary<string, string> parameters)
        {
            // The Firebase instance is fetched from the application context on each call, so
            // CrossCurrentActivity must already be set up.
            FirebaseAnalytics firebaseAnalytics = FirebaseAnalytics.GetInstance(CrossCurrentActivity.Current.AppContext);
            if (parameters == null)
            {
                firebaseAnalytics.LogEvent(eventId, null);
                return;
            }
            Bundle bundle = new Bundle();
            foreach (var param in parameters)
            {
                // Each pair becomes a string extra. Keys are unique because they come from a
                // dictionary.
                bundle.PutString(param.Key, param.Value);
            }
            firebaseAnalytics.LogEvent(eventId, bundle);
        }
    }
}
