// Stand-in for the Tapsell video-ad SDK: every request for a zone is answered at once as available
// with a new ad id, and showing that ad reports it to the reward listener as completed and rewarded.
using System;
using System.Collections.Generic;

namespace TapsellSDK
{
    public class TapsellResult
    {
        public string zoneId;
        public string adId;
    }

    public class TapsellError
    {
        public string zoneId;
        public string error;
    }

    public class TapsellAdFinishedResult
    {
        public string zoneId;
        public string adId;
        public bool completed;
        public bool rewarded;
    }

    public class TapsellShowOptions
    {
        public const int ROTATION_LOCKED_LANDSCAPE = 2;

        public bool backDisabled;
        public bool immersiveMode;
        public int rotationMode;
        public bool showDialog;
    }

    public static class Tapsell
    {
        private static readonly object Gate = new object();
        // Ad id -> zone id of the ads handed out and not yet shown.
        private static readonly Dictionary<string, string> KnownAds = new Dictionary<string, string>();
        private static Action<TapsellAdFinishedResult> rewardListener;
        private static int lastAdNumber;

        public static void initialize(string appKey)
        {
        }

        public static void setRewardListener(Action<TapsellAdFinishedResult> listener)
        {
            lock (Gate)
            {
                rewardListener = listener;
            }
        }

        public static void requestAd(string zoneId, bool cached, Action<TapsellResult> onAdAvailable,
            Action<string> onNoAdAvailable, Action<TapsellError> onError, Action<string> onNoNetwork,
            Action<TapsellResult> onExpiring)
        {
            string adId;
            lock (Gate)
            {
                lastAdNumber++;
                adId = "ad-" + lastAdNumber;
                KnownAds[adId] = zoneId;
            }
            if (onAdAvailable != null)
            {
                onAdAvailable(new TapsellResult { zoneId = zoneId, adId = adId });
            }
        }

        public static void showAd(string adId, TapsellShowOptions options)
        {
            string zoneId;
            Action<TapsellAdFinishedResult> listener;
            lock (Gate)
            {
                if (adId == null || !KnownAds.TryGetValue(adId, out zoneId))
                {
                    return;
                }
                KnownAds.Remove(adId);
                listener = rewardListener;
            }
            if (listener != null)
            {
                listener(new TapsellAdFinishedResult { zoneId = zoneId, adId = adId, completed = true, rewarded = true });
            }
        }

        public static void Reset()
        {
            lock (Gate)
            {
                rewardListener = null;
                KnownAds.Clear();
            }
        }
    }
}
