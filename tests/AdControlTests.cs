/*
 * Tests how the game handles its remote ad config by sending HttpClient through a loopback HTTP
 * proxy that the test runs itself. StartWithServer points HttpClient.DefaultProxy at a TcpListener
 * on a free port and answers each request from a function the caller passes in. It then steps the
 * player frame by frame until an expected line shows up in the log, and afterwards puts the old
 * proxy back and stops the listener. One test serves the config plus an encoded second answer and
 * checks AdControl, PlayerPrefs and AdManager. The other answers 404 everywhere and checks that
 * the defaults and the scene stay as they were.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>The remote ad config, fetched through a proxy of the test's own on this machine.</summary>
public class AdControlTests : World
{
    private const string Config = @"{""com.love.kidspiano35"": ""1"", ""mode.com.love.kidspiano35"": ""night"",
        ""child.com.love.kidspiano35"": ""1"", ""csj.com.love.kidspiano"": ""a,b"", ""config.com.love.kidspiano35"": ""1,1,1,0"",
        ""admob.com.love.kidspiano35"": ""1,3,1"", ""banner.com.love.kidspiano35"": ""0,2"", ""com.love.kidspiano"": ""http://config.example/other""}";

    /// <summary>Starts the game with http_proxy at a server that answers each path with its body,
    /// or 404, and waits until the game logs the given line.</summary>
    private string StartWithServer(Func<string, string> answer, string awaited)
    {
        var server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        IWebProxy proxy = HttpClient.DefaultProxy;
        // Port 0 lets the OS pick a free port, and LocalEndpoint reports the port it chose. Each
        // new HttpClient takes DefaultProxy, so every game request reaches this listener.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
        Task.Run(() =>
        {
            while (true)
            {
                using (TcpClient client = server.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    var reader = new StreamReader(stream);
                    string body = answer(reader.ReadLine().Split(' ')[1]);
                    // The header lines are read and skipped up to the blank line that ends them,
                    // before the response is written.
                    while (reader.ReadLine() != "")
                    {
                    }
                    // Connection: close together with disposing the client ends each exchange, so
                    // the next request opens a fresh connection and Accept gets it.
                    stream.Write(Encoding.UTF8.GetBytes((body == null ? "HTTP/1.1 404 Not Found\r\nContent-Length: 0" : "HTTP/1.1 200 OK\r\nContent-Length: "
                        + Encoding.UTF8.GetByteCount(body)) + "\r\nConnection: close\r\n\r\n" + body));
                }
            }
        });
        try
        {
            Player.Start();
            string log = "";
            // At most 1000 frames with a 5 ms sleep between them, so roughly five seconds or more,
            // for the awaited text to appear in the accumulated log.
            for (int i = 0; i < 1000 && !log.Contains(awaited); i++)
            {
                Engine.Frame();
                Thread.Sleep(5);
                log += Printed();
            }
            return log;
        }
        finally
        {
            // The previous DefaultProxy is restored even when the wait throws, so no other test
            // sends its requests to this listener.
            HttpClient.DefaultProxy = proxy;
            server.Stop();
        }
    }

    [Fact]
    public void ConfigAndItsEncodedSecondAnswerSetTheAdSettings()
    {
        var encoded = new StringBuilder();
        foreach (char c in @"{""param7"": ""other-banner"", ""param9"": ""0.25""}")
        {
            // c + 27 is an int, so each character turns into its code plus 27 written in decimal
            // and then a '%'; for example '{' (123) becomes "150%".
            encoded.Append(c + 27).Append('%');
        }
        // The config's own "com.love.kidspiano" key names the URL of the second answer, and every
        // other path gets 404.
        StartWithServer(url => url == "http://config.example/app/ios_url.json" ? Config : url == "http://config.example/other" ? encoded.ToString() : null,
            "param9");
        AdControl config = AdControl.instance;
        Assert.Equal((true, true, "night"), (config.isCommentOpen, config.isChildMode, config.onlineParam));
        Assert.Equal(new[] { "1", "1", "0", "0" }, config.ad_config);
        Assert.Equal((true, 3, true), (config.admob_first, config.admob_time, config.fallback));
        Assert.Equal(1, PlayerPrefs.GetInt("admob_time"));
        Assert.Equal(0, PlayerPrefs.GetInt("admob_banner_time"));
        Assert.Equal(("other-banner", 0.25f), (config.otherBannerId, config.otherBannerRate));
        Assert.True(AdManager.instance.isCommentOpen());
    }

    [Fact]
    public void AFailedRequestIsLoggedAndTheDefaultsStay()
    {
        // Every path gets 404, so the config request fails and the test waits until the status
        // line appears in the log.
        string log = StartWithServer(url => null, "404");
        Assert.Contains("HTTP/1.1 404 Not Found", log);
        Assert.False(AdManager.instance.isCommentOpen());
        Assert.Equal(new[] { "0", "0", "0", "0" }, AdControl.instance.ad_config);
        // After the wait, the game is expected to have moved on to the Main scene even though the
        // config request failed.
        Player.Wait(3.5f);
        Assert.Equal("Main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
