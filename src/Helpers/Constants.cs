/*
 * Holds shared read-only string settings: security values, a relative authentication request path,
 * and category and suggestion-type identifiers kept as text.
 */
namespace JaldeZo.Helpers
{
    public static partial class Constants
    {
        #region ----- Constants -----
        public static readonly string SecurityKey = "<SECURITY_KEY>";
        public static readonly string Security = "Security/Auth_Req";
        public static readonly string SecurityEnc = "<SECURITY_ENC>";


        public static readonly string CCCBusinessCategory = "2";
        public static readonly string CCCSuggestionTypeId = "3007";
        
        #endregion
    }
}
