/*
 * Groups one student's general, address, health and employee sections with a list of documents,
 * each held as its own nested model.
 */
using System.Collections.Generic;

namespace JaldeZo.Model.JsonModels
{
    public class DetailsHomeTrack
    {
        public StudentGeneralHomeTrack studentGeneral { get; set; }
        public StudentAddressHomeTrack studentAddress { get; set; }
        public StudentHealthHomeTrack studentHealth { get; set; }
        public StudentEmployeeHomeTrack studentEmployee { get; set; }
        public List<StudentDocumentsHomeTrack> studentDocuments { get; set; }
    }
}
