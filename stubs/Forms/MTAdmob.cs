// Stand-in for MarcTron.Plugin (AdMob) rewarded videos: a load completes later on the UI thread; a
// shown ad opens, rewards and closes in that order, on the UI thread after the call, and is spent.
using System;
using Xamarin.Forms;

namespace MarcTron.Plugin
{
    public class MTAdmob
    {
        bool loading;
        bool loaded;

        public event EventHandler OnRewarded;
        public event EventHandler OnRewardedVideoAdClosed;
        public event EventHandler OnRewardedVideoAdFailedToLoad;
        public event EventHandler OnRewardedVideoAdLoaded;
        public event EventHandler OnRewardedVideoAdOpened;

        public bool IsRewardedVideoLoaded()
        {
            return loaded;
        }

        public void LoadRewardedVideo(string adUnit, object options = null)
        {
            if (loading || loaded)
            {
                return;
            }
            loading = true;
            Device.BeginInvokeOnMainThread(() =>
            {
                loading = false;
                loaded = true;
                OnRewardedVideoAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public void ShowRewardedVideo()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            Device.BeginInvokeOnMainThread(() =>
            {
                Console.WriteLine("[ad] rewarded video shown");
                OnRewardedVideoAdOpened?.Invoke(this, EventArgs.Empty);
                OnRewarded?.Invoke(this, EventArgs.Empty);
                OnRewardedVideoAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }

    public static class CrossMTAdmob
    {
        public static MTAdmob Current { get; } = new MTAdmob();
    }
}
