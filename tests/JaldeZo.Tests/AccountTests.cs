/*
 * Drives the app end to end through AppSession text commands (tap, type, pick, go, hold) for
 * sign-up, sign-in, password recovery and change, UAE PASS linking, profile editing, settings and
 * the side menu, and asserts on the screen text each command returns. The server's shared store is
 * read and changed directly under its lock: to seed accounts and identities, to read issued codes,
 * to change data behind the app's back, and to check what was saved. Tests that create accounts
 * use a fresh email, and Emirates ID where needed, so they never share an account with another
 * test. Restart relaunches the same install and shows which state survives.
 */
using System;
using System.Text.Json.Nodes;
using JaldeZo.Server;
using Xunit;

namespace JaldeZo.Tests
{
    public class AccountTests
    {
        /// <summary>
        /// Reads the code the server last issued for this email. The dictionary indexer throws
        /// KeyNotFoundException if none was issued, so call it only after the app has requested
        /// one. The store is shared by every session and test class, which is why each access takes
        /// its lock.
        /// </summary>
        static string Otp(string email)
        {
            lock (AppSession.Store)
                return AppSession.Store.Otps[email];
        }

        /// <summary>
        /// Reads the account under the store's lock, so asserts see what the server saved through
        /// the app's requests.
        /// </summary>
        static Account Find(string email)
        {
            lock (AppSession.Store)
                return AppSession.Store.FindAccount(email);
        }

        static string NewEmail() => "u" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@edu.example";

        /// <summary>
        /// NextInt64's upper bound is exclusive, so the suffix always has 12 digits and the whole
        /// ID has 15 digits starting with 784. That is the same length as the number the profile
        /// test gets past the validity rule, whereas 784123 is refused.
        /// </summary>
        static string NewEid() => "784" + Random.Shared.NextInt64(100000000000, 999999999999);

        // A UAE Pass identity the stand-in identity provider signs in with; returns its code (the Uuid is "id-" + code).
        static string NewIdentity(string email)
        {
            // The code is what the app's redirect carries in ?code=. The Uuid derived from it is
            // what a linked profile ends up holding as UAEPASSUUID, as the UAE PASS tests assert.
            var code = "uaepass-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var info = new JsonObject
            {
                ["Uuid"] = "id-" + code, ["UserType"] = "SOP3", ["Email"] = email, ["Mobile"] = "0501112233", ["Gender"] = "Male",
                ["Idn"] = NewEid(), ["FirstNameEN"] = "Khalid", ["FirstNameAR"] = "خالد", ["LastNameEN"] = "Al Nuaimi", ["LastNameAR"] = "النعيمي",
                ["FullNameEN"] = "Khalid Al Nuaimi", ["FullNameAR"] = "خالد النعيمي", ["NationalityEn"] = "ARE", ["NationalityAR"] = "ARE"
            };
            // Stored as a code/info pair in the store's "uaepass" section. The tests then sign in
            // by sending this code through the web view.
            lock (AppSession.Store)
                AppSession.Store.Section("uaepass").Add(new JsonObject { ["code"] = code, ["info"] = info });
            return code;
        }

        // An account whose profile is complete (a UAE national), signed in on a new install and showing the side menu.
        static AppSession SignedInWithAProfile(out string email)
        {
            email = NewEmail();
            lock (AppSession.Store)
            {
                // The fields are written straight into the profile rather than typed in. Gender is
                // stored as a number and Emirate as a string. Each field set here is one the
                // edit-profile form later shows or checks.
                var profile = AppSession.Store.AddAccount(email, "Old@12345").Profile;
                profile["FirstNameEN"] = "Mona";
                profile["LastNameEN"] = "Al Hammadi";
                profile["FullName"] = "Mona Al Hammadi";
                profile["Gender"] = 2;
                profile["MobileNumber"] = "0501234500";
                profile["Emirate"] = "2";
                profile["ResidentialStatus"] = "Local";
                profile["EmiratesIdNumber"] = NewEid();
            }
            var app = AppSession.Start();
            // The final "tap Menu" leaves the side menu open, so callers can go straight to
            // btnEditProfile.
            app.Do("tap btnEnglish", "tap lblLogin", "type entryEmail " + email, "type entryPassword Old@12345", "tap btn_login", "tap Menu");
            return app;
        }

