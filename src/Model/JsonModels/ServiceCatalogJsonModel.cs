/*
 * Wraps the catalog entries with a timeStamp and a status. Items stays null until it is set.
 */
using System;
using System.Collections.Generic;

namespace JaldeZo.Model.JsonModels
{
    public class ServiceCatalogJsonModel
    {
        public List<ServiceCatalogItemJsonModel> Items { set; get; }
        public DateTime TimeStamp { set; get; }
        public string Status { set; get; }
    }
}
