/*
 * UI rows for the scholarship steps, and the lookup ids those steps compare against.
 * HighschoolSubject and LanguageTest inherit BaseModel and raise OnPropertyChanged from the
 * setters of their editable values, so bound entries refresh. Id, GradeType and IsRequired do not
 * notify, so changing them after binding leaves the view unchanged. Reference holds plain referee
 * details that do not notify.
 */
using System;
using JaldeZo.Model.UiModels;

namespace JaldeZo.Model.Scholarship
{
    // A high-school subject row of step 5 (GradeType 1 = O, 2 = AS, 3 = A level, 4 = IB).
    public class HighschoolSubject : BaseModel
    {
        string _subject, _score;
        public int Id { get; set; }
        public int GradeType { get; set; }
        public bool IsRequired { get; set; }
        public string Subject { get => _subject; set { _subject = value; OnPropertyChanged(nameof(Subject)); } }
        public string Score { get => _score; set { _score = value; OnPropertyChanged(nameof(Score)); } }
    }

    public class LanguageTest : BaseModel
    {
        LookupsUiModel _type;
        string _score;
        /// <summary>
        /// Null while no test date has been chosen.
        /// </summary>
        DateTime? _date;
        public LookupsUiModel Type { get => _type; set { _type = value; OnPropertyChanged(nameof(Type)); } }
        public string Score { get => _score; set { _score = value; OnPropertyChanged(nameof(Score)); } }
        public DateTime? Date { get => _date; set { _date = value; OnPropertyChanged(nameof(Date)); } }
    }

    public class Reference
    {
        public string RefereeName { get; set; }
        public string RefereePosition { get; set; }
        public string PlaceOfWork { get; set; }
        public string Email { get; set; }
        public string MobileNumber { get; set; }
    }

    // Lookup ids the scholarship steps test (transfer: 1 exchange, 2 transfer, 3 summer course; "other" choices).
    public enum ApplicationStatusOther
    {
        Other = 9
    }

    public enum ELLATECScholarshipStatusOther
    {
        Other = 9
    }

    public enum TransferScholarshipOption
    {
        /// <summary>
        /// Only ids 2 and 3 are named; a value cast from any other id compiles but matches neither
        /// member.
        /// </summary>
        Yes = 2,
        NotYet = 3
    }

    public enum TransferScholarshipSponsorBy
    {
        Other = 2
    }
}