        [Fact]
        public void RegisterWithEmailThenCompleteTheProfile()
        {
            var app = AppSession.Start();
            var email = NewEmail();
            // 0000 is entered before any real code is read, and the next assert expects the first
            // CheckOTP to fail on it.
            app.Do("tap btnEnglish", "tap lblLogin", "tap Register", "type entryemail " + email, "tap chk_Terms", "tap Reister",
                "type OTPEntry 0000");
            Assert.Contains("The verification code is incorrect.", app.Do("tap CheckOTP"));
            // Each error message is dismissed with btnConfirm before the next input; the later
            // tests repeat this pattern.
            app.Do("tap btnConfirm", "type OTPEntry " + Otp(email), "tap CheckOTP", "type entrypassword Ali@12345",
                "type entryConfirmPassword Ali@12345");
            Assert.Contains("Your account has been created successfully.", app.Do("tap Reister"));
            app.Do("tap btnConfirm", "type entryFirstName Ali", "type entryLastName Hassan", "pick pickerGender 1", "pick pickerEmirate 2",
                "type entryMobile 123");
            // A three-digit mobile is refused with the same message as an empty one.
            Assert.Contains("Please enter the mobile number.", app.Do("tap btnSave"));
            // With Visitor residency, the passport number and nationality are filled in before the
            // second save.
            app.Do("tap btnConfirm", "type entryMobile 1234599", "pick pickerResidencyType Visitor", "type entryPassport P7654321",
                "pick pickerNationality 2");
            Assert.Contains("My applications", app.Do("tap btnSave"));
            var account = Find(email);
            Assert.Equal("Ali@12345", account.Password);
            // Worked example: the seven digits typed, 1234599, are stored with a 050 prefix as
            // 0501234599.
            Assert.Equal("0501234599", Store.Text(account.Profile, "MobileNumber"));
            // After Restart the side menu still shows the saved mobile, without logging in again.
            Assert.Contains("0501234599", app.Restart().Do("tap Menu"));
        }

