// Stand-in for Google Mobile Ads: MobileAds, ad requests, the banner, the native express ad and the rewarded video; ads load on a later frame.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// This only logs the id. The real SDK starts its services here.
        /// </summary>
        public static void Initialize(string appId)
        {
            Debug.Log("MobileAds: initialized " + appId);
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
        public static readonly AdSize MediumRectangle = new AdSize();
    }

    public enum AdPosition
    {
        Top,
        Center
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    /// <summary>
    /// This carries only Amount; the SDK's Reward also has a Type.
    /// </summary>
    public class Reward : EventArgs
    {
        public double Amount { get; set; }
    }

    /// <summary>
    /// A view ad shows once loaded unless hidden. T gives each kind its own Shown flag.
    /// </summary>
    public abstract class AdView<T>
    {
        /// <summary>
        /// Stand-in only: whether a view of this kind is on screen.
        /// </summary>
        public static bool Shown { get; private set; }

        static AdView()
        {
            Engine.Resetting += () => Shown = false;
        }

        readonly string name;
        bool loaded;
        bool hidden;

        protected AdView(string adUnitId, AdPosition position)
        {
            name = typeof(T).Name;
            Debug.Log(name + ": created " + adUnitId + " at " + position);
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log(name + ": load");
            Engine.Later(() =>
            {
                loaded = true;
                Debug.Log(name + ": loaded");
                Shown = !hidden;
            });
        }

        public void Show()
        {
            hidden = false;
            Shown = loaded;
            Debug.Log(name + ": show");
        }

        public void Hide()
        {
            hidden = true;
            Shown = false;
            Debug.Log(name + ": hide");
        }
    }

    public class BannerView : AdView<BannerView>
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base(adUnitId, position)
        {
        }
    }

    public class NativeExpressAdView : AdView<NativeExpressAdView>
    {
        public NativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position) : base(adUnitId, position)
        {
        }
    }

    /// <summary>
    /// Loads on a later frame; Show plays the video, which grants its reward and closes on a later frame.
    /// </summary>
    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;

        static RewardBasedVideoAd()
        {
            Engine.Resetting += () => instance = null;
        }

        public static RewardBasedVideoAd Instance
        {
            get { return instance ?? (instance = new RewardBasedVideoAd()); }
        }

        bool loaded;

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Debug.Log("RewardBasedVideoAd: load " + adUnitId);
            Engine.Later(() =>
            {
                loaded = true;
                Debug.Log("RewardBasedVideoAd: loaded");
            });
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            Debug.Log("RewardBasedVideoAd: show");
            if (!loaded)
            {
                return;
            }
            loaded = false;
            // Every watched video grants an Amount of 1 and then closes; no other video events are
            // raised.
            Engine.Later(() =>
            {
                Debug.Log("RewardBasedVideoAd: watched to the end");
                if (OnAdRewarded != null)
                {
                    OnAdRewarded(this, new Reward { Amount = 1 });
                }
                if (OnAdClosed != null)
                {
                    OnAdClosed(this, EventArgs.Empty);
                }
            });
        }
    }
}
