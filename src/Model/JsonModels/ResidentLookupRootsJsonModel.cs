/*
 * Envelope for resident lookups. items is an array rather than a List, so its length is fixed once
 * it is assigned.
 */
using System;

namespace JaldeZo.Model.JsonModels
{
    public class ResidentLookupRootsJsonModel
    {
        public ResidentLookupsJsonModel[] items { get; set; }
        public DateTime timeStamp { get; set; }
        public string status { get; set; }
    }
}