        [Fact]
        public void LogInRejectsMistakesThenRemembersTheUser()
        {
            var app = AppSession.Start();
            // The demo account signs in with Demo@1234 later in this test, so Wrong@123 is refused
            // here.
            app.Do("tap btnEnglish", "tap lblLogin", "type entryEmail demo@edu.example", "type entryPassword Wrong@123");
            Assert.Contains("The user name or password is incorrect.", app.Do("tap btn_login"));
            // Two spaces after the field name type a blank value, which counts as no email.
            app.Do("tap btnConfirm", "type entryEmail  ");
            Assert.Contains("Please enter the email address.", app.Do("tap btn_login"));
            app.Do("tap btnConfirm", "type entryEmail demo@edu.example", "type entryPassword Demo@1234");
            Assert.Contains("My applications", app.Do("tap btn_login"));
            // Restart without logging out lands straight on My applications, so the signed-in user
            // is remembered.
            var again = app.Restart();
            Assert.Contains("My applications", again.Screen);
            Assert.Contains("btnLogout", again.Do("tap Menu"));
            // Logging out brings back the lblLogin entry point.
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
            // A newer code was sent meanwhile: the server refuses the older one that the app holds.
            var older = Otp(email);
            lock (AppSession.Store)
                while (AppSession.Store.IssueOtp(email) == older) { }
            app.Do("type txt_Code " + older, "type txt_password New@12345", "type txt_ConfirmPass New@12345", "tap btn_Confirm");
            Assert.Equal("Old@12345", Find(email).Password);
            app.Do("tap btn_back", "tap lbl_forgetpass", "type TXTEmail " + email, "tap btn_Recover", "tap btnConfirm");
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
            // A redirect with error=access_denied and no code must show the cancellation message.
            Assert.Contains("The UAE PASS sign-in was cancelled.", app.Do("go webView moeuaeapp://uaepass?error=access_denied"));
            app.Do("tap btnConfirm", "tap uaePassSignInButton");
            // With a code, the app asks whether the user already has an account. btnCancel answers
            // no, and the resulting screen carries that identity's email.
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
            // The change form is filled while Old@12345 is still the stored password.
            app.Do("tap btnEnglish", "tap lblLogin", "type entryEmail " + email, "type entryPassword Old@12345", "tap btn_login",
                "tap Menu", "tap btnSecurity", "tap btnChangePassword", "type currentPasswordEntry Old@12345",
                "type newPassEntry New@12345", "type txt_ConfirmPass New@12345");
            // Changed meanwhile on the website: the server's refusal is shown and the user stays signed in.
            lock (AppSession.Store)
                Find(email).Password = "Web@12345";
            // The stored password is now Web@12345, so the current password typed no longer
            // matches. The server refuses, and the password is left as it was.
            Assert.Contains("Something went wrong. Please try again.", app.Do("tap 15"));
            Assert.Equal("Web@12345", Find(email).Password);
            // Old@12345 is restored and the same form is confirmed again. This shows the user
            // stayed on the form and that the retry goes through.
            lock (AppSession.Store)
                Find(email).Password = "Old@12345";
            app.Do("tap btnConfirm", "tap 15");
            Assert.Equal("New@12345", Find(email).Password);
        }

        [Fact]
        public void UAEPassSignUpOpensTheProfileThenSignsInAgainAndAfterARestart()
        {
            var app = AppSession.Start();
            var email = NewEmail();
            var code = NewIdentity(email);
            // btnCancel says the user has no account, so registration follows. chk_Terms is ticked
            // before Reister.
            app.Do("tap btnEnglish", "tap lblLogin", "tap uaePassSignInButton", "go webView moeuaeapp://uaepass?code=" + code, "tap btnCancel",
                "tap chk_Terms");
            // Worked example: the identity's Mobile 0501112233 appears in the field without its
            // 050 prefix, as 1112233.
            Assert.Contains("entryMobile: \"1112233\"", app.Do("tap Reister"));
            // Registering has already linked the identity: the profile's UAEPASSUUID is "id-"
            // followed by the code.
            Assert.Equal("id-" + code, Store.Text(Find(email).Profile, "UAEPASSUUID"));
            app.Do("pick pickerEmirate 2", "pick pickerResidencyType Local");
            Assert.Contains("My applications", app.Do("tap btnSave"));
            Assert.Equal("Local", Store.Text(Find(email).Profile, "ResidentialStatus"));
            var again = app.Restart();
            Assert.Contains("My applications", again.Screen);
            // After logout, the same code signs straight in to My applications with no further
            // question.
            again.Do("tap Menu", "tap btnLogout", "tap lblLogin", "tap uaePassSignInButton");
            Assert.Contains("My applications", again.Do("go webView moeuaeapp://uaepass?code=" + code));
        }

