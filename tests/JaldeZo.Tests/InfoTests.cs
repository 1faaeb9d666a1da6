/*
 * Checks the catalogue, service cards, ratings, favourites, search and the information pages. Each
 * test drives an AppSession with command strings and asserts on the screen text that Do returns.
 * Some tests start signed out with AppSession.Start, while others use SignedIn. Stored effects
 * such as ratings, favourites and sent messages are read from AppSession.Store under its lock.
 * Opened captures what the app prints to the console while commands run, where open requests
 * appear as "open:" lines. The last test inspects the Xamarin.Forms modal stack directly.
 */
using System;
using System.IO;
using System.Linq;
using JaldeZo.Server;
using Xamarin.Forms;
using Xunit;

namespace JaldeZo.Tests
{
    // The service catalogue and card, search, favourites, FAQ and the information pages (news, about us, contact, help...).
    public class InfoTests
    {
        /// <summary>
        /// Runs the same login sequence as the equivalency tests but without btn_allservice, so
        /// callers start wherever login leaves them.
        /// </summary>
        static AppSession SignedIn()
        {
            var app = AppSession.Start();
            app.Do("tap btnEnglish", "tap lblLogin", "type entryEmail demo@edu.example", "type entryPassword Demo@1234", "tap btn_login");
            return app;
        }

        // What the phone's launcher was asked to open while the commands ran.
        static string Opened(AppSession app, params string[] commands)
        {
            // Console.Out is swapped for a StringWriter so that everything printed during the
            // commands can be returned.
            var printed = new StringWriter();
            var console = Console.Out;
            Console.SetOut(printed);
            try
            {
                app.Do(commands);
            }
            finally
            {
                // The finally block restores the previous writer even when a command throws, so
                // later output does not keep going into this writer.
                Console.SetOut(console);
            }
            // Only the printed text is returned; callers read app.Screen for the page shown
            // afterwards.
            return printed.ToString();
        }

        [Fact]
        public void CatalogueFiltersByLevelAndKeywordAndEachCardShowsItsOwnTexts()
        {
            var app = AppSession.Start();
            app.Do("tap btnEnglish", "tap btn_allservice");
            // GroupList 4 narrows the catalogue to one level with five services, including EmSAT
            // Exam Retake.
            var screen = app.Do("tap GroupList 4");
            Assert.Contains("VerticalServiceLayout: 5 items", screen);
            Assert.Contains("EmSAT Exam Retake", screen);
            app.Do("tap GroupList 1", "tap search_lbl", "type enSearch retake");
            // With GroupList 1 selected, searching "retake" finds no service. After tap 16 in the
            // search panel, the same keyword finds exactly one.
            Assert.Contains("VerticalServiceLayout: 0 items", app.Do("tap 21"));
            app.Do("tap search_lbl", "tap 16", "type enSearch retake");
            screen = app.Do("tap 21");
            Assert.Contains("VerticalServiceLayout: 1 items", screen);
            Assert.DoesNotContain("EmSAT Exam Registration", screen);
            // Each card's about row shows that service's own description, as the next card's
            // different text confirms.
            Assert.Contains("web webView: \"Book a retake of an EmSAT subject.\"", app.Do("tap GroupList 1", "pick VerticalServiceLayout EmSAT Exam Retake", "tap row_about"));
            Assert.Contains("Register for an Emirates Standardized Test (EmSAT) session.",
                app.Do("back", "back", "pick VerticalServiceLayout EmSAT Exam Registration", "tap row_about"));
            // Starting a service while signed out leads to the login page.
            Assert.Contains("== Login ==", app.Do("back", "tap btn_startservice"));
            app.Do("back", "back", "pick VerticalServiceLayout Home-Track Student Registration");
            Assert.Contains("go to the ELLATEC website", app.Do("tap btn_startservice"));
            // Confirming the external-service message prints an open request for the service
            // card's web page, and the app stays on ServiceCard.
            Assert.Contains("open: https://www.ministry-portal.example/en/eservices/servicecard/7508", Opened(app, "tap btnConfirm"));
            Assert.Contains("== ServiceCard ==", app.Screen);
        }

