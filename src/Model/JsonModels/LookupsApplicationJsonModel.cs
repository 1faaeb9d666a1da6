/*
 * Envelope for a lookup reply: the items list plus the time stamp and status string sent with it.
 */
using System;
using System.Collections.Generic;

namespace JaldeZo.Model.JsonModels
{
    public class LookupsApplicationJsonModel
    {
        public List<LookupsJsonModel> items { get; set; }
        public DateTime timeStamp { get; set; }
        public string status { get; set; }
    }
}
