using System;
using System.IO;
using JaldeZo.API.Controllers;
using JaldeZo.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace JaldeZo.Tests
{
    public class ServicesScratch
    {
        [Fact]
        public void Scratch()
        {
            var app = AppSession.Start();
            Settings.SavedLanguage = "en";
            Settings.SetCulture("en");
            var log = new StringWriter();
            void Run(Func<System.Threading.Tasks.Task> f) { UiDispatcher.Post(async () => { try { await f(); } catch (Exception e) { log.WriteLine("EX " + e); } }); UiDispatcher.RunUntilIdle(); }
            Run(async () => { await AccountController.Login("demo@edu.example", "Demo@1234", true); await UsersController.GetUserProfile(); Settings.ISLogedIn = true; });
            foreach (var line in File.ReadAllLines("/tmp/svc/steps.txt"))
            {
                if (line.StartsWith("#push "))
                {
                    var what = line.Substring(6);
                    Run(() => Application.Current.MainPage.Navigation.PushModalAsync(
                        what == "complaint" ? new JaldeZo.Views.CCCComplainStep1("Submit a Complaint", "7474", null, JaldeZo.Enums.ServiceActionEnum.NEW)
                        : what == "inquiry" ? new JaldeZo.Views.CCCInquiryStep1("Submit an Inquiry", "7472", null, JaldeZo.Enums.ServiceActionEnum.NEW)
                        : what == "suggestion" ? new JaldeZo.Views.CCCSuggestionStep1("Submit a Suggestion", JaldeZo.Enums.ServiceStatusEnum.Draft, "7473", null)
                        : what == "myapps" ? new JaldeZo.Views.MyApplication.MyApplicationPage(null)
                        : what == "fin" ? new JaldeZo.Views.FinancialTransactionsPage()
                        : (Page)new JaldeZo.Views.MyActiveServices()));
                    log.WriteLine("#push " + what);
                    log.WriteLine(app.Do("show"));
                    continue;
                }
                log.WriteLine("> " + line);
                try { log.WriteLine(app.Do(line)); } catch (Exception e) { log.WriteLine("EX " + e.Message); }
            }
            File.WriteAllText("/tmp/svc/out.txt", log.ToString());
        }
    }
}
