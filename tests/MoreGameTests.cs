/*
 * Tests MTMoreGame's fetch of a game list and its gif files against a local HTTP server. Server
 * takes a free loopback port and answers each request on a background thread through Respond. It
 * records each path with the game time, so tests can check request order and retry delays. Entry
 * and Manifest build the manifest JSON, and Gif makes a distinct body for each file name. Dir is
 * the folder under the data path where gifs are saved, and RunUntil runs frames until the files
 * appear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

public class MoreGameTests : GameTest
{
    /// <summary>A local HTTP server: Respond answers a path (null gives 500); each request's path is kept with the game time.</summary>
    sealed class Server : IDisposable
    {
        readonly HttpListener mListener = new HttpListener();
        readonly List<(string path, float time)> mRequests = new List<(string, float)>();
        public readonly string Url;
        public Func<string, byte[]> Respond;

        public Server()
        {
            // Port 0 makes the OS pick a free port; the probe is stopped so HttpListener can bind
            // that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            mListener.Prefixes.Add(Url);
            mListener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context;
                    // GetContext throws once Dispose closes the listener, which ends the thread.
                    try { context = mListener.GetContext(); } catch { return; }
                    string path = context.Request.Url.AbsolutePath;
                    // Time.time at arrival gives the game time used for the retry checks.
                    lock (mRequests) mRequests.Add((path, Time.time));
                    byte[] body = Respond(path);
                    // A null body from Respond becomes a 500 with no content.
                    context.Response.StatusCode = body == null ? 500 : 200;
                    if (body != null) context.Response.OutputStream.Write(body);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
        }

        public (string path, float time)[] Requests { get { lock (mRequests) return mRequests.ToArray(); } }
        public string[] Paths => Requests.Select(r => r.path).ToArray();
        public void Dispose() => mListener.Close();
    }

    /// <summary>
    /// extra is inserted after the name, for a field such as a language-specific name.
    /// </summary>
    static string Entry(string id, bool open, string gif, string hash, string extra = "") =>
        $"\"{id}\": {{\"open\": {(open ? "true" : "false")}, \"name\": \"Name {id}\",{extra} \"title\": \"T\", \"play\": \"P\", \"gif\": \"{gif}\", \"gif-hash\": \"{hash}\", \"url\": \"https://{id}\"}}";

    static byte[] Manifest(params string[] entries) => Encoding.UTF8.GetBytes("{" + string.Join(",", entries) + "}");

    /// <summary>
    /// The GIF89a header plus the file's base name makes each file's content distinct.
    /// </summary>
    static byte[] Gif(string path) => Encoding.ASCII.GetBytes("GIF89a " + Path.GetFileNameWithoutExtension(path));

    static string Dir => Application.persistentDataPath + "/MTMoreGame/";

    [Fact]
    public void FetchDownloadsTheGifsOfTheOtherOpenGamesWithTextsInTheSystemLanguage()
    {
        CultureInfo.CurrentCulture = new CultureInfo("zh-CN");
        using Server server = new Server();
        byte[] manifest = Manifest(Entry("own", true, "own.gif", "0"), Entry("closed", false, "closed.gif", "0"),
            Entry("a", true, "a.gif", "0", " \"name-chinese\": \"名字\","), Entry("b", true, server.Url + "cdn/b.gif", "0"));
        server.Respond = path => path == "/mg/manifest.json" ? manifest : Gif(path);
        MTMoreGame moreGame = MTMoreGame.Instance;
        // Nothing has been fetched yet, so there is nothing to show.
        Assert.False(moreGame.CanShow());

        moreGame.Fetch("own", server.Url + "mg");
        moreGame.Fetch("own", server.Url + "mg"); // already fetching: nothing more
        RunUntil(() => File.Exists(Dir + "a.gif"), 10);
        // CanShow is already true once a.gif is saved, before b.gif arrives.
        Assert.True(moreGame.CanShow());
        RunUntil(() => File.Exists(Dir + "b.gif"), 10);

        // The own game and the closed one are skipped; a relative gif is under host/id/, an absolute one as given.
        Assert.Equal(new[] { "/mg/manifest.json", "/mg/a/a.gif", "/cdn/b.gif" }, server.Paths);
        Assert.Equal(Gif("a"), File.ReadAllBytes(Dir + "a.gif"));
        Assert.Equal(Gif("b"), File.ReadAllBytes(Dir + "b.gif"));

        // The name in the system language when the manifest has one, else the plain name (private: no view here).
        IList games = (IList)typeof(MTMoreGame).GetField("mMoreGameList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(moreGame);
        Assert.Equal(new[] { "名字", "Name b" }, games.Cast<object>().Select(g => g.GetType().GetField("Name").GetValue(g)));
    }

    [Fact]
    public void AFailedRequestIsRetriedAfterEightSecondsThenSixteen()
    {
        using Server server = new Server();
        byte[] manifest = Manifest(Entry("a", true, "a.gif", "0"));
        // Each path fails on its first request and succeeds after that, so both the manifest and
        // the gif need one retry.
        server.Respond = path => server.Paths.Count(p => p == path) == 1 ? null : path == "/manifest.json" ? manifest : Gif(path);
        MTMoreGame moreGame = MTMoreGame.Instance;
        moreGame.Fetch("own", server.Url);

        RunUntil(() => server.Requests.Length == 3, 15);
        // The first retry comes about 8 s after the failure; the range allows for frame steps and
        // thread delay.
        Assert.InRange(server.Requests[1].time - server.Requests[0].time, 8f, 12f);
        // The gif has failed once and is not saved, so nothing shows yet.
        Assert.False(moreGame.CanShow());

        RunUntil(() => File.Exists(Dir + "a.gif"), 25);
        // The gif's retry comes about 16 s after its failure.
        Assert.InRange(server.Requests[3].time - server.Requests[2].time, 16f, 20f);
        Assert.Equal(new[] { "/manifest.json", "/manifest.json", "/a/a.gif", "/a/a.gif" }, server.Paths);
        Assert.True(moreGame.CanShow());
    }

    [Fact]
    public void AGifOnDiskWithTheManifestMd5IsNotDownloadedAgain()
    {
        using Server server = new Server();
        Directory.CreateDirectory(Dir);
        File.WriteAllBytes(Dir + "a.gif", Gif("a"));
        File.WriteAllBytes(Dir + "b.gif", Gif("old"));
        // a.gif on disk matches its manifest hash; b.gif holds old content, so its hash differs.
        byte[] manifest = Manifest(Entry("a", true, "a.gif", Convert.ToHexStringLower(MD5.HashData(Gif("a")))),
            Entry("b", true, "b.gif", Convert.ToHexStringLower(MD5.HashData(Gif("b")))));
        server.Respond = path => path == "/manifest.json" ? manifest : Gif(path);
        MTMoreGame.Instance.Fetch("own", server.Url);

        RunUntil(() => File.ReadAllBytes(Dir + "b.gif").SequenceEqual(Gif("b")), 10);
        // Only b.gif is requested again after the manifest.
        Assert.Equal(new[] { "/manifest.json", "/b/b.gif" }, server.Paths);
        // a.gif is left as it was.
        Assert.Equal(Gif("a"), File.ReadAllBytes(Dir + "a.gif"));
    }
}
