/*
 * Represents one lookup entry as an id with English and Arabic names.
 */
using System.Runtime.CompilerServices;


namespace JaldeZo.Model.JsonModels
{
    public class LookupsJsonModel
    {
        public string id { get; set; }
        /// <summary>
        /// NameEN and NameAR have no storage of their own. Setting NameEN to "Art" makes
        /// englishName "Art", and the reverse also holds.
        /// </summary>
        public string NameEN { get => englishName; set => englishName = value; }
        public string englishName { get; set; }
        public string NameAR { get => arabicName; set => arabicName = value; }
        public string arabicName { get; set; }
        /// <summary>
        /// Title can be read anywhere but set only from inside this assembly.
        /// </summary>
        public string Title { get; internal set; }
    }

}
