/*
 * Holds models for photos, FAQ entries and FAQ groups in JaldeZo.Model, then minister profiles in
 * the root JaldeZo namespace.
 */
namespace JaldeZo.Model
{
    public class PhotoModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class FAQDetailsModel
    {
        public string Question { get; set; }
        public string Answer { get; set; }
        /// <summary>
        /// Separate search copies of the question and answer text, kept apart from the shown ones.
        /// </summary>
        public string Question_Search { get; set; }
        public string Answer_Search { get; set; }
    }

    public class FaqQuestionGroupDto
    {
        public int Id { get; set; }
        public string EnglishName { get; set; }
        public string ArabicName { get; set; }
    }

    /// <summary>
    /// A single-name form of FaqQuestionGroupDto's English and Arabic names.
    /// </summary>
    public class FaqQuestionGroup
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}

namespace JaldeZo
{
    public class MinisterModel
    {
        public int id { get; set; }
        /// <summary>
        /// Name sits beside the nameEn and nameAr pair as a third name with no language suffix.
        /// </summary>
        public string Name { get; set; }
        public string nameEn { get; set; }
        public string nameAr { get; set; }
        public string titleEn { get; set; }
        public string titleAr { get; set; }
        public string descriptionEn { get; set; }
        public string descriptionAr { get; set; }
        public string imageUrl { get; set; }
    }

    /// <summary>
    /// A single-language version of MinisterModel without the per-language fields.
    /// </summary>
    public class AbouUsMinisterModel
    {
        public int id { get; set; }
        public string name { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public string imageUrl { get; set; }
    }
}
