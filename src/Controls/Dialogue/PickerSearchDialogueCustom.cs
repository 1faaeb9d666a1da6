using System;
using System.Collections.Generic;
using System.Linq;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace JaldeZo.Controls.Dialogue
{
    /// <summary>What a search picker shows: its title, its texts, the chosen one, and what to do with a choice.</summary>
    public class PickerDialogueSettings
    {
        public string TitleText { get; set; }
        public List<string> ListData { get; set; } = new List<string>();
        public string SelectedObject { get; set; }
        public event Action<string> Search;

        /// <summary>
        /// The text is stored before Search is raised, so handlers already read the new
        /// SelectedObject.
        /// </summary>
        public void Choose(string text)
        {
            SelectedObject = text;
            Search?.Invoke(text);
        }
    }

    /// <summary>A popup list of texts with a search bar that narrows it; tapping a text chooses it and closes the popup.</summary>
    public class PickerSearchDialogueCustom : PopupPage
    {
        public PickerSearchDialogueCustom(PickerDialogueSettings settings)
        {
            var list = new ListView { ItemsSource = settings.ListData, SelectedItem = settings.SelectedObject };
            var search = new SearchBar();
            // Each keystroke filters the full ListData again rather than the current list,
            // matching anywhere in the text and ignoring case; empty text shows every item.
            search.TextChanged += (s, e) => list.ItemsSource = settings.ListData.Where(x => string.IsNullOrEmpty(e.NewTextValue) || x.IndexOf(e.NewTextValue, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            list.ItemTapped += async (s, e) =>
            {
                // The choice is stored and announced before the popup closes.
                settings.Choose(e.Item as string);
                await Navigation.PopPopupAsync();
            };
            Title = settings.TitleText;
            Content = new StackLayout { Children = { new Label { Text = settings.TitleText }, search, list } };
        }
    }
}
