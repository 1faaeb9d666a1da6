using System;
using System.IO;
using System.Linq;
using JaldeZo.Server;
using Xunit;

namespace JaldeZo.Tests
{
    public class ScratchCccTests
    {
        [Fact]
        public void Explore()
        {
            var app = AppSession.Start();
            app.Do("tap btnEnglish", "tap lblLogin", "type entryEmail demo@edu.example", "type entryPassword Demo@1234", "tap btn_login");
            lock (AppSession.Store)
            {
                var owner = AppSession.Store.FindAccount("demo@edu.example");
                AppSession.Store.Applications.Add(new ServiceApplication { Id = Guid.NewGuid().ToString(), OrderNumber = "ORD-777777", ServiceId = "svc-8531", ProductNumber = "109.12.022.000",
                    Owner = owner, Status = 116020006, CreationDate = DateTime.Now, SubmitDate = DateTime.Now, BackendRequestId = "REQ-777777", DraftJson = "{}" });
            }
            var log = new System.Text.StringBuilder();
            foreach (var c in new[] { "tap Menu", "tap btnMyApplications", "tap applicationList 3 View attachment", "answer 1", "tap btnDownload", "answer 1", "tap btnClose",
                "tap headerList 5", "tap applicationList 1 Details", "tap Proceed", "tap btnContinue", "tap btnContinue", "tap btnContinue", "tap btnContinue", "show" })
            {
                log.AppendLine("> " + c).AppendLine(app.Do(c));
            }
            File.WriteAllText("/tmp/ccc-scr-1.txt", log.ToString());
        }
    }
}