        [Fact]
        public void UAEPassLinksAnExistingAccountOnlyWithItsPassword()
        {
            var app = AppSession.Start();
            var email = NewEmail();
            lock (AppSession.Store)
                AppSession.Store.AddAccount(email, "Old@12345");
            // The identity carries a different email from the account, so linking rests only on
            // the password the user types.
            var code = NewIdentity(NewEmail());
            // Here btnConfirm answers yes to the account question, and the email and password of
            // the existing account are typed next.
            app.Do("tap btnEnglish", "tap lblLogin", "tap uaePassSignInButton", "go webView moeuaeapp://uaepass?code=" + code, "tap btnConfirm",
                "type EmailEntry " + email, "type EntryPassword Wrong@123");
            Assert.Contains("The user name or password is incorrect.", app.Do("tap btn"));
            // The assert expects Store.Text to return null for the missing key, so a refused
            // password leaves the account unlinked.
            Assert.Null(Store.Text(Find(email).Profile, "UAEPASSUUID"));
            app.Do("tap btnConfirm", "tap uaePassSignInButton", "go webView moeuaeapp://uaepass?code=" + code, "tap btnConfirm",
                "type EmailEntry " + email, "type EntryPassword Old@12345");
            Assert.Contains("My applications", app.Do("tap btn"));
            Assert.Equal("id-" + code, Store.Text(Find(email).Profile, "UAEPASSUUID"));
            // Emirate and residency are picked alongside the address. The address is stored under
            // AddressFlatDetails.
            app.Do("tap Menu", "tap btnEditProfile", "pick pickerEmirate 2", "pick pickerResidencyType Local", "type entryAddress Villa 3, Al Ain");
            Assert.Contains("My applications", app.Do("tap btnSave"));
            Assert.Equal("Villa 3, Al Ain", Store.Text(Find(email).Profile, "AddressFlatDetails"));
        }

        [Fact]
        public void UAEPassSignUpWithARegisteredEmailLinksItOnlyWithItsPassword()
        {
            var app = AppSession.Start();
            var email = NewEmail();
            lock (AppSession.Store)
                AppSession.Store.AddAccount(email, "Old@12345");
            // This time the identity's email belongs to an existing account, so choosing to
            // register still ends at a password prompt for that account.
            var code = NewIdentity(email);
            app.Do("tap btnEnglish", "tap lblLogin", "tap uaePassSignInButton", "go webView moeuaeapp://uaepass?code=" + code, "tap btnCancel",
                "tap chk_Terms", "tap Reister", "tap btnConfirm", "type EntryPassword Wrong@123");
            Assert.Contains("The user name or password is incorrect.", app.Do("tap btn"));
            // After the refusal, the user taps Reister again instead of restarting the UAE PASS
            // sign-in.
            app.Do("tap btnConfirm", "tap Reister", "tap btnConfirm", "type EntryPassword Old@12345");
            Assert.Contains("My applications", app.Do("tap btn"));
            Assert.Equal("id-" + code, Store.Text(Find(email).Profile, "UAEPASSUUID"));
        }

        [Fact]
        public void EditTheProfileFromTheSideMenuThenSeeItAfterARestart()
        {
            var app = SignedInWithAProfile(out var email);
            // Two digits are refused, just as three were during registration.
            app.Do("tap btnEditProfile", "type entryMobile 12");
            Assert.Contains("Please enter the mobile number.", app.Do("tap btnSave"));
            app.Do("tap btnConfirm", "type entryMobile 7654321", "type entryAddress Villa 7, Al Khalidiya");
            // After saving, the side menu shows the number with its 050 prefix, while the edit
            // form later shows only the seven digits.
            Assert.Contains("Mobile number | 0507654321", app.Do("tap btnSave"));
            Assert.Equal("0507654321", Store.Text(Find(email).Profile, "MobileNumber"));
            Assert.Equal("Villa 7, Al Khalidiya", Store.Text(Find(email).Profile, "AddressFlatDetails"));
            var again = app.Restart();
            Assert.Contains("Mobile number | 0507654321", again.Do("tap Menu"));
            Assert.Contains("entryMobile: \"7654321\"", again.Do("tap btnEditProfile"));
        }