        [Fact]
        public void RateAServiceThenStarItForTheHomeStripAndRemoveIt()
        {
            var app = SignedIn();
            app.Do("tap btnFavoriteServices", "tap btn_allservice", "tap VerticalServiceLayout 4");
            // Sending with no star selected keeps 0 / 5 and stores no rating for service 99003.
            Assert.Contains("lblRatting \"0 / 5\"", app.Do("tap btnSendRating"));
            lock (AppSession.Store)
                Assert.DoesNotContain(AppSession.Store.Ratings, r => r.ServiceId == 99003);
            Assert.Contains("lblRatting \"4 / 5\"", app.Do("tap star4", "tap btnSendRating"));
            Assert.Contains("chkFavorite [x]", app.Do("tap btnFavorite"));
            lock (AppSession.Store)
                Assert.Contains(AppSession.Store.Favorites, f => f.Owner.Email == "demo@edu.example" && f.Name == "My Grade 12 EmSAT Certificate");
            // Two backs return to the home strip, where the new favourite appears as entry 1.
            var screen = app.Do("back", "back");
            Assert.Contains("1: \"My Grade 12 EmSAT Certificate\"", screen);
            Assert.Contains("chkFavorite [ ]", app.Do("tap CVFavoriteServices 1", "tap btnFavorite"));
            Assert.DoesNotContain("My Grade 12 EmSAT Certificate", app.Do("back"));
            lock (AppSession.Store)
                Assert.DoesNotContain(AppSession.Store.Favorites, f => f.Name == "My Grade 12 EmSAT Certificate");
            // Adds a rating of 1 to card 5 and a rating of 2 to card 4.
            app.Do("tap btn_allservice", "tap VerticalServiceLayout 5", "tap star1", "tap btnSendRating", "back", "tap VerticalServiceLayout 4", "tap star2", "tap btnSendRating", "back");
            // Card 4 now shows 3 / 5, the average of its two ratings, 4 and 2.
            Assert.Contains("lblRatting \"3 / 5\"", app.Do("tap VerticalServiceLayout 4"));
            // The ratings come back after Restart, so they are read from the store rather than the
            // session.
            app = app.Restart();
            Assert.Contains("lblRatting \"3 / 5\"", app.Do("tap btn_allservice", "tap VerticalServiceLayout 4"));
            Assert.Contains("lblRatting \"1 / 5\"", app.Do("back", "tap VerticalServiceLayout 5"));
        }

        [Fact]
        public void TheCardShowsItsNumberOfUsersToASignedInUser()
        {
            var app = SignedIn();
            app.Do("tap btn_allservice");
            // The special-needs and academic-record counters share their paths with those services' {id} routes.
            foreach (var card in new[] { "Student Graduation Attestation", "Registration of Students with Special Needs", "Student Academic Record" })
            {
                // Each card's user counter is shown as digits in the web view.
                Assert.Matches(@"webView: ""\d+""", app.Do("pick VerticalServiceLayout " + card, "tap row_numberOfUsers"));
                app.Do("back", "back");
            }
        }

        [Fact]
        public void FavouritesPageAddsAndRemovesServices()
        {
            var app = SignedIn();
            app.Do("tap btnFavoriteServices", "tap CVFavoriteServices 1");
            // Tapping grid items 6 and 7 adds two services, and tapping a ServiceList entry
            // removes one.
            Assert.Contains("ServiceList: 2 items", app.Do("tap GridServiceLayout 6", "tap GridServiceLayout 7"));
            Assert.Contains("ServiceList: 1 items", app.Do("tap ServiceList 1"));
            // Assert.Single fails unless exactly one stored favourite remains for the demo user.
            lock (AppSession.Store)
                Assert.Single(AppSession.Store.Favorites, f => f.Owner.Email == "demo@edu.example");
            Assert.Contains("Submit a Suggestion", app.Do("back"));
            // The second strip entry leads back to the page, where the remaining favourite is
            // removed the same way.
            app.Do("tap CVFavoriteServices 2", "tap ServiceList 1", "back");
        }

