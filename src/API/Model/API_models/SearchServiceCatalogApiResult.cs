/*
 * Search response: the matching catalogue items plus the server's timestamp and status text.
 */
using JaldeZo.Helpers;
using JaldeZo.Model.Dtos;
using System;
using System.Collections.Generic;

namespace JaldeZo.API.Model.API_models
{
    public class SearchServiceCatalogApiResult
    {
        public List<SearchServiceCatalogDto> items { get; set; }
        public DateTime timeStamp { get; set; }
        public string status { get; set; }
    }
}
