/*
 * Envelope listing the reconsiderableEquivalency records, with the time stamp and status string of
 * the reply.
 */
using System;
using System.Collections.Generic;

namespace JaldeZo.Model.JsonModels
{
    public class ReconsiderationEquivalencyJsonModel
    {
        public List<EquivalencyReconsiderationJsonModel> reconsiderableEquivalency { get; set; }
        public DateTime timeStamp { get; set; }
        public string status { get; set; }
    }
}
