/*
 * Envelope for a lookup reply keyed as list, carrying the entries with a time stamp and a status
 * string.
 */
using System;
using System.Collections.Generic;

namespace JaldeZo.Model.JsonModels
{
    public class LookupsRootObjectJsonModel
    {
        public List<LookupsJsonModel> list { get; set; }
        public DateTime timeStamp { get; set; }
        public string status { get; set; }
    }
}
