/*
 * Wraps a user profile plus status; unlike the transfer-hour wrapper, timeStamp is a string.
 */
namespace JaldeZo.Model.JsonModels
{
	public class UserProfileDetailsJsonModel
	{
		public UserProfileJson userProfile { get; set; }
		public string timeStamp { get; set; }
		public string status { get; set; }
	}
}
