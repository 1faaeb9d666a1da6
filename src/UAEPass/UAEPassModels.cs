/*
 * Plain data shapes for UAE Pass exchanges: the identity the userinfo call returns, a status
 * result carrying an error message, access token and linked username, the link and create requests
 * with their responses, and a profile joining the app's own fields with UaePass-prefixed copies.
 * No member carries logic.
 */
namespace JaldeZo.UAEPass
{
    /// <summary>
    /// UAEPassUserInfoData deserializes into this type and stores it in Settings; Uuid is also
    /// copied to Settings.UUID_UAE_Pass.
    /// </summary>
    public class UAEPassUserInfo
    {
        /// <summary>
        /// Unlike UAEPassAccessTokenModel, these properties carry no JsonProperty names, so JSON
        /// keys are matched to the property names.
        /// </summary>
        public string Uuid { get; set; }
        public string UserType { get; set; }
        public string Email { get; set; }
        public string Mobile { get; set; }
        public string Gender { get; set; }
        public string Idn { get; set; }
        public string FirstNameEN { get; set; }
        public string FirstNameAR { get; set; }
        public string LastNameEN { get; set; }
        public string LastNameAR { get; set; }
        public string FullNameEN { get; set; }
        public string FullNameAR { get; set; }
        public string NationalityEn { get; set; }
        public string NationalityAR { get; set; }
        public string ResidencyNumber { get; set; }
    }

    /// <summary>
    /// Status is an int and UserInfo nests UAEPassLinkedUser, which holds only a Username.
    /// </summary>
    public class UAEPassCheckExist
    {
        public int Status { get; set; }
        public string ErrorMessage { get; set; }
        public string AccessToken { get; set; }
        public UAEPassLinkedUser UserInfo { get; set; }
    }

    public class UAEPassLinkedUser
    {
        public string Username { get; set; }
    }

    /// <summary>
    /// Carries an existing account's credentials together with UAEPassId in one request body.
    /// </summary>
    public class LinkUserWithUAEPass
    {
        public string Email { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string UAEPassId { get; set; }
    }

    public class LinkerUAEPassResponse
    {
        public string AccessToken { get; set; }
    }

    /// <summary>
    /// Holds the user type as text, not as an enum.
    /// </summary>
    public class CreateUAEPassRequestModel
    {
        public string Email { get; set; }
        public string Username { get; set; }
        public string UAEPassId { get; set; }
        public string UAEPassUserType { get; set; }
    }

    public class CreateUAEPassResponceModel
    {
        /// <summary>
        /// Both values are strings, CreateStatusId included.
        /// </summary>
        public string CreateStatusId { get; set; }
        public string UserToken { get; set; }
    }

    /// <summary>
    /// GenderId and EmirateId are ints that start at 0; every UaePass-prefixed field, verification
    /// values included, is a string.
    /// </summary>
    public class ProfileUAEPassModel
    {
        public string UserName { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string SecondName { get; set; }
        public string LastName { get; set; }
        public int GenderId { get; set; }
        public string Mobile { get; set; }
        public string MobileAreaCode { get; set; }
        public string Phone { get; set; }
        public string Address { get; set; }
        public int EmirateId { get; set; }
        public string EiDnumber { get; set; }
        public string UaePassid { get; set; }
        public string UaePassUserType { get; set; }
        public string UaePassEmail { get; set; }
        public string UaePassMobile { get; set; }
        public string UaePassFirstNameEn { get; set; }
        public string UaePassFirstNameAr { get; set; }
        public string UaePassLastNameEn { get; set; }
        public string UaePassLastNameAr { get; set; }
        public string UaePassFullNameEn { get; set; }
        public string UaePassFullNameAr { get; set; }
        public string UaePassNationalityEn { get; set; }
        public string UaePassNationalityAr { get; set; }
        public string UaePassResidencyType { get; set; }
        /// <summary>
        /// Date of birth and the expiry dates are text, so their format is whatever the source
        /// sends.
        /// </summary>
        public string UaePassDateOfBirth { get; set; }
        public string UaePassEidVerified { get; set; }
        public string UaePassEidUnverified { get; set; }
        public string UaePassIdCardExpiryDate { get; set; }
        public string UaePassResidencyExpiryDate { get; set; }
    }
}
