/*
 * Xunit tests that drive the app end to end through AppSession: each test calls Start, sends text
 * commands such as "tap" or "pick" through Do and checks the returned screen text, and Restart
 * shows what a second start keeps.
 */
using System.Linq;
using JaldeZo.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xunit;

namespace JaldeZo.Tests
{
    public class StartTests
    {
        [Fact]
        public void SystemTokenComesFromTheServer()
        {
            AppSession.Start();
            // Clearing the cached token first makes the assertions below depend on GetAccessToken
            // filling it again, not on an earlier value.
            Settings.systemToken = null;
            CallApi.GetAccessToken();
            Assert.False(string.IsNullOrEmpty(Settings.systemToken?.access_token));
            // The token must also be among the keys of Store.Tokens, which is read while holding a
            // lock on Store.
            lock (AppSession.Store)
                Assert.Contains(Settings.systemToken.access_token, AppSession.Store.Tokens.Keys);
        }

        [Fact]
        public void FirstStartAsksTheLanguageThenTheDashboardShowsServicesAndNews()
        {
            var app = AppSession.Start();
            Assert.Contains("btnEnglish", app.Screen);
            var screen = app.Do("tap btnEnglish");
            Assert.Contains("Home", screen);
            Assert.Contains("Equivalency of Higher Education Certificates", screen);
            // The home page's contact part: the city picked shows its office and is pinned on the map.
            Assert.Contains("txtaddress \"Al Garhoud, Dubai\"", app.Do("pick city_picker 2"));
            var map = Application.Current.MainPage.Descendants().OfType<Map>().First();
            Assert.Equal("Dubai", Assert.Single(map.Pins).Label);
            Assert.Contains("EmSAT winter session", app.Do("tap Media"));

            // Restart keeps what the first run chose, so the language screen must be skipped.
            var again = app.Restart();
            Assert.DoesNotContain("btnEnglish", again.Screen);
            Assert.Contains("Home", again.Screen);
        }

        [Fact]
        public void ArabicIsKeptForTheNextStart()
        {
            var app = AppSession.Start();
            app.Do("tap btnArabic");
            Assert.Contains("الرئيسية", app.Restart().Screen);
        }
    }
}
