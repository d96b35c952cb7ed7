// Stand-in for the publisher's "lygame" SDK (ads, leaderboard, sign-in, promotion, analytics).
// No service is reached: the calls keep state that tests may set through the public static fields,
// and call the game back the way the SDK would.
using System.Collections.Generic;
using UnityEngine;

namespace lygame
{
    public delegate void OpenAdResultCallback(bool isSuccess);

    public delegate void OnAdCloseCallback(bool isReward);

    public delegate void UpdateRankInfoCallback(int retCode);

    /// <summary>Safe-area insets in pixels.</summary>
    public struct Rect
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    public interface IPromoteAppData
    {
        bool open();
        string getIconPath();
    }

    public class UserInfo
    {
        public string userName;
        public int sex;
        public string headImgUrl;
        public string score_all;
        public string score_week;
    }

    public static class LyGames
    {
        /// <summary>Returned by getSafeInsets (test-settable).</summary>
        public static Rect safeInsets;
        /// <summary>Returned by isComment (test-settable).</summary>
        public static bool comment;
        /// <summary>Promotion id to its data, for fetchPromoteAppData (test-settable).</summary>
        public static Dictionary<string, IPromoteAppData> promoteApps = new Dictionary<string, IPromoteAppData>();

        /// <summary>No package signature passes here.</summary>
        public static bool checkSignature()
        {
            return false;
        }

        public static void showToast(string msg)
        {
            Debug.Log("[toast] " + msg);
        }

        public static Rect getSafeInsets()
        {
            return safeInsets;
        }

        public static bool isComment()
        {
            return comment;
        }

        public static IPromoteAppData fetchPromoteAppData(string id)
        {
            IPromoteAppData app;
            promoteApps.TryGetValue(id, out app);
            return app;
        }

        /// <summary>Clears every test-settable value of the stand-in.</summary>
        public static void Reset()
        {
            safeInsets = new Rect();
            comment = false;
            promoteApps.Clear();
            LyAds.readyAds.Clear();
            GameSign.needSign = false;
            GameRank.userInfos.Clear();
        }
    }

    public static class LyAds
    {
        /// <summary>Ad name to whether watching it is rewarded; an ad is ready when listed (test-settable).</summary>
        public static Dictionary<string, bool> readyAds = new Dictionary<string, bool>();

        public static void SetReady(string name, bool rewarded = true)
        {
            readyAds[name] = rewarded;
        }

        public static bool isAdReady(string name)
        {
            return readyAds.ContainsKey(name);
        }

        public static void openAd(string name)
        {
            Debug.Log("[ad] open " + name);
        }

        public static void openAd(string name, OpenAdResultCallback resultCallback, OnAdCloseCallback closeCallback)
        {
            Debug.Log("[ad] open " + name);
            bool rewarded;
            if (!readyAds.TryGetValue(name, out rewarded))
            {
                resultCallback?.Invoke(false);
                return;
            }
            resultCallback?.Invoke(true);
            closeCallback?.Invoke(rewarded);
        }

        public static void closeAllBannerAd()
        {
            Debug.Log("[ad] close banners");
        }
    }

    public static class LyAnalytics
    {
        public static void eventNum(string name)
        {
            Debug.Log("[analytics] " + name);
        }
    }

    public static class SdkLoader
    {
        public static void init()
        {
            Debug.Log("[sdk] init");
        }
    }

    public static class GameRank
    {
        /// <summary>The default user info set per mode id.</summary>
        public static Dictionary<string, UserInfo> userInfos = new Dictionary<string, UserInfo>();

        public static void setDefaultUserInfo(string modeId, UserInfo userInfo)
        {
            userInfos[modeId] = userInfo;
        }

        /// <summary>There is no leaderboard server here: always answers a failure code.</summary>
        public static void updateRankInfo(string modeId, string type, UpdateRankInfoCallback callback)
        {
            callback?.Invoke(-1);
        }
    }

    public static class GameSign
    {
        /// <summary>Returned by isNeedSign (test-settable).</summary>
        public static bool needSign;

        public static bool isNeedSign(string modeId)
        {
            return needSign;
        }
    }
}
