// Stand-in for the phone's native SDK (ads, billing, leaderboard, analytics), written for this
// project; no maker's code. It keeps every call and answers synchronously through OnAnswer.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class NativeSdk
{
    // Set by the game to receive answers (message id, JSON).
    public static Action<int, string> OnAnswer;

    public static List<KeyValuePair<int, string>> Calls = new List<KeyValuePair<int, string>>();

    // Every ad kind is ready unless a test says otherwise.
    public static bool AdsReady = true;

    // Placements whose video is not ready, though other ads are (a test sets them).
    public static HashSet<string> VideosNotReady = new HashSet<string>();

    private static bool purchasePaid;

    public static void SetPurchasePaid(bool paid)
    {
        purchasePaid = paid;
    }

    public static void ResetDefaults()
    {
        AdsReady = true;
        purchasePaid = false;
        VideosNotReady.Clear();
        Calls.Clear();
    }

    // Id 3 (rewarded video) and 15 (interstitial gift) answer watched, 39 (purchase) answers
    // unpaid unless a test set it paid; other ids are only recorded.
    public static void Call(int id, string json)
    {
        Calls.Add(new KeyValuePair<int, string>(id, json));
        int resp;
        if (id == 3 || id == 15)
        {
            resp = 1;
        }
        else if (id == 39)
        {
            resp = purchasePaid ? 1 : 0;
        }
        else
        {
            return;
        }
        JObject answer = new JObject();
        if (!string.IsNullOrEmpty(json) && json != "null")
        {
            answer = JsonConvert.DeserializeObject<JObject>(json,
                new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
        }
        answer["Resp"] = resp;
        if (OnAnswer != null)
        {
            OnAnswer(id, answer.ToString(Formatting.None));
        }
    }

    public static bool HasVideo(string placement) { return AdsReady && !VideosNotReady.Contains(placement); }
    public static bool HasNative(string placement) { return AdsReady; }
    public static bool HasMore() { return AdsReady; }
    public static bool HasOffer(int type, bool flag) { return AdsReady; }
    public static bool HasInterstitialGift(string placement) { return AdsReady; }
}