        [Fact]
        public void SearchMatchesNameDepartmentOrGroupAndOpensTheCard()
        {
            var app = AppSession.Start();
            app.Do("tap btnEnglish", "tap searchBar");
            var screen = app.Do("type enSearch licen");
            // "licen" matches two services by part of a word.
            Assert.Contains("2 results", screen);
            Assert.Contains("Renewal of a Higher Education Institution Licence", screen);
            Assert.Contains("No data available.", app.Do("type enSearch zzqq"));
            // An empty query followed by tap 5 lists five results, and entry 3 opens the EmSAT
            // Exam Retake card.
            Assert.Contains("5 results", app.Do("type enSearch", "tap 5"));
            Assert.Contains("label title \"EmSAT Exam Retake\"", app.Do("tap serviceList 3"));
        }

        [Fact]
        public void ServiceInquiryFindsServicesByWordOrTagAndOpensTheirCard()
        {
            var app = AppSession.Start();
            Assert.Contains("label \"Examinations Services\"", app.Do("tap btnEnglish", "tap btn_notification", "tap btn_search"));
            var screen = app.Do("type enSearch attestation");
            Assert.Contains("Attestation of Higher Education Certificates", screen);
            // Results are filtered by the query, so no EmSAT service appears for "attestation".
            Assert.DoesNotContain("EmSAT", screen);
            Assert.Contains("lblResults \"0 results\"", app.Do("type enSearch xyzzy"));
            // An empty query followed by tap 8 lists five results.
            Assert.Contains("lblResults \"5 results\"", app.Do("type enSearch", "tap 8"));
            Assert.Contains("label title \"EmSAT Exam Retake\"", app.Do("tap serviceList 2"));
        }

        [Fact]
        public void FaqGroupsOpenTheirQuestionsAndSearchTheAnswers()
        {
            var app = AppSession.Start();
            // tap 6 on the Help page leads to the FAQ, and tap 4 opens a group that lists both
            // questions.
            app.Do("tap btnEnglish", "tap Help", "tap 6");
            var screen = app.Do("tap 4");
            Assert.Contains("How long does an equivalency take?", screen);
            Assert.Contains("Can I attest a certificate issued abroad?", screen);
            // The search matches answer text: "20 working" keeps the equivalency question and
            // drops the attestation one.
            screen = app.Do("type enSearch 20 working");
            Assert.Contains("How long does an equivalency take?", screen);
            Assert.DoesNotContain("Can I attest", screen);
            Assert.Contains("No data available.", app.Do("type enSearch zzzz"));
        }

        [Fact]
        public void NewsListOpensEachItem()
        {
            var app = AppSession.Start();
            Assert.Contains("NewsView: 5 items", app.Do("tap btnEnglish", "tap Media"));
            // Each news entry opens its own title, and Home then shows five popular items.
            Assert.Contains("lblNewsTitle \"Ministry opens registration for the EmSAT winter session\"", app.Do("tap NewsView 1"));
            Assert.Contains("lblNewsTitle \"New digital attestation service launched\"", app.Do("back", "tap NewsView 2"));
            Assert.Contains("viewpopular: 5 items", app.Do("back", "tap Home"));
        }

        [Fact]
        public void AboutUsLeadsToTheMinistersAndTheirContactForm()
        {
            var app = AppSession.Start();
            Assert.Contains("education system for a knowledge-based society", app.Do("tap btnEnglish", "tap Menu", "tap btnAboutUs"));
            // tap 4 on About us shows the minister, and tap 7 opens the contact form with its
            // minister picker.
            Assert.Contains("lblMinisterName \"H.E. Jordan Sample\"", app.Do("tap 4"));
            Assert.Contains("pickerMinister", app.Do("tap 7"));
            // Sending with no minister chosen is rejected before anything else.
            Assert.Contains("Please select the minister.", app.Do("tap btnSend"));
        }

