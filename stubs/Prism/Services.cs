// Stand-in for Prism's IPageDialogService, shown through the Xamarin.Forms stand-in's dialog queue.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Prism.Services
{
    /// <summary>
    /// Prism's interface also has an accept/cancel alert returning bool and an action sheet of
    /// button objects. Neither is here.
    /// </summary>
    public interface IPageDialogService
    {
        Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons);

        Task DisplayAlertAsync(string title, string message, string cancelButton);
    }

    public class PageDialogService : IPageDialogService
    {
        // Buttons in the order Page.DisplayActionSheet uses: the choices, then destruction, then cancel.
        public Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons)
        {
            var buttons = new List<string>(otherButtons ?? new string[0]) { destroyButton, cancelButton };
            return Dialogs.Show(new DialogRequest
            {
                Kind = "actionsheet",
                Title = title,
                Buttons = buttons.Where(b => b != null).ToList(),
            });
        }

        public Task DisplayAlertAsync(string title, string message, string cancelButton)
        {
            return Dialogs.Show(new DialogRequest { Kind = "alert", Title = title, Message = message, Buttons = new List<string> { cancelButton } });
        }
    }
}
