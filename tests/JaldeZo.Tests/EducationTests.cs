using System;
using System.IO;
using System.Linq;
using JaldeZo.API.Controllers;
using JaldeZo.Helpers;
using Xamarin.Forms;
using Xunit;

namespace JaldeZo.Tests
{
    public class EducationTests
    {
        static AppSession SignedIn(Func<Page> open)
        {
            var app = AppSession.Start();
            Device.BeginInvokeOnMainThread(async () =>
            {
                var token = await AccountController.Login("demo@edu.example", "Demo@1234");
                Settings.AccessToken = token;
                Settings.ISLogedIn = true;
                await Application.Current.MainPage.Navigation.PushModalAsync(open());
            });
            app.Do("show");
            return app;
        }

        [Fact]
        public void Config()
        {
            AppSession.Start();
            var client = JaldeZo.API.ApiClient.Instance.Client;
            var r = client.ExecuteGetAsync<JaldeZo.API.Model.ConfigurationModel>(new RestSharp.RestRequest("/Configuration")).Result;
            File.WriteAllText("/tmp/enrol-config.txt", r.StatusCode + " " + r.ErrorException + "\n" + r.Data?.Countries?.Count + " " + r.Content.Substring(0, 200));
            var c = ConfigurationController.GetCountriesForNapo().Result;
            File.AppendAllText("/tmp/enrol-config.txt", "\nnapo " + c.Count);
        }

        [Fact]
        public void Explore()
        {
            using var w = new StreamWriter("/tmp/enrol-explore.txt");
            var all = File.ReadAllText("/tmp/enrolgen/steps.txt").Split("== ", StringSplitOptions.RemoveEmptyEntries);
            foreach (var block in all)
            {
                var lines = block.Split('\n', StringSplitOptions.RemoveEmptyEntries);
                Func<Page> open = lines[0].Trim() switch
                {
                    "enrol" => () => new JaldeZo.Views.EnrollStudentsInPublicHEIStep1("Enrolment", "svc-5017", null, JaldeZo.Enums.ServiceStatusEnum.New),
                    "special" => () => new JaldeZo.Views.SpecialNeedRegisterationPage("Special needs", null, false),
                    "record" => () => new JaldeZo.Views.StudentAcadmicRecord("Academic record", null),
                    "licence" => () => new JaldeZo.Views.ApplicaionofLicensePage("Licence"),
                    "renew" => () => new JaldeZo.Views.LicenseHigherInstitutions1("Renew licence"),
                    "inquire" => () => new JaldeZo.Views.InquireStep2("svc-6905", "", true, JaldeZo.Enums.ServiceStatusEnum.New, null, "Inquire"),
                    _ => () => new JaldeZo.Views.RegistrationStudentsHomeTrack1("Home track", "x", true),
                };
                try
                {
                    var app = SignedIn(open);
                    w.WriteLine("##### " + lines[0]);
                    w.WriteLine(app.Screen);
                    foreach (var l in lines.Skip(1))
                    {
                        w.WriteLine(">>> " + l);
                        w.WriteLine(app.Do(l));
                    }
                }
                catch (Exception ex)
                {
                    w.WriteLine("EXC " + ex);
                }
                w.Flush();
            }
        }
    }
}