        [Fact]
        public void ContactTheMinistryByEmailChecksTheFieldsThenSends()
        {
            var app = AppSession.Start();
            app.Do("tap btnEnglish", "tap Help", "tap 8");
            // The first name is the first field checked when everything is empty.
            Assert.Contains("Please enter the first name.", app.Do("tap btnSend"));
            app.Do("tap btnConfirm", "type enFirstName Ali", "type enFamilyName Hassan", "type enPhone 0501234567", "type enEmail ali@wrong",
                "type enSubject Certificate", "type enMessage When is my certificate ready?");
            // "ali@wrong" has no dot after the at sign and fails the email check, while the
            // corrected address lets the message be sent.
            Assert.Contains("Please enter a valid email address.", app.Do("tap btnSend"));
            Assert.Contains("The operation was completed successfully.", app.Do("tap btnConfirm", "type enEmail ali@edu.example", "tap btnSend"));
            lock (AppSession.Store)
            {
                // The newest Ministry message holds the form fields in its Body, and Store.Text
                // reads one named field from it.
                var sent = AppSession.Store.Messages.Last(m => m.Kind == "Ministry");
                Assert.Equal("ali@edu.example", Store.Text(sent.Body, "email"));
                Assert.Equal("When is my certificate ready?", Store.Text(sent.Body, "message"));
            }
        }

        [Fact]
        public void HelpItemsOpenTheOfficesTheChatAndTheLogin()
        {
            var app = AppSession.Start();
            app.Do("tap btnEnglish", "tap Help");
            // tap 18 on Help opens Contact us, which shows the address and three listed items.
            var screen = app.Do("tap 18");
            Assert.Contains("== ContactUs ==", screen);
            Assert.Contains("txtaddress \"Al Khaleej Al Arabi Street, Abu Dhabi\"", screen);
            Assert.Contains("3 items", screen);
            // tap 20 opens the chat in the web browser, and tap 14 opens the login page.
            Assert.Contains("web browser: https://chatbot.example/pwa/live/", app.Do("back", "tap 20"));
            Assert.Contains("== Login ==", app.Do("back", "tap 14"));
        }

        [Fact]
        public void PrivacyTermsAndCharterInEnglishAndArabic()
        {
            var app = AppSession.Start();
            app.Do("tap btnEnglish", "tap Menu");
            Assert.Contains("The ministry collects only the data needed", app.Do("tap btnPrivacyPolicy"));
            Assert.Contains("you agree to provide accurate information", app.Do("back", "tap btnTerms"));
            // The charter is shown as an image, while privacy and terms pages show their English
            // text.
            Assert.Contains("image (https://www.ministry.example/Ar/SiteAssets/CustomerCharterEn.PNG)", app.Do("back", "tap CharterMenuView"));
            var arabic = AppSession.Start();
            arabic.Do("tap btnArabic", "tap 4");
            // In Arabic, tap 4 opens the menu. The terms and privacy pages are rendered right to
            // left and show the Arabic text.
            Assert.Contains("dir=\"rtl\"", arabic.Do("tap btnTerms"));
            Assert.Contains("باستخدامك خدمات الوزارة الذكية", arabic.Screen);
            Assert.Contains("dir=\"rtl\"", arabic.Do("back", "tap btnPrivacyPolicy"));
        }

        [Fact]
        public void HappinessMeterRatesTheAppAndReturnsHome()
        {
            var app = SignedIn();
            app.Do("tap btn_happiness");
            // The happiness meter is the topmost modal page. The as cast yields null for any other
            // source type, and Assert.Contains then fails.
            var page = Application.Current.MainPage.Navigation.ModalStack.Last();
            Assert.Contains("happinessmeter.gov.ae/webwidget/web.js", (page.FindByName<WebView>("browser").Source as HtmlWebViewSource)?.Html);
            // Navigating the meter's browser returns to the page showing My applications.
            Assert.Contains("My applications", app.Do("go browser https://www.google.com/"));
        }
    }
}
