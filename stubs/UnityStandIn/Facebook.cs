// Stand-in for the Facebook SDK for Unity (Facebook.Unity, Facebook.Unity.Example.MenuBase and
// Facebook.MiniJSON). Nothing goes to the network: login signs in the account that the settings
// FB_USER_ID, FB_FIRST_NAME, FB_MIDDLE_NAME (may be unset) and FB_LAST_NAME name (with
// FB_CANCEL_LOGIN set, the player cancels the login dialog), and every call answers from that
// account, writing its answer to the log.
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.MiniJSON;
using UnityEngine;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static string Serialize(object obj) { return Newtonsoft.Json.JsonConvert.SerializeObject(obj); }
    }
}

namespace Facebook.Unity
{
    public enum HttpMethod { GET, POST }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
        Texture2D Texture { get; }
    }

    public static class Constants
    {
        /// <summary>
        /// Always false here, so the game takes its non-mobile paths. The SDK answers true on
        /// Android and iOS.
        /// </summary>
        public static bool IsMobile { get { return false; } }
    }

    public static class FB
    {
        private class Result : IResult
        {
            public string Error { get; set; }
            public bool Cancelled { get; set; }
            public string RawResult { get; set; }
            public IDictionary<string, object> ResultDictionary { get; set; }
            public Texture2D Texture { get; set; }
        }

        private static string userId;
        private static Action<bool> onHideUnity;
        private static readonly Dictionary<string, byte[]> photos = new Dictionary<string, byte[]>();
        private static int posts;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return userId != null; } }

        internal static void Reset()
        {
            IsInitialized = false;
            userId = null;
            onHideUnity = null;
            photos.Clear();
            posts = 0;
        }

        public static void Init(Action onInitComplete, Action<bool> onHideUnity)
        {
            IsInitialized = true;
            FB.onHideUnity = onHideUnity;
            // The callback runs before Init returns. onHideUnity is kept but never called, whereas
            // the SDK calls it when a Facebook dialog hides or shows the game.
            onInitComplete();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<IResult> callback)
        {
            LogIn("LogInWithReadPermissions", permissions, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, Action<IResult> callback)
        {
            LogIn("LogInWithPublishPermissions", permissions, callback);
        }

        private static void LogIn(string call, IEnumerable<string> permissions, Action<IResult> callback)
        {
            if (Setting("FB_CANCEL_LOGIN") != null)
            {
                Answer(call, callback, new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" });
                return;
            }
            string id = Environment.GetEnvironmentVariable("FB_USER_ID");
            if (string.IsNullOrEmpty(id))
            {
                Answer(call, callback, Fail("no account: FB_USER_ID is not set"));
                return;
            }
            userId = id;
            // Every permission asked for is reported as granted. With the SDK, the player may
            // decline some.
            Answer(call, callback, Data("user_id", id, "granted_permissions", string.Join(",", permissions)));
        }

        public static void LogOut()
        {
            userId = null;
            Debug.Log("FB.LogOut");
        }

        /// <summary>
        /// GET me?fields=... answers the account's fields that were asked for; GET {id}/picture a blank
        /// 128 x 128 texture; POST me/photos keeps the uploaded image and answers its id.
        /// </summary>
        public static void API(string query, HttpMethod method, Action<IResult> callback, WWWForm formData = null)
        {
            string path = query.TrimStart('/').Split('?')[0];
            Result result;
            if (method == HttpMethod.GET && path.EndsWith("/picture"))
            {
                // The picture is a blank texture of a fixed size whatever the id, and here it
                // needs no login.
                result = new Result { Texture = new Texture2D(128, 128) };
            }
            else if (!IsLoggedIn)
            {
                result = Fail("an active access token must be used");
            }
            else if (method == HttpMethod.GET && path == "me")
            {
                string[] fields = query.Contains("fields=") ? query.Substring(query.IndexOf("fields=") + 7).Split(',') : new[] { "id", "name" };
                string first = Setting("FB_FIRST_NAME"), middle = Setting("FB_MIDDLE_NAME"), last = Setting("FB_LAST_NAME");
                object[] account = { "id", userId, "name", string.Join(" ", new[] { first, middle, last }.Where(n => n != null)), "first_name", first, "middle_name", middle, "last_name", last };
                result = Data(Enumerable.Range(0, 5).Where(i => fields.Contains(account[2 * i]) && account[2 * i + 1] != null).SelectMany(i => new[] { account[2 * i], account[2 * i + 1] }).ToArray());
            }
            else if (method == HttpMethod.POST && path == "me/photos" && formData != null && formData.files.Count > 0)
            {
                string id = "photo" + (photos.Count + 1);
                photos[id] = formData.files[0];
                result = Data("id", id);
            }
            else
            {
                result = Fail("unknown query " + query);
            }
            Answer("API " + method + " " + query, callback, result);
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, Action<IResult> callback)
        {
            Answer("ShareLink " + contentURL, callback, IsLoggedIn ? Data("postId", userId + "_post" + ++posts) : Fail("an active access token must be used"));
        }

        public static void GetAppLink(Action<IResult> callback)
        {
            // Always an empty url here. The SDK answers with the app link the game was opened
            // from, if there is one.
            Answer("GetAppLink", callback, Data("url", string.Empty));
        }

        public static class Mobile
        {
            public static void RefreshCurrentAccessToken(Action<IResult> callback)
            {
                Answer("Mobile.RefreshCurrentAccessToken", callback, IsLoggedIn ? Data("user_id", userId, "access_token", "token-" + userId) : Fail("no access token to refresh"));
            }

            public static void FetchDeferredAppLinkData(Action<IResult> callback)
            {
                Answer("Mobile.FetchDeferredAppLinkData", callback, Data("url", string.Empty));
            }
        }

        private static string Setting(string name)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? null : value;
        }

        private static Result Data(params object[] pairs)
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            for (int i = 0; i < pairs.Length; i += 2)
            {
                dictionary[(string)pairs[i]] = pairs[i + 1];
            }
            return new Result { RawResult = Json.Serialize(dictionary), ResultDictionary = dictionary };
        }

        private static Result Fail(string error) { return new Result { Error = error }; }

        private static void Answer(string call, Action<IResult> callback, Result result)
        {
            Debug.Log("FB." + call + ": " + (result.Error != null ? "error " + result.Error : result.RawResult ?? "texture " + result.Texture.width + "x" + result.Texture.height));
            callback(result);
        }
    }
}

namespace Facebook.Unity.Example
{
    /// <summary>Base of the SDK's example menus: OnGUI draws GetGui and the last result.</summary>
    public abstract class MenuBase : MonoBehaviour
    {
        private string lastResponse;

        protected abstract void GetGui();

        protected bool Button(string label) { return GUILayout.Button(label); }

        protected void HandleResult(IResult result)
        {
            lastResponse = result.Error != null ? "Error Response: " + result.Error : "Success Response: " + result.RawResult;
            Debug.Log(lastResponse);
        }

        private void OnGUI()
        {
            GetGui();
            if (lastResponse != null)
            {
                GUILayout.Label(lastResponse);
            }
        }
    }
}
