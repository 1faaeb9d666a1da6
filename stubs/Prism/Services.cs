// Stand-in for Prism's IPageDialogService, shown through the Xamarin.Forms stand-in's dialog queue.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Prism.Services
{
    public interface IPageDialogService
    {
        Task DisplayAlertAsync(string title, string message, string cancelButton);
        Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton);
        Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons);
    }

    public class PageDialogService : IPageDialogService
    {
        public Task DisplayAlertAsync(string title, string message, string cancelButton)
        {
            return Show("alert", title, message, cancelButton);
        }

        public async Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton)
        {
            return await Show("alert", title, message, acceptButton, cancelButton) == acceptButton;
        }

        public Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons)
        {
            var buttons = new List<string> { destroyButton };
            buttons.AddRange(otherButtons ?? new string[0]);
            buttons.Add(cancelButton);
            return Show("actionsheet", title, null, buttons.ToArray());
        }

        static Task<string> Show(string kind, string title, string message, params string[] buttons)
        {
            return Dialogs.Show(new DialogRequest
            {
                Kind = kind,
                Title = title,
                Message = message,
                Buttons = buttons.Where(b => !string.IsNullOrEmpty(b)).ToList(),
            });
        }
    }
}
