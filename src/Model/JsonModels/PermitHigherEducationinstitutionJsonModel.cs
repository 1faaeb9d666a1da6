/*
 * Wraps a list of institutes held as plain strings.
 */
using System.Collections.Generic;

namespace JaldeZo.Model.JsonModels
{
    public class PermitHigherEducationinstitutionJsonModel
    {
        public List<string> institutes { get; set; }
    }
}
