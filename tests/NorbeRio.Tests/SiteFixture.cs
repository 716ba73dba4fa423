/*
 * Gives the tests one running site. The constructor launches start.sh and polls the root page
 * until it answers, and Dispose sends TERM to that script's process. NewBrowser hands out clients
 * that keep cookies and do not follow redirects. Send and Post encode alternating name and value
 * strings as a form post and block until the answer arrives. SiteCollection binds the fixture to
 * the "site" collection, so xUnit creates it once for every class in that collection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using Xunit;

namespace NorbeRio.Tests
{
    /// <summary>
    /// Starts the site with the README's start script (Cosmos DB stand-in, fastcgi-mono-server4, nginx) and stops it afterwards.
    /// </summary>
    public class SiteFixture : IDisposable
    {
        /// <summary>
        /// Five levels up from the test output folder is taken as the repository root, where
        /// start.sh, src/Json and the log file are looked for.
        /// </summary>
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));
        private readonly Process site;

        public SiteFixture()
        {
            // With UseShellExecute off, bash is started directly, so site holds that bash
            // process's id for Dispose to signal.
            site = Process.Start(new ProcessStartInfo("bash", Path.Combine(Root, "start.sh")) { UseShellExecute = false });
            // Up to 120 tries, half a second apart, give the site about a minute to answer with a
            // success status. A refused connection surfaces from Result as an AggregateException
            // and only means the site is not up yet.
            for (int i = 0; i < 120; i++)
            {
                try
                {
                    using (var client = new HttpClient())
                        if (client.GetAsync("http://127.0.0.1:8080/").Result.IsSuccessStatusCode) return;
                }
                catch (AggregateException) { }
                Thread.Sleep(500);
            }
            // The script is stopped before throwing, since a constructor that throws leaves no
            // fixture for xUnit to dispose.
            Dispose();
            throw new TimeoutException("The site did not start.");
        }

        public HttpClient NewBrowser()
        {
            var handler = new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() };
            return new HttpClient(handler) { BaseAddress = new Uri("http://127.0.0.1:8080/") };
        }

        /// <summary>Posts the form's name/value pairs as a browser's form does.</summary>
        public static HttpResponseMessage Send(HttpClient client, string path, params string[] form)
        {
            var fields = new List<KeyValuePair<string, string>>();
            // The form must hold an even count; with an odd count, form[i + 1] goes past the end.
            for (int i = 0; i < form.Length; i += 2) fields.Add(new KeyValuePair<string, string>(form[i], form[i + 1]));
            return client.PostAsync(path, new FormUrlEncodedContent(fields)).Result;
        }

        public static string Post(HttpClient client, string path, params string[] form)
        {
            return Send(client, path, form).Content.ReadAsStringAsync().Result;
        }

        public void Dispose()
        {
            // The TERM signal goes to the bash process started above, and it is then given up to
            // 20 seconds to exit.
            Process.Start("kill", "-TERM " + site.Id).WaitForExit();
            site.WaitForExit(20000);
        }
    }

    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<SiteFixture> { }
}
