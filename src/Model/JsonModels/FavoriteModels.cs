/*
 * Shapes for favourites. FavoriteCreateModel is sent without an id. FavoriteModel carries the
 * server-side Id and IndividualId. FavoriteUpdateModel sends the Id back together with the edited
 * Url, Name and Type. FavoriteServiceJsonModel wraps a list of ServiceJsonModel with a status
 * string.
 */
using System.Collections.Generic;

namespace JaldeZo.Model.JsonModels
{
    public class FavoriteCreateModel
    {
        public string Url { get; set; }
        public string Name { get; set; }
        public int Type { get; set; }
    }

    public class FavoriteModel
    {
        public string Id { get; set; }
        public string Url { get; set; }
        public string Name { get; set; }
        public int Type { get; set; }
        public string IndividualId { get; set; }
    }

    public class FavoriteUpdateModel
    {
        public string Id { get; set; }
        public string Url { get; set; }
        public string Name { get; set; }
        public int Type { get; set; }
    }

    public class FavoriteServiceJsonModel
    {
        public List<ServiceJsonModel> services { get; set; }
        public string status { get; set; }
    }
}
