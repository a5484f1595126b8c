// Stand-in for the Facebook SDK for Unity's FB class (plain; no network): sign-in as one local user,
// a small Graph API kept in memory for the run (GET /me, GET /{id}/picture, POST /me/scores,
// GET /app/scores) and app invites. Each call prints one line for what would go over the network
// and answers its callback at once.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        private const string LocalUserName = "Local Player";
        private const int PictureSize = 128;

        /// <summary>
        /// The posted scores as /app/scores lists them, one entry a user id.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, object>> scores = new Dictionary<string, Dictionary<string, object>>();
        private static int requestCount;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        static FB()
        {
            Host.Resetting += () =>
            {
                IsInitialized = false;
                AccessToken.CurrentAccessToken = null;
                scores.Clear();
                requestCount = 0;
            };
        }

        /// <summary>
        /// Takes no app id and completes at once; the SDK's Init finishes asynchronously after its
        /// setup.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null)
        {
            Debug.Log("Facebook: init");
            IsInitialized = true;
            if (onInitComplete != null)
                onInitComplete();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn("read", permissions, callback);
        }

        /// <summary>
        /// The publish permissions are added to those already granted.
        /// </summary>
        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn("publish", permissions, callback);
        }

        public static void LogOut()
        {
            Debug.Log("Facebook: log out");
            AccessToken.CurrentAccessToken = null;
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            Debug.Log("Facebook: " + method + " " + query + (formData == null ? string.Empty : " " + string.Join("&", formData.Select(p => p.Key + "=" + p.Value))));
            Result result = Graph(query, method, formData);
            if (callback != null)
                callback(result);
        }

        /// <summary>
        /// An invite; with no recipients given, the person would pick friends in the dialog.
        /// </summary>
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
            int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            // No dialog opens, so the request succeeds even without recipients and the result's
            // "to" list is empty.
            Debug.Log("Facebook: app request \"" + title + "\": " + message + (to == null ? string.Empty : " to " + string.Join(", ", to)));
            Result result;
            if (!IsLoggedIn)
                result = Result.Failed("No user is logged in");
            else
            {
                requestCount++;
                string requestId = requestCount.ToString(CultureInfo.InvariantCulture);
                result = Result.Of(new Dictionary<string, object> { { "request", requestId }, { "to", (to ?? new string[0]).Cast<object>().ToList() } });
                result.RequestID = requestId;
            }
            if (callback != null)
                callback(result);
        }

        /// <summary>
        /// No login dialog appears and Cancelled is never set, so every login after Init succeeds,
        /// whereas the SDK lets the person cancel or decline permissions.
        /// </summary>
        private static void LogIn(string kind, IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            string userId = LocalUserId();
            var granted = new List<string>();
            if (IsLoggedIn)
                granted.AddRange(AccessToken.CurrentAccessToken.Permissions);
            foreach (string permission in permissions ?? new string[0])
                if (!granted.Contains(permission))
                    granted.Add(permission);

            Debug.Log("Facebook: log in " + LocalUserName + " (" + userId + ") with " + kind + " permissions " + string.Join(", ", permissions ?? new string[0]));
            Result result;
            if (!IsInitialized)
                result = Result.Failed("FB.Init has not been called");
            else
            {
                // One token for the local user, so the backend finds the same account at each login.
                var token = new AccessToken("local-token-" + userId, userId, granted.ToArray());
                AccessToken.CurrentAccessToken = token;
                result = Result.Of(new Dictionary<string, object> {
                    { "user_id", userId }, { "access_token", token.TokenString }, { "granted_permissions", granted.Cast<object>().ToList() } });
                result.AccessToken = token;
            }
            if (callback != null)
                callback(result);
        }

        private static Result Graph(string query, HttpMethod method, IDictionary<string, string> formData)
        {
            if (!IsLoggedIn)
                return Result.Failed("No user is logged in");

            AccessToken token = AccessToken.CurrentAccessToken;
            // The query string is dropped, so fields and limits such as user.limit(30) don't
            // change the answer, unlike the Graph API.
            string path = query.Split('?')[0].Trim('/');
            string[] parts = path.Split('/');
            if (parts[0] == "me")
                parts[0] = token.UserId;

            if (method == HttpMethod.GET && parts.Length == 1 && parts[0] == token.UserId)
                return Result.Of(UserEntry(token.UserId));

            if (method == HttpMethod.GET && parts.Length == 2 && parts[1] == "picture" && (parts[0] == token.UserId || scores.ContainsKey(parts[0])))
            {
                Result picture = Result.Of(new Dictionary<string, object> { { "width", (long)PictureSize }, { "height", (long)PictureSize } });
                // The picture is a new blank texture, not the person's profile image.
                picture.Texture = new Texture2D(PictureSize, PictureSize);
                return picture;
            }

            if (method == HttpMethod.POST && parts.Length == 2 && parts[0] == token.UserId && parts[1] == "scores")
            {
                long score;
                if (!token.Permissions.Contains("publish_actions"))
                    return Result.Failed("(#200) Requires extended permission: publish_actions");
                if (formData == null || !formData.ContainsKey("score") || !long.TryParse(formData["score"], NumberStyles.Integer, CultureInfo.InvariantCulture, out score))
                    return Result.Failed("(#100) score must be a number");
                scores[token.UserId] = new Dictionary<string, object> { { "score", score }, { "user", UserEntry(token.UserId) } };
                return Result.Of(new Dictionary<string, object> { { "success", true } });
            }

            if (method == HttpMethod.GET && path == "app/scores")
            {
                List<object> data = scores.Values.OrderByDescending(entry => (long)entry["score"]).Cast<object>().ToList();
                return Result.Of(new Dictionary<string, object> { { "data", data } });
            }

            return Result.Failed("(#803) Unsupported " + method + " request: /" + path);
        }

        private static Dictionary<string, object> UserEntry(string userId)
        {
            return new Dictionary<string, object> { { "id", userId }, { "name", LocalUserName } };
        }

        /// <summary>
        /// A numeric id that stays the same on this device (FNV-1a of the device identifier).
        /// </summary>
        private static string LocalUserId()
        {
            ulong hash = 14695981039346656037UL;
            foreach (char c in SystemInfo.deviceUniqueIdentifier)
            {
                hash ^= c;
                hash *= 1099511628211UL;
            }
            return (100000000000000UL + hash % 900000000000000UL).ToString(CultureInfo.InvariantCulture);
        }
    }
}
