/*
 * Pairs a list of LookUpData entries with integer status codes and an untyped reason.
 */
using System.Collections.Generic;

namespace JaldeZo.Model.JsonModels
{
    public class LookUpModel
    {
        public List<LookUpData> list { get; set; }
        public int status { get; set; }
        public int status_id { get; set; }
        public object reason { get; set; }
    }

    public class LookUpData
    {
        public string id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// An int, not a bool, so selection is tested by comparing numbers.
        /// </summary>
        public int is_selected { get; set; }
    }
}
