/*
 * Wraps one suggestionsInquiresNotes payload with a time stamp and a status string.
 */
using JaldeZo.Model;
using System;

namespace JaldeZo.Model.JsonModels
{
    public class InquiryandNoteJsonModel
    {
        public SuggestionsInquiresNotesJsonModel suggestionsInquiresNotes { get; set; }
        public DateTime timeStamp { get; set; }
        public string status { get; set; }
    }
}
