using System;
using System.Linq;
using JaldeZo.API.Controllers;
using JaldeZo.Helpers;
using JaldeZo.Views;
using Xamarin.Forms;
using Xunit;

namespace JaldeZo.Tests
{
    // Enrolment, home-track and special-needs registration, inquiries, HE licences and the academic record (issues 18, 19).
    public class EducationTests
    {
        // Signs the demo user in and opens the page the service card's start button opens for the card.
        static AppSession Open(Func<Page> page)
        {
            var app = AppSession.Start();
            Device.BeginInvokeOnMainThread(async () =>
            {
                Settings.AccessToken = await AccountController.Login("demo@edu.example", "Demo@1234");
                Settings.ISLogedIn = true;
                await Application.Current.MainPage.Navigation.PushModalAsync(page());
            });
            app.Do("show");
            return app;
        }

        [Fact]
        public void LicenceApplicationGoesThroughItsPages()
        {
            var app = Open(() => new ApplicaionofLicensePage("Licensing"));
            var screen = app.Do("type 4 Gulf Institute of Technology", "type 6 Abu Dhabi, Al Reem Island", "tap btn_continue");
            Assert.Contains("ApplicationofLicensePage2", screen);
        }

        [Fact]
        public void SpecialNeedsRegistrationMovesToTheAddressPage()
        {
            var app = Open(() => new SpecialNeedRegisterationPage("Special needs", null, false));
            Assert.Contains("demo@edu.example", app.Screen);
            var screen = app.Do("type applicantName Ahmed Al Mansoori", "type fatherPhone 0501234567", "type nationality Emirati",
                "pick dateofBirthEntry 2012-02-02", "type placeOfBirth Abu Dhabi", "pick gender 1", "tap btnContinue");
            Assert.Contains("Home address", screen);
        }

        [Fact]
        public void HomeTrackApplicationOpensWithItsSavedData()
        {
            var app = Open(() => new RegistrationStudentsHomeTrack1("Home track", "x", true));
            Assert.Contains("مريم سالم", app.Screen);
            Assert.Contains("784201012345671", app.Screen);
            lock (AppSession.Store)
                Assert.Contains(AppSession.Store.Applications, a => a.ProductNumber == "109.10.008.000" && a.Status == 1);
        }

        [Fact]
        public void RequiredFieldsAreCheckedBeforeTheNextPage()
        {
            Assert.Contains("Please enter Nationality category",
                Open(() => new EnrollStudentsInPublicHEIStep1("Enrolment", "svc-5017", null, JaldeZo.Enums.ServiceStatusEnum.New)).Do("tap btnContinue"));
            Assert.Contains("Please enter Father's name", Open(() => new StudentAcadmicRecord("Academic record", null)).Do("tap btnContinue"));
            Assert.Contains("Please enter Educational institution name", Open(() => new ApplicaionofLicensePage("Licensing")).Do("tap btn_continue"));
        }
    }
}
