using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using DrateLor.Properties;
using Reaper_to_AE;
using Xunit;

namespace DrateLor.Tests
{
    /// <summary>
    /// Statistics and the update check against a listener on this machine that apiUrl points at.
    /// </summary>
    public class WebApiTests : TestBase, IDisposable
    {
        /// <summary>
        /// One listener serves the whole test, and each AnswerNext call takes exactly one request
        /// from it.
        /// </summary>
        private readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// Read only when a request arrives, so a test can change it before each call it wants
        /// answered differently.
        /// </summary>
        private string reply = "OK";

        public WebApiTests()
        {
            // Port 0 lets the OS pick a free loopback port, and the probe is stopped so that the
            // HttpListener can bind that same port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string apiUrl = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/api/";
            probe.Stop();

            listener.Prefixes.Add(apiUrl);
            listener.Start();
            // The code under test reads these settings, so its requests land on this listener;
            // allowPhoneHome must be true or nothing is sent.
            Settings.Default["apiUrl"] = apiUrl;
            Settings.Default["allowPhoneHome"] = true;
        }

        public void Dispose()
        {
            Settings.Default["allowPhoneHome"] = false;
            listener.Close();
        }

        // Answers the next request with the current reply and returns its address.
        private Task<Uri> AnswerNext()
        {
            // GetContext blocks, so it runs on a pool thread; it must be started before the call
            // that sends the request.
            return Task.Run(() =>
            {
                HttpListenerContext context = listener.GetContext();
                byte[] data = Encoding.ASCII.GetBytes(reply);
                context.Response.OutputStream.Write(data, 0, data.Length);
                context.Response.Close();
                return context.Request.Url;
            });
        }

        [Fact]
        public void ConversionSendsItsStatistics()
        {
            Task<Uri> request = AnswerNext();

            // The '#'-separated export data should come back in the query joined by '-', as
            // asserted below.
            Convert("markers.csv", "reaper", "ma2", "1#2#3#4#0#0#0#1#0", Path.Combine("MA2", "markers-macro.xml"));

            // Wait returns false after 20 seconds with no request, which fails the test.
            Assert.True(request.Wait(TimeSpan.FromSeconds(20)));
            NameValueCollection query = HttpUtility.ParseQueryString(request.Result.Query);
            Assert.Equal("/api/statistics.php", request.Result.AbsolutePath);
            Assert.Equal("reaper", query["importmodule"]);
            Assert.Equal("ma2", query["exportmodule"]);
            Assert.Equal("1-2-3-4-0-0-0-1-0", query["exportmoduledata"]);
            Assert.Equal("2", query["cuecount"]);
            Assert.Equal("25", query["targetfps"]);
        }

        [Fact]
        public void UpdateIsOfferedOnlyForAHigherVersion()
        {
            // Reply is a version number, a space, then the notes; 1001 must count as newer and
            // 1000 must not.
            reply = "1001 Notes of the release";
            Task<Uri> answered = AnswerNext();
            Assert.True(CheckForUpdates.updateAvailable());
            Assert.Equal("/api/getLatestVersion.php", answered.Result.AbsolutePath);

            // Each CheckForUpdates call sends its own request, so each needs its own answer.
            AnswerNext();
            Assert.Equal("Notes of the release", CheckForUpdates.getLatestVersionFeatures());

            reply = "1000 Notes of the release";
            AnswerNext();
            Assert.False(CheckForUpdates.updateAvailable());
        }

        [Fact]
        public void AShortReplyOrNoReplyDoesNotBreakTheUpdatePrompt()
        {
            // With no space after the number, the notes come back as an empty string.
            reply = "1001";
            AnswerNext();
            Assert.Equal("", CheckForUpdates.getLatestVersionFeatures());

            // With the web API gone, a version the user once ignored leads to no prompt.
            listener.Stop();
            int ignored = Settings.Default.ignoredVersion;
            // The old value is restored in finally so that later tests see it unchanged.
            Settings.Default.ignoredVersion = 1001;
            try
            {
                // The test passes if this returns without throwing.
                CheckForUpdates.promptUser();
            }
            finally
            {
                Settings.Default.ignoredVersion = ignored;
            }
        }
    }
}
