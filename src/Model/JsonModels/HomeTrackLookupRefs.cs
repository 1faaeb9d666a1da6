/*
 * Lookup item types that reuse ResidenceEmirate's shape unchanged, plus the home-track profile
 * response wrapper of details and status.
 */
using System;

namespace JaldeZo.Model.JsonModels
{
    public class StudyGrade : ResidenceEmirate
    {
    }

    public class CountryOfBirth : ResidenceEmirate
    {
    }

    public class StudentGender : ResidenceEmirate
    {
    }

    public class StudentNationality : ResidenceEmirate
    {
    }

    public class HomeTrackProfileJsonModel
    {
        public DetailsHomeTrack details { get; set; }
        public String status { get; set; }
    }
}
