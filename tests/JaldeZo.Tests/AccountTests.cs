using System;
using JaldeZo.Server;
using Xunit;

namespace JaldeZo.Tests
{
    public class AccountTests
    {
        static string Otp(string email)
        {
            lock (AppSession.Store)
                return AppSession.Store.Otps[email];
        }

        static Account Find(string email)
        {
            lock (AppSession.Store)
                return AppSession.Store.FindAccount(email);
        }

        static string NewEmail() => "u" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@edu.example";

        [Fact]
        public void RegisterWithEmailThenCompleteTheProfile()
        {
            var app = AppSession.Start();
            var email = NewEmail();
            app.Do("tap btnEnglish", "tap lblLogin", "tap Register", "type entryemail " + email, "tap chk_Terms", "tap Reister",
                "type OTPEntry 0000");
            Assert.Contains("The verification code is incorrect.", app.Do("tap CheckOTP"));
            app.Do("tap btnConfirm", "type OTPEntry " + Otp(email), "tap CheckOTP", "type entrypassword Ali@12345",
                "type entryConfirmPassword Ali@12345");
            Assert.Contains("Your account has been created successfully.", app.Do("tap Reister"));
            app.Do("tap btnConfirm", "type entryFirstName Ali", "type entryLastName Hassan", "pick pickerGender 1", "pick pickerEmirate 2",
                "type entryMobile 123");
            Assert.Contains("Please enter the mobile number.", app.Do("tap btnSave"));
            app.Do("tap btnConfirm", "type entryMobile 1234599", "pick pickerResidencyType Visitor", "type entryPassport P7654321",
                "pick pickerNationality 2");
            Assert.Contains("My applications", app.Do("tap btnSave"));
            var account = Find(email);
            Assert.Equal("Ali@12345", account.Password);
            Assert.Equal("0501234599", Store.Text(account.Profile, "MobileNumber"));
            Assert.Contains("0501234599", app.Restart().Do("tap Menu"));
        }

        [Fact]
        public void LogInRejectsMistakesThenRemembersTheUser()
        {
            var app = AppSession.Start();
            app.Do("tap btnEnglish", "tap lblLogin", "type entryEmail demo@edu.example", "type entryPassword Wrong@123");
            Assert.Contains("The user name or password is incorrect.", app.Do("tap btn_login"));
            app.Do("tap btnConfirm", "type entryEmail  ");
            Assert.Contains("Please enter the email address.", app.Do("tap btn_login"));
            app.Do("tap btnConfirm", "type entryEmail demo@edu.example", "type entryPassword Demo@1234");
            Assert.Contains("My applications", app.Do("tap btn_login"));
            var again = app.Restart();
            Assert.Contains("My applications", again.Screen);
            Assert.Contains("btnLogout", again.Do("tap Menu"));
            Assert.Contains("lblLogin", again.Do("tap btnLogout"));
        }

        [Fact]
        public void RecoverThePasswordThenLogInWithTheNewOne()
        {
            var app = AppSession.Start();
            var email = NewEmail();
            lock (AppSession.Store)
                AppSession.Store.AddAccount(email, "Old@12345");
            app.Do("tap btnEnglish", "tap lblLogin", "tap lbl_forgetpass", "type TXTEmail " + email, "tap btn_Recover", "tap btnConfirm");
            app.Do("type txt_Code " + Otp(email), "type txt_password New@12345", "type txt_ConfirmPass New@12345", "tap btn_Confirm");
            Assert.Equal("New@12345", Find(email).Password);
            app.Do("tap btnConfirm", "tap lblLogin", "type entryEmail " + email, "type entryPassword New@12345");
            Assert.Contains("My applications", app.Do("tap btn_login"));
        }

        [Fact]
        public void UAEPassCancelShowsTheMessageAndANewUserIsAskedForAnAccount()
        {
            var app = AppSession.Start();
            app.Do("tap btnEnglish", "tap lblLogin", "tap uaePassSignInButton");
            Assert.Contains("The UAE PASS sign-in was cancelled.", app.Do("go webView moeuaeapp://uaepass?error=access_denied"));
            app.Do("tap btnConfirm", "tap uaePassSignInButton");
            Assert.Contains("Do you have a UAE PASS account?", app.Do("go webView moeuaeapp://uaepass?code=uaepass-khalid"));
            var screen = app.Do("tap btnCancel");
            Assert.Contains("khalid.uaepass@edu.example", screen);
        }
    
        [Fact]
        public void ChangeThePasswordFromTheSideMenu()
        {
            var app = AppSession.Start();
            var email = NewEmail();
            lock (AppSession.Store)
                AppSession.Store.AddAccount(email, "Old@12345");
            app.Do("tap btnEnglish", "tap lblLogin", "type entryEmail " + email, "type entryPassword Old@12345", "tap btn_login",
                "tap Menu", "tap btnSecurity", "tap btnChangePassword", "type currentPasswordEntry Old@12345",
                "type newPassEntry New@12345", "type txt_ConfirmPass New@12345", "tap 15");
            Assert.Equal("New@12345", Find(email).Password);
        }
    }
}
