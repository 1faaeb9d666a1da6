/*
 * The employment section as flat strings. isEmployee, employerType, employerEmirate and the two
 * leave fields are single strings where StudentEmployee uses lookup objects. The study leave dates
 * and the years of experience stay text without any parsing.
 */
namespace JaldeZo.Model.JsonModels
{
    public class StudentEmployeeJsonModel
    {
        public string isEmployee { get; set; }
        public string employer { get; set; }
        public string employerType { get; set; }
        public string employerEmirate { get; set; }
        public string employeeManager { get; set; }
        public string employeeDesignation { get; set; }
        public string employeeYearOfExperiance { get; set; }
        public string employerPhone { get; set; }
        public string employerFax { get; set; }
        public string employerEmail { get; set; }
        public string employeeOnStudyLeave { get; set; }
        public string employeeOnLeaveWithSalary { get; set; }
        public string studyLeaveFromDate { get; set; }
        public string studyLeaveToDate { get; set; }
    }
}
