// Stand-ins for services that are not rebuilt here: Social (sign-in, achievements and leaderboards: the
// local user signs in, reports are recorded and answered with success unless a test sets the answer),
// RemoteSettings (the remote server: values a test has set, else the defaults passed in) and WWW (a real
// HTTP GET through System.Net.Http).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }

            /// <summary>
            /// The callback runs before Authenticate returns, with whatever AuthenticateAnswer
            /// holds, whereas a real social platform answers later.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                authenticated = AuthenticateAnswer;
                callback(authenticated);
            }
        }

        static LocalUser sLocalUser = new LocalUser();

        /// <summary>What was reported, in order: ("progress" or "score", id, value).</summary>
        public static readonly List<(string kind, string id, double value)> Reports = new List<(string, string, double)>();
        public static int LeaderboardUIShown { get; private set; }
        public static int AchievementsUIShown { get; private set; }

        /// <summary>Tests may set these answers.</summary>
        public static bool AuthenticateAnswer { get; set; } = true;
        public static bool ReportAnswer { get; set; } = true;

        public static ILocalUser localUser => sLocalUser;

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Reports.Add(("progress", achievementID, progress));
            callback?.Invoke(ReportAnswer);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Reports.Add(("score", board, score));
            callback?.Invoke(ReportAnswer);
        }

        public static void ShowLeaderboardUI() => LeaderboardUIShown++;

        public static void ShowAchievementsUI() => AchievementsUIShown++;

        internal static void Reset()
        {
            sLocalUser = new LocalUser();
            Reports.Clear();
            LeaderboardUIShown = 0;
            AchievementsUIShown = 0;
            AuthenticateAnswer = true;
            ReportAnswer = true;
        }
    }

    public static class RemoteSettings
    {
        static readonly Dictionary<string, object> sValues = new Dictionary<string, object>();

        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;

        /// <summary>Tests set the values the remote server would answer.</summary>
        public static void SetValue(string key, object value) => sValues[key] = value;

        public static void ForceUpdate() => Updated?.Invoke();

        public static int GetInt(string key, int defaultValue = 0) => sValues.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        public static bool GetBool(string key, bool defaultValue = false) => sValues.TryGetValue(key, out object v) && v is bool b ? b : defaultValue;

        internal static void Reset()
        {
            sValues.Clear();
            Updated = null;
        }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient sClient = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task mTask;
        byte[] mBytes;

        public WWW(string url)
        {
            this.url = url;
            mTask = Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage response = await sClient.GetAsync(url))
                    {
                        mBytes = await response.Content.ReadAsByteArrayAsync();
                        if (!response.IsSuccessStatusCode)
                        {
                            error = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
            });
        }

        public string url { get; }
        public bool isDone => mTask.IsCompleted;
        public string error { get; private set; }
        public byte[] bytes => mBytes ?? new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(bytes);

        public void Dispose()
        {
        }
    }
}
