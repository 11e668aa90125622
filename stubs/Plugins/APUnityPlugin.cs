// Stand-in for the video-ad plugin (APUnityPlugin, APUnityPluginSetting). No ad network is here:
// every step calls its success callback at once, and the trigger response is built from the
// setting it was given. Only a test's own call makes a step fail: each name in Failures makes the
// next call of that step ("InitVideoAdd", "PrepareAdDelegate", "LoadTrigger", "OnTriggerClick",
// "Endcard") fail once. A video lasts VideoSeconds before its callbacks come.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

public class APUnityPluginSetting
{
    public const string iOSVideoAdAppkey = "iOSVideoAdAppkey";
    public const string AndroidVideoAdAppKey = "AndroidVideoAdAppKey";
    public const string iOSVideoAdTriggerKey = "iOSVideoAdTriggerKey";
    public const string AndroidVideoAdTriggerKey = "AndroidVideoAdTriggerKey";
    public const string iOSVideoAdCreativeId = "iOSVideoAdCreativeId";
    public const string AndroidVideoAdCreativeId = "AndroidVideoAdCreativeId";
    public const string iOSVideoAdUserId = "iOSVideoAdUserId";
    public const string AndroidVideoAdUserId = "AndroidVideoAdUserId";
    public const string iOSVideoAdSecretKey = "iOSVideoAdSecretKey";
    public const string AndroidVideoAdSecretKey = "AndroidVideoAdSecretKey";
    public const string callbackInitVideoAdObject = "callbackInitVideoAdObject";
    public const string callbackPrepareAdDelegateObject = "callbackPrepareAdDelegateObject";
    public const string callbackLoadTriggerObject = "callbackLoadTriggerObject";
    public const string callbackOnTriggerClickObject = "callbackOnTriggerClickObject";
    public const string isReceiveEndcardEventNotification = "isReceiveEndcardEventNotification";

    internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

    public void setParam(string key, object value) { parameters[key] = value; }

    /// <summary>The value for this platform: the Android key on Android, else the iOS one.</summary>
    internal string ForPlatform(string iOSKey, string androidKey) =>
        parameters.TryGetValue(Application.platform == RuntimePlatform.Android ? androidKey : iOSKey, out var v) ? Convert.ToString(v) : "";
}

public static class APUnityPlugin
{
    /// <summary>Steps that fail at their next call, once each; set only by tests.</summary>
    public static readonly List<string> Failures = new List<string>();
    /// <summary>The URL of the trigger image that the network answers with.</summary>
    public static string CreativeImageUrl = "";
    public const float VideoSeconds = 1f;

    class VideoRunner : MonoBehaviour { }

    static bool Fails(string step) => Failures.Remove(step);

    public static void InitVideoAdd(APUnityPluginSetting setting, Action onSuccess, Action<string> onFailure)
    {
        if (Fails("InitVideoAdd")) onFailure("init failed"); else onSuccess();
    }

    public static void PrepareAdDelegate(APUnityPluginSetting setting, Action onSuccess, Action<string> onFailure)
    {
        if (Fails("PrepareAdDelegate")) onFailure("prepare failed"); else onSuccess();
    }

    public static void LoadTrigger(APUnityPluginSetting setting, Action<string> onSuccess, Action<string> onFailure)
    {
        if (Fails("LoadTrigger")) { onFailure("trigger failed"); return; }
        var key = setting.ForPlatform(APUnityPluginSetting.iOSVideoAdTriggerKey, APUnityPluginSetting.AndroidVideoAdTriggerKey);
        onSuccess(JsonMapper.ToJson(new Dictionary<string, string>
        {
            { "trigger_key", key }, { "creative_id", "creative-" + key }, { "image_url", CreativeImageUrl },
        }));
    }

    public static void OnTriggerClick(APUnityPluginSetting setting, Action<string> onPlaySuccess, Action<string> onPlayFailure,
        Action onEndcardClose, Action<string> onEndcardFailure)
    {
        var runner = new GameObject("APUnityPluginVideo").AddComponent<VideoRunner>();
        runner.StartCoroutine(Play(runner, setting, onPlaySuccess, onPlayFailure, onEndcardClose, onEndcardFailure));
    }

    static IEnumerator Play(VideoRunner runner, APUnityPluginSetting setting, Action<string> onPlaySuccess, Action<string> onPlayFailure,
        Action onEndcardClose, Action<string> onEndcardFailure)
    {
        yield return new WaitForSeconds(VideoSeconds);
        UnityEngine.Object.Destroy(runner.gameObject);
        if (Fails("OnTriggerClick")) { onPlayFailure("video closed"); yield break; }
        onPlaySuccess(JsonMapper.ToJson(new Dictionary<string, string>
        {
            { "creative_id", setting.ForPlatform(APUnityPluginSetting.iOSVideoAdCreativeId, APUnityPluginSetting.AndroidVideoAdCreativeId) },
            { "user_id", setting.ForPlatform(APUnityPluginSetting.iOSVideoAdUserId, APUnityPluginSetting.AndroidVideoAdUserId) },
        }));
        if (!(setting.parameters.TryGetValue(APUnityPluginSetting.isReceiveEndcardEventNotification, out var notify) && (bool)notify)) yield break;
        if (Fails("Endcard")) onEndcardFailure("endcard failed"); else onEndcardClose();
    }

    public static Dictionary<string, string> parseObjectToDictionary(string response) =>
        JsonMapper.ToObject<Dictionary<string, string>>(response);

    public static string getTriggerUrl(Dictionary<string, string> info) => info["image_url"];
    public static string getTriggerKey(Dictionary<string, string> info) => info["trigger_key"];
    public static string getCreativeId(Dictionary<string, string> info) => info["creative_id"];

    public static string CreateRegisteredUserId(int length)
    {
        const string chars = "abcdefghijklmnopqrstuvwxyz0123456789";
        var random = new System.Random();
        return new string(Enumerable.Range(0, length).Select(_ => chars[random.Next(chars.Length)]).ToArray());
    }
}
