/*
 * End-to-end checks of the running site's screens over HTTP: sign-in, the language kept in the
 * session, the store list, and the log entry written when the stores file is missing. Each test
 * takes a fresh cookie-keeping client from the shared SiteFixture, so session state lasts only
 * within one test. Redirects are not followed, so a test can inspect a 302 answer and its Location
 * directly.
 */
using System.IO;
using System.Net;
using Xunit;

namespace NorbeRio.Tests
{
    /// <summary>
    /// Joins the "site" collection, so all these classes share one started site and xUnit runs them
    /// one after another rather than in parallel.
    /// </summary>
    [Collection("site")]
    public class ScreenTests
    {
        private readonly SiteFixture site;

        public ScreenTests(SiteFixture site)
        {
            this.site = site;
        }

        [Fact]
        public void SignInHandsOverToOrderSearch()
        {
            var browser = site.NewBrowser();
            var answer = SiteFixture.Send(browser, "Home/CheckLoginUSer", "UserName", "ana", "Email", "ana@example.com");
            Assert.Equal("true", answer.Content.ReadAsStringAsync().Result);
            // The sign-in answer itself must set the session cookie; the same browser then sends
            // it with the next request.
            Assert.Contains(answer.Headers.GetValues("Set-Cookie"), cookie => cookie.StartsWith("ASP.NET_SessionId="));

            var redirect = browser.GetAsync("Home/LoginUSer").Result;
            Assert.Equal(HttpStatusCode.Found, redirect.StatusCode);
            Assert.Equal("/Home/OrderSearch", redirect.Headers.Location.OriginalString);
            // A new browser has no session cookie, so the root page still shows the login form,
            // which shows the sign-in is held per session.
            Assert.Contains("<form id=\"login\">", site.NewBrowser().GetStringAsync("/").Result);
        }

        [Fact]
        public void ChosenLanguageIsKeptForTheSession()
        {
            var browser = site.NewBrowser();
            Assert.Contains("<legend>Time / Store Search</legend>", browser.GetStringAsync("Home/OrderSearch").Result);

            Assert.Equal(HttpStatusCode.Found, browser.GetAsync("Home/ChangeLanguage?language=es").Result.StatusCode);
            var spanish = browser.GetStringAsync("Home/OrderSearch").Result;
            Assert.Contains("<legend>B&#250;squeda por fecha / tienda</legend>", spanish);
            Assert.Contains("<th>Hora de recogida</th>", spanish);

            // The answer's status is not checked here; the next request shows that an unknown code
            // brings back the English text.
            browser.GetAsync("Home/ChangeLanguage?language=xx").Wait();
            Assert.Contains("<th>Pick Up Time</th>", browser.GetStringAsync("Home/OrderSearch").Result);
        }

        [Fact]
        public void StoresComeFromTheStoresFile()
        {
            var stores = SiteFixture.Post(site.NewBrowser(), "Home/GetStores");
            Assert.Equal("[{\"StoreInformation\":\"1001 - Downtown\"},{\"StoreInformation\":\"1002 - Riverside\"},"
                + "{\"StoreInformation\":\"1003 - Airport Road\"}]", stores);
        }

        [Fact]
        public void MissingStoresFileIsLogged()
        {
            var file = Path.Combine(SiteFixture.Root, "src", "Json", "StoresInformation.json");
            var log = Path.Combine(SiteFixture.Root, "src", "NorbeRio.log");
            // Only text added after this point is examined, so entries from earlier runs cannot
            // satisfy the checks; a missing log counts as length zero.
            var before = File.Exists(log) ? File.ReadAllText(log).Length : 0;
            // The finally block puts the file back even if the assertion fails, so later tests
            // still find the stores.
            File.Move(file, file + ".moved");
            try
            {
                Assert.Equal("", SiteFixture.Post(site.NewBrowser(), "Home/GetStores"));
            }
            finally
            {
                File.Move(file + ".moved", file);
            }

            var entry = File.ReadAllText(log).Substring(before);
            // Logger.Write writes the severity and then the categories in brackets, so an error
            // logged under General shows as this text.
            Assert.Contains("Error [General]", entry);
            Assert.Contains("StoresInformation.json", entry);
        }
    }
}
