/*
 * User profile combining personal details with school details such as year span, license and
 * education stages, all stored as strings.
 */
namespace JaldeZo.Model.JsonModels
{
	public class UserProfileJson
	{
		public string userID { get; set; }
		public string groupID { get; set; }
		public string registrationID { get; set; }
		public string studentName { get; set; }
		public string fatherName { get; set; }
		public string contactNo { get; set; }
		public string email { get; set; }
		public string nationality { get; set; }
		public string gender { get; set; }
		public string placeOfBirth { get; set; }
		public string zoneID { get; set; }


		public string schoolName { get; set; }
		/// <summary>
		/// Dates here and licenseExpiaryDate are strings, so parsing falls to callers.
		/// </summary>
		public string dob { get; set; }
		public string schoolYearBegin { get; set; }
		public string schoolYearEnd { get; set; }
		public string licenseNo { get; set; }
		public string licenseExpiaryDate { get; set; }
		/// <summary>
		/// Stage flags are strings, not bool, so their values are unrestricted.
		/// </summary>
		public string isNursery { get; set; }
		public string isPrimary { get; set; }
		public string isSecondary { get; set; }

		public string educationActivity { get; set; }
		public string residentialType { get; set; }
	}
}
