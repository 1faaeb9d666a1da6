/*
 * Declares an asynchronous submission of a student academic record, which returns
 * ReceiveJsonModel, and a read of a record by string id.
 */
using System.Threading.Tasks;
using JaldeZo.Model.JsonModels;

namespace JaldeZo.Abstractions.WebRequestAbstractions {
    public interface IStudentAcademicRecordWebRequest {
        Task<ReceiveJsonModel> PostStudentAcademicRecord(StudentAcademicRecordJsonModel model);
        Task<StudentAcdemicrecordDetailsJsonModel> GetStudentAcademicRecord(string id);
    }
}