        [Fact]
        public void TheProfileRulesShowTheirMessagesAndNothingIsSaved()
        {
            var app = SignedInWithAProfile(out var email);
            // Typing "" clears the first name.
            app.Do("tap btnEditProfile", "type entryFirstName \"\"");
            Assert.Contains("Please enter the first name.", app.Do("tap btnSave"));
            // A six-digit Emirates ID is refused as invalid.
            app.Do("tap btnConfirm", "type entryFirstName Huda", "type entryEmirateID 784123");
            Assert.Contains("Please enter a valid Emirates ID.", app.Do("tap btnSave"));
            // Document Holder Only residency needs a document number, which this profile lacks.
            app.Do("tap btnConfirm", "pick pickerResidencyType Document Holder Only");
            Assert.Contains("Please enter Document number", app.Do("tap btnSave"));
            // This fifteen-digit number passes the validity rule but is expected to be held by
            // another account in the store.
            app.Do("tap btnConfirm", "pick pickerResidencyType Local", "type entryEmirateID 784200112345678");
            Assert.Contains("This Emirates ID number belongs to another account.", app.Do("tap btnSave"));
            // FirstNameEN is still Mona although Huda was typed, so none of the refused saves
            // wrote anything.
            Assert.Equal("Mona", Store.Text(Find(email).Profile, "FirstNameEN"));
        }

        [Fact]
        public void SettingsSwitchToArabicAndAreKeptAcrossARestart()
        {
            var app = AppSession.Start();
            app.Do("tap btnEnglish", "tap btn_settings", "pick FontSize_picker Large", "pick Color_picker Green");
            // Tapping 20 toggles a switch, and the returned screen reports it as on.
            Assert.Contains("switch on", app.Do("tap 20"));
            var stdout = Console.Out;
            var spoken = new System.IO.StringWriter();
            // Spoken text goes to Console.Out, so the writer is swapped for the duration of the
            // hold and restored before asserting.
            Console.SetOut(spoken);
            app.Do("hold lblHeader");
            Console.SetOut(stdout);
            Assert.Contains("(speaks) Settings", spoken.ToString());
            // Language 2 is Arabic, and the login label switches at once.
            Assert.Contains("label lblLogin \"تسجيل الدخول\"", app.Do("pick language_picker 2"));
            var again = app.Restart();
            // After Restart, the home screen, font size, colour and the switch all keep the
            // choices made before, now shown in Arabic.
            Assert.Contains("الرئيسية", again.Screen);
            var screen = again.Do("tap btn_settings");
            Assert.Contains("label lblHeader \"الإعدادات\"", screen);
            Assert.Contains("FontSize_picker: \"كبير\"", screen);
            Assert.Contains("Color_picker: \"اخضر\"", screen);
            Assert.Contains("[20] switch on", screen);
            // Picking language 1 returns the labels to English.
            Assert.Contains("label lblLogin \"Log in\"", again.Do("pick language_picker 1"));
        }

        [Fact]
        public void TheSideMenuShowsAboutUsItsLinksAndInlineSettingsToAGuest()
        {
            var app = AppSession.Start();
            // A guest sees the menu's about-us text without signing in.
            Assert.Contains("The Ministry of Education leads", app.Do("tap btnEnglish", "tap Menu"));
            Assert.Contains("Cabinet Member and Minister of Education", app.Do("tap btnMinisters"));
            Assert.Contains("== PrivacyPolicyPage ==", app.Do("tap btnBack", "tap btnPrivacyPolicy"));
            // back leaves the privacy page. themeBlue and SizeSlider 2 set the same values that
            // the settings page then shows as Blue and Large.
            app.Do("back", "tap SettingMenuView", "tap themeBlue", "pick SizeSlider 2", "tap 1");
            var screen = app.Do("tap btn_settings");
            Assert.Contains("Color_picker: \"Blue\"", screen);
            Assert.Contains("FontSize_picker: \"Large\"", screen);
        }

        [Fact]
        public void NotificationsShowThatThereAreNone()
        {
            var app = AppSession.Start();
            // A fresh install has no notifications to list.
            Assert.Contains("There are no notifications.", app.Do("tap btnEnglish", "tap btn_notification"));
        }
    }
}
