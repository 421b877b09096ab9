// Stand-in for the Unity engine: web requests made for real over http and file://, and a plain
// local sign-in in place of the platform's social services.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? null : System.Text.Encoding.UTF8.GetString(data);
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly string url;
        readonly string method;
        readonly byte[] upload;
        Task<(long code, byte[] body)> request;

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isDone => request != null && request.IsCompleted && Finish();

        UnityWebRequest(string url, string method, byte[] upload)
        {
            this.url = url;
            this.method = method;
            this.upload = upload;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET", null);
        public static UnityWebRequest Put(string uri, byte[] bodyData) => new UnityWebRequest(uri, "PUT", bodyData);

        public AsyncOperation Send()
        {
            request = Fetch(url, method, upload);
            return new Operation(this);
        }

        bool Finish()
        {
            if (request.IsFaulted)
            {
                isNetworkError = true;
                error = request.Exception.GetBaseException().Message;
            }
            else
                (responseCode, downloadHandler.data) = request.Result;
            return true;
        }

        internal static async Task<(long, byte[])> Fetch(string url, string method, byte[] upload)
        {
            var uri = new Uri(url);
            if (uri.IsFile)
                return (200, await File.ReadAllBytesAsync(uri.LocalPath));
            var message = new HttpRequestMessage(new HttpMethod(method), uri);
            if (upload != null)
                message.Content = new ByteArrayContent(upload);
            using HttpResponseMessage response = await client.SendAsync(message);
            return ((long)response.StatusCode, await response.Content.ReadAsByteArrayAsync());
        }

        /// <summary>
        /// Dispose does nothing in this stub, whereas Unity's releases the request's native
        /// resources.
        /// </summary>
        public void Dispose() { }

        class Operation : AsyncOperation
        {
            readonly UnityWebRequest owner;
            public Operation(UnityWebRequest owner) { this.owner = owner; }
            public override bool isDone => owner.isDone;
            /// <summary>
            /// progress is only ever 0 or 1 here, while Unity reports fractional values as a
            /// request proceeds.
            /// </summary>
            public override float progress => isDone ? 1 : 0;
        }
    }
}

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        readonly Task<(long code, byte[] body)> request;

        public WWW(string url) { request = Networking.UnityWebRequest.Fetch(url, "GET", null); }

        public bool isDone => request.IsCompleted;
        /// <summary>
        /// Like the request's operation, this progress jumps straight from 0 to 1, unlike Unity's.
        /// </summary>
        public float progress => isDone ? 1 : 0;
        public byte[] bytes => request.IsCompletedSuccessfully ? request.Result.body : new byte[0];
        public string error => request.IsFaulted ? request.Exception.GetBaseException().Message : null;

        public void Dispose() { }
    }

    /// <summary>A plain local sign-in: the local player is signed in, and scores are kept here.</summary>
    public static class Social
    {
        static readonly List<IScore> scores = new List<IScore>();

        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            scores.Add(new Score { leaderboardID = board, value = score });
            callback?.Invoke(true);
        }

        public static void LoadScores(string leaderboardID, Action<IScore[]> callback) =>
            callback(scores.FindAll(s => s.leaderboardID == leaderboardID).ToArray());

        class LocalUser : ILocalUser
        {
            public bool authenticated => true;
            public string userName => Environment.UserName;
            public string id => "local";
            public Texture2D image => null;
            public void Authenticate(Action<bool> callback) => callback(true);
        }

        class Score : IScore
        {
            public string leaderboardID { get; set; }
            public long value { get; set; }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        string id { get; }
        Texture2D image { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        string leaderboardID { get; }
        long value { get; }
    }
}
