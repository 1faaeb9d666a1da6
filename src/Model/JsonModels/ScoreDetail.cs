/*
 * Holds one score as text with its English and Arabic display labels.
 */
using System.Dynamic;

namespace JaldeZo.Model.JsonModels
{
    public class ScoreDetail
    {

        public string score { get; set; }
        public string scoreEnglishLabel { get; set; }
        public string scoreArabicLabel { get; set; }
    }
}
