/*
 * Shows the FAQ entries of one group, whose id is fixed at construction, and filters them by
 * search text. Init fetches the group and builds each item with its question and answer in the
 * saved language, keeping the other language's text as search fields. The list goes both to the
 * bound FaqsList and to allFaq. Search rebuilds FaqsList from allFaq, so it relies on Init having
 * finished first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using JaldeZo.API.Controllers;
using JaldeZo.API.Model.API_models;
using JaldeZo.Helpers;
using JaldeZo.Model;
using Prism.Commands;
using Prism.Navigation;

namespace JaldeZo.ViewModels
{
    public class ServiceFaqDetailsViewModel : ViewModelBase
    {
        PageNavigationService _navigationService;
        private int _groupId;
        public ServiceFaqDetailsViewModel(PageNavigationService navigationService,int groupId) : base(null)
        {
            _navigationService = navigationService;
            _groupId = groupId;
        }

        private ObservableCollection<FAQDetailsModel> _FaqsList;
        private List<FAQDetailsModel> allFaq;

        public ObservableCollection<FAQDetailsModel> FaqsList
        {
            get
            {
                return _FaqsList;
            }
            set
            {
                SetProperty(ref _FaqsList, value);
            }
        }

        private DelegateCommand _BackTapped;
        public DelegateCommand BackTapped
        {
            get
            {
                // The command is created on first read and then reused.
                return _BackTapped ?? (_BackTapped = new DelegateCommand(() =>
                {
                    On_BackTapped();
                }));
            }
        }

        public async Task Init()
        {
            await GetSampleDataAsync(_groupId);
        }
        private async void On_BackTapped()
        {
            await _navigationService.GoBackAsync();
        }

        /// <summary>
        /// The query is lowercased and trimmed, and an item is kept when its question or answer
        /// contains it in either language: "Fee " becomes "fee" and matches "Tuition fees". An
        /// empty query restores the full list. A null field, or a search before loading, throws and
        /// is reported, and FaqsList stays as it was.
        /// </summary>
        public void Search(string searchText)
        {
            try
            {
                if (!string.IsNullOrEmpty(searchText))
                {
                    searchText = searchText.ToLower().Trim();
                    FaqsList = new ObservableCollection<FAQDetailsModel>(allFaq.Where(x => x.Question.ToLower().Contains(searchText) ||
                        x.Question_Search.ToLower().Contains(searchText) ||
                        x.Answer.ToLower().Contains(searchText) ||
                        x.Answer_Search.ToLower().Contains(searchText)).ToList());
                }
                else
                {
                    FaqsList = new ObservableCollection<FAQDetailsModel>(allFaq);
                }
            }
            catch(Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
        }

        public async Task<ObservableCollection<FAQDetailsModel>> GetSampleDataAsync(int groupId)
        {
            CallApi.Show();

            try
            {
                FAQApiResult result = await GeneralController.GETFAQAsync(groupId, 0);
                if (result != null)
                {
                    ObservableCollection<FAQModel> faqs = new ObservableCollection<FAQModel>(result.list);

                    List<FAQDetailsModel> items = new List<FAQDetailsModel>();

                    // Only the code "ar" selects Arabic display text; any other saved value shows
                    // English and makes Arabic the search language.
                    bool isArabic = Settings.SavedLanguage == "ar";

                    for (int i = 0; i < faqs.Count; i++)
                    {
                        var question = isArabic ? faqs[i].questionAR : faqs[i].questionEn;
                        var answer = isArabic ? faqs[i].answerAR : faqs[i].answerEN;

                        items.Add(new FAQDetailsModel()
                        {
                            Question = question,
                            Answer = answer,
                            Question_Search = isArabic ? faqs[i].questionEn : faqs[i].questionAR,
                            Answer_Search = isArabic ? faqs[i].answerEN : faqs[i].answerAR

                        });
                    }

                    FaqsList = new ObservableCollection<FAQDetailsModel>(items);

                    // allFaq is a separate copy, so swapping FaqsList for a filtered list never
                    // loses the full set.
                    allFaq = new List<FAQDetailsModel>(items);
                    return FaqsList;
                }

                // A null result or an exception returns null and leaves FaqsList and allFaq
                // unchanged; the finally hides the busy indicator on every path.
                return null;
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return null;
            }
            finally
            {
                CallApi.Hide();
            }
        }
    }
}
